/*
 * Requests one banner ad from a remote server, passing app and ad ids plus device language, model,
 * name, id, screen size and platform. It then downloads the ad image and draws the banner with
 * IMGUI. Awake starts the download coroutine, Start lays out the banner in a virtual space
 * nativeScreenHeight tall, and OnGUI draws it only after the image has loaded, scaling that space
 * to the real screen height. Clicking the banner or its image hands the ids to the scene's
 * ClickThroughLoggerBehaviour and opens the ad link.
 */
using System;
using UnityEngine;
using System.Collections;

public class PersonalAdProviderBehaviour : MonoBehaviour
{
    public string _appId = "___set!___";
    public string _adId = "___set!___";
    public float _adChangeTime = 20;
    public VerticalAlignment _verticalAlignment;
    public HorizontalAlignment _horizontalAlignment;

    private float _timer = 20;

    /// <summary>
    /// Set only after both the ad text and its image arrive; OnGUI draws nothing until then.
    /// </summary>
    private bool _adLoaded;

    private Rect _adRectangle;
    private Rect _adImageRectangle;
    private Rect _adHeaderRectangle;
    private Rect _adDescriptionRectangle;

    private string _requestId = String.Empty;
    private string _adLink = String.Empty;

    private string _adHeader;
    private string _adDescription;

    public Texture2D _adBackgroundTexture;
    private Texture2D _adImage;

    public GUIStyle _adBackgroundStyle;
    public GUIStyle _adImageStyle;
    public GUIStyle _adHeaderStyle;
    public GUIStyle _adDescriptionStyle;

    public float nativeScreenWidth;
    public float nativeScreenHeight;
    public float offsetX;
    public float offsetY;

    public enum VerticalAlignment
    {
        TOP,
        MIDDLE,
        BOTTOM
    }
    public enum HorizontalAlignment
    {
        LEFT,
        MIDDLE,
        RIGHT
    }

    public void Awake()
    {
        _timer = _adChangeTime;
        _adLoaded = false;
        StartCoroutine(LoadAds());
    }

    public void Start()
    {
        float height = nativeScreenHeight;
        // Virtual width that matches the real aspect ratio: with nativeScreenHeight 480 on a 1280
        // by 720 screen it is 480 / 720 * 1280 = 853.3.
        float widthIdeal = nativeScreenHeight/Screen.height*Screen.width;

        // The banner is 240 by 50 virtual units. The offsets push it inward from the chosen edge,
        // or shift it away from the center for MIDDLE.
        _adRectangle = new Rect(0, 0, 240, 50);
        switch (_verticalAlignment)
        {
            case VerticalAlignment.TOP:
                _adRectangle.y = offsetY;
                break;
            case VerticalAlignment.MIDDLE:
                _adRectangle.y = height / 2 - _adRectangle.height / 2 + offsetY;
                break;
            case VerticalAlignment.BOTTOM:
                _adRectangle.y = nativeScreenHeight - _adRectangle.height - offsetY;
                break;
        }

        switch (_horizontalAlignment)
        {
            case HorizontalAlignment.LEFT:
                _adRectangle.x = offsetX;
                break;
            case HorizontalAlignment.MIDDLE:
                // Centering example on that 853.3-wide space: x = 426.7 - 120 + offsetX, which is
                // 306.7 with no offset.
                _adRectangle.x = widthIdeal / 2 - _adRectangle.width / 2 + offsetX;
                break;
            case HorizontalAlignment.RIGHT:
                _adRectangle.x = widthIdeal - _adRectangle.width - offsetX;
                break;
        }

        const float border = 3;
        // The image is a square as tall as the banner minus a 3-unit border on each side, so 44 by
        // 44, inset 3 from the banner's top-left corner.
        _adImageRectangle = new Rect(_adRectangle.x + border, _adRectangle.y + border, _adRectangle.height - 2*border,
            _adRectangle.height - 2*border);

        float imageAreaEnd = (_adImageRectangle.x + _adImageRectangle.width) + border;
        // Text fills the rest of the banner: imageAreaEnd is x + 50, and the width works out to (x
        // + 243) - (x + 53) = 190.
        float textAreaWidth = (_adImageRectangle.x + _adRectangle.width) - (imageAreaEnd + border);

        const float heightHeader = 20;

        Debug.Log("x " + _adRectangle.x + "y" + _adRectangle.y + " textAreaWidth " + textAreaWidth + "areastart " + imageAreaEnd);

        // The header takes a 20-unit strip at the top, and the description fills the remaining 50
        // - 23 = 27 units below it.
        _adHeaderRectangle = new Rect(imageAreaEnd,
            (_adRectangle.y + border), textAreaWidth, heightHeader);
        _adDescriptionRectangle = new Rect(imageAreaEnd,
            (_adRectangle.y + border) + heightHeader, textAreaWidth, (_adRectangle.height - (border + heightHeader)));
    }

