/*
 * Loads one full-screen interstitial ad from a remote server with the same device query as the
 * banner and downloads its image. Once loaded, the image is shown centered and fitted to the
 * screen. Showing happens through ShowAd, or on its own when _showAdOnLoad is set. The ad then
 * stays up, with a darkening object behind it, until the player taps the top-right cancel box or
 * the ad. A tap on the ad also logs a click-through and opens its link.
 */
using System;
using UnityEngine;
using System.Collections;

public class PersonalInterstitionalProviderBehaviour : MonoBehaviour
{
    public string _appId = "___set!___";
    public string _adId = "___set!___";

    private bool _adLoaded;

    private Rect _adRectangle;
    private Rect _adCancelRectangle;
    
    private string _requestId = String.Empty;
    private string _adLink = String.Empty;

    /// <summary>
    /// _showAd records that ShowAd ran. _adCancelled hides the ad again after a tap, until the next
    /// ShowAd clears it.
    /// </summary>
    private bool _showAd;
    public bool _showAdOnLoad;
    private bool _adCancelled;

    private Texture2D _adImage;
    public Texture2D _cancelImage;
    public GameObject _darkenBackground;
    public Camera _guiCamera;

    public GUIStyle _adBackgroundStyle;

    public float nativeScreenWidth = 320;
    public float nativeScreenHeight = 480;
    public float offsetX;
    public float offsetY;

    public void Awake()
    {
        _adLoaded = false;
        StartCoroutine(LoadAds());
    }

    public void Start()
    {
    }

    /// <summary>
    /// Returns false and changes nothing while the ad is still loading or after it failed to load.
    /// </summary>
    public bool ShowAd()
    {
        if (_adLoaded)
        {
            _showAd = true;
            _adCancelled = false;

            _darkenBackground.SetActive(true);
            Camera camera = _guiCamera;
            if (_guiCamera == null)
            {
                camera = Camera.main;
            }
            // Places the darkening object one unit in front of the camera along its facing
            // direction, using Camera.main when no GUI camera is assigned.
            _darkenBackground.transform.position = camera.transform.position + (camera.transform.rotation*Vector3.forward);
            return true;
        }
        return false;
    }

    private IEnumerator LoadAds()
    {
        SystemLanguage language = Application.systemLanguage;
        String deviceModel = SystemInfo.deviceModel;
        String deviceName = SystemInfo.deviceName;
        String deviceId = SystemInfo.deviceUniqueIdentifier;
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        string platform = String.Empty;
        // Same mapping as the banner provider, plus wp8 for Windows Phone 8.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                platform = "android";
                break;
            case RuntimePlatform.IPhonePlayer:
                platform = "iphone";
                break;
            case RuntimePlatform.WindowsEditor:
                platform = "windows";
                break;
            case RuntimePlatform.WindowsPlayer:
                platform = "windows";
                break;
            case RuntimePlatform.WindowsWebPlayer:
                platform = "windowsWebPlayer";
                break;
            case RuntimePlatform.OSXWebPlayer:
                platform = "osxWebPlayer";
                break;
            case RuntimePlatform.WP8Player:
                platform = "wp8";
                break;
            default:
                platform = Application.platform.ToString();
                break;
        }

        string requestAdUrl =
            "https://ads.example/RequestAd/GetInterstitional";
        requestAdUrl += "?appId=" + WWW.EscapeURL(_appId);
        requestAdUrl += "&adId=" + WWW.EscapeURL(_adId);
        requestAdUrl += "&language=" + WWW.EscapeURL(language.ToString());
        requestAdUrl += "&deviceModel=" + WWW.EscapeURL(deviceModel);
        requestAdUrl += "&deviceName=" + WWW.EscapeURL(deviceName);
        requestAdUrl += "&deviceId=" + WWW.EscapeURL(deviceId);
        requestAdUrl += "&screenWidth=" + screenWidth.ToString();
        requestAdUrl += "&screenHeight=" + screenHeight.ToString();
        requestAdUrl += "&platform=" + platform;