    /// <summary>
    /// Runs once from Awake. Each wait polls the request every 0.2 seconds rather than yielding the
    /// WWW object itself.
    /// </summary>
    private IEnumerator LoadAds()
    {
        SystemLanguage language = Application.systemLanguage;
        String deviceModel = SystemInfo.deviceModel;
        String deviceName = SystemInfo.deviceName;
        String deviceId = SystemInfo.deviceUniqueIdentifier;
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        string platform = String.Empty;
        // Both the Windows editor and player report windows, and platforms without a case send the
        // enum name.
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
            default:
                platform = Application.platform.ToString();
                break;
        }

        string requestAdUrl =
            "https://ads.example/RequestAd/GetBanner";
        // Ids and device strings are URL-escaped, while the numeric sizes and the platform value
        // are appended as they are.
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
        // On a failed request the ad stays unloaded and no further request is made.
        if (adRequest.error != null)
        {
            Debug.LogWarning("Error getting ad");
        }
        else
        {
            Byte[] byteArray = adRequest.bytes;
            // The body is read as ASCII and must split on CRLF into exactly five lines: link,
            // image URL, request id, header and description. Empty lines are kept, so a trailing
            // CRLF yields six entries and the answer is rejected.
            string tempString = System.Text.Encoding.ASCII.GetString(byteArray);

            string[] splitEntries = tempString.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            if (splitEntries.Length != 5)
            {
                Debug.LogWarning("Invalid ad answer got: " + tempString);
            }
            else
            {
                _adLink = splitEntries[0];
                string adImageLink = splitEntries[1];
                _requestId = splitEntries[2];
                _adHeader = splitEntries[3];
                _adDescription = splitEntries[4];

                // Link, request id and texts are stored before the image loads, but OnGUI needs
                // _adLoaded, so an image failure hides the whole banner.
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
                    // LoadImageIntoTexture replaces the 128 by 128 placeholder with the downloaded
                    // image and its size.
                    imageLoader.LoadImageIntoTexture(_adImage);
                    _adLoaded = true;
                }
            }
            Debug.Log("finished loading ad");
        }
    }

    public void Update()
    {
        _timer -= Time.deltaTime;  
        if(_timer < 0)
        {
            _timer = _adChangeTime;
        }
    }

	public void OnGUI ()
	{
	    if (_adLoaded)
	    {

	        // A uniform scale of Screen.height / nativeScreenHeight on both axes maps the virtual
	        // layout onto the screen. On a 720-pixel screen with a native height of 480,
	        // everything is drawn 1.5 times larger.
	        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity,
                new Vector3((Screen.height) / nativeScreenHeight, (Screen.height) / nativeScreenHeight, 1));

	        GUI.DrawTexture(_adRectangle, _adBackgroundTexture);
            // The whole banner is an invisible button over the background, and the image is a
            // second button on top of it. Both do the same thing when clicked.
            if (GUI.Button(_adRectangle, String.Empty, _adBackgroundStyle))
	        {
	            // Looks up the logger on each click, so a ClickThroughLoggerBehaviour must exist
	            // in the scene at that moment.
	            ClickThroughLoggerBehaviour logger =
	                (ClickThroughLoggerBehaviour)(FindObjectOfType(typeof(ClickThroughLoggerBehaviour)));
	            logger.PostClickThrough(_appId, _adId, _requestId, ClickThroughLoggerBehaviour.AdType.BANNER);
	            Application.OpenURL(_adLink);
	        }

            if (GUI.Button(_adImageRectangle, _adImage, _adImageStyle))
            {
                ClickThroughLoggerBehaviour logger =
                    (ClickThroughLoggerBehaviour)(FindObjectOfType(typeof(ClickThroughLoggerBehaviour)));
                logger.PostClickThrough(_appId, _adId, _requestId, ClickThroughLoggerBehaviour.AdType.BANNER);
                Application.OpenURL(_adLink);
            }
            GUI.TextArea(_adHeaderRectangle, _adHeader, _adHeaderStyle);
            GUI.TextArea(_adDescriptionRectangle, _adDescription, _adDescriptionStyle);
	    }
	}
}