        WWW adRequest = new WWW(requestAdUrl);
        Debug.Log("Getting personal ad");
        while (!adRequest.isDone)
        {
            yield return new WaitForSeconds(0.2f);
        }
        Debug.Log("Got ad www request");
        if (adRequest.error != null)
        {
            Debug.LogWarning("Error getting ad");
        }
        else
        {
            Byte[] byteArray = adRequest.bytes;
            string tempString = System.Text.Encoding.ASCII.GetString(byteArray);

            // Empty lines are dropped here, so trailing or doubled CRLFs still leave exactly three
            // entries: link, image URL and request id.
            string[] splitEntries = tempString.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (splitEntries.Length != 3)
            {
                Debug.LogWarning("Invalid ad answer got: " + tempString);
            }
            else
            {
                _adLink = splitEntries[0];
                string adImageLink = splitEntries[1];
                _requestId = splitEntries[2];

                WWW imageLoader = new WWW(adImageLink);
                while (!imageLoader.isDone)
                {
                    yield return new WaitForSeconds(0.2f);
                }
                if (imageLoader.error != null)
                {
                    Debug.LogWarning("Error getting image for ad: " + adImageLink);
                }
                else
                {
                    _adImage = new Texture2D(128, 128, TextureFormat.ARGB32, false, false);
                    imageLoader.LoadImageIntoTexture(_adImage);
                    _adLoaded = true;
                    // Layout uses the size of the downloaded image, which LoadImageIntoTexture has
                    // just applied to the texture.
                    CalculatePosition(_adImage.width, _adImage.height);
                    // Auto-show happens only after a successful image load. A failure leaves the
                    // ad unloaded, and ShowAd then returns false.
                    if (_showAdOnLoad)
                    {
                        ShowAd();
                    }
                }
            }
            Debug.Log("finished loading ad");
        }
    }

    public void CalculatePosition(int adWidth, int adHeight)
    {
        float width = Screen.width;
        float height = Screen.height;

        // Scales by the smaller of the two ratios so the whole image fits. A 320 by 480 image on a
        // 720 by 1280 screen uses min(2.25, 2.67) = 2.25, giving 720 by 1080 placed at (0, 100).
        float xFactor = width/adWidth;
        float yFactor = height/adHeight;

        float factor = Mathf.Min(xFactor, yFactor);

        _adRectangle = new Rect(0, 0, adWidth * factor, adHeight * factor);
        _adRectangle.x = width / 2 - _adRectangle.width / 2;
        _adRectangle.y = height / 2 - _adRectangle.height / 2;

        const float cancelSize = 20;
        // A 20-pixel cancel square in the ad's top-right corner, at (700, 100) in that example. It
        // is measured in screen pixels from Screen.width and Screen.height.
        _adCancelRectangle = new Rect(_adRectangle.x + _adRectangle.width - cancelSize, _adRectangle.y, cancelSize, cancelSize);
    }

    public void OnGUI()
    {
        if (_adLoaded && _showAd && !_adCancelled)
        {
            GUI.DrawTexture(_adRectangle, _adImage);
            GUI.DrawTexture(_adCancelRectangle, _cancelImage);
            // The cancel box is tested first and the ad button only in the else branch, so one
            // click triggers at most one of the two actions.
            if (GUI.Button(_adCancelRectangle, String.Empty, _adBackgroundStyle))
            {
                _adCancelled = true;
                _darkenBackground.SetActive(false);
            }
            else if (GUI.Button(_adRectangle, String.Empty, _adBackgroundStyle))
            {
                // A tap on the ad also closes it before logging the click-through and opening the
                // link.
                _adCancelled = true;
                _darkenBackground.SetActive(false);
                ClickThroughLoggerBehaviour logger =
                    (ClickThroughLoggerBehaviour) (FindObjectOfType(typeof (ClickThroughLoggerBehaviour)));
                logger.PostClickThrough(_appId, _adId, _requestId, ClickThroughLoggerBehaviour.AdType.INTERSTITIONAL);
                Application.OpenURL(_adLink);
            }
        }
    }
}
