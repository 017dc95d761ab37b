/*
 * Shows a downloaded ad image on this object's renderer and opens the ad's link when the object is
 * clicked. Awake makes the collider a trigger and starts LoadAds, which sends device and screen
 * details to an ad service, expects a reply of four CRLF-separated lines, then downloads the image
 * named by the second line. Only once the image loads does the collider stop being a trigger and
 * _adLoaded turn true, and Update needs that before it will raycast from the camera on a left
 * click.
 */
using UnityEngine;
using System.Collections;
using System.Linq;


public class PersonalAd3dBehaviour : MonoBehaviour
{
    public string _appId = "___set!___";
    public float _adChangeTime = 20;
    /// <summary>
    /// Counts down by frame time in Update and wraps back to _adChangeTime once it drops below
    /// zero.
    /// </summary>
    private float _timer = 20;

    private bool _adLoaded = false;
    public bool _clickable = false;
    private Texture2D _adImage = null;
    private string _adLink = null;

    private Camera _renderingCamera;


    public void Awake()
    {
        // Falls back to Camera.main; Update casts its click rays from this camera.
        if (_renderingCamera == null)
        {
            _renderingCamera = Camera.main;
        }

        _timer = _adChangeTime;
        _adLoaded = false;
        // Needs a Collider on the same object; it stays a trigger until the ad image has loaded.
        GetComponent<Collider>().isTrigger = true;
        StartCoroutine(LoadAds());
    }

    public void Start()
    {
    }

    IEnumerator LoadAds()
    {
        SystemLanguage language = Application.systemLanguage;
        string deviceModel = SystemInfo.deviceModel;
        string deviceName = SystemInfo.deviceName;
        string deviceId = SystemInfo.deviceUniqueIdentifier;
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        string platform = string.Empty;

        switch (Application.platform)
        {
            case RuntimePlatform.Android: platform = "android"; break;
            case RuntimePlatform.IPhonePlayer: platform = "iphone"; break;
            case RuntimePlatform.WindowsEditor: platform = "windows"; break;
            case RuntimePlatform.WindowsPlayer: platform = "windows"; break;
            case RuntimePlatform.WindowsWebPlayer: platform = "windowsWebPlayer"; break;
            case RuntimePlatform.OSXWebPlayer: platform = "osxWebPlayer"; break;
            default: platform = Application.platform.ToString(); break;
        }

        string requestAdUrl = "https://ads.example/unitytest/ads/getadd.php";
        requestAdUrl += "?appId=" + WWW.EscapeURL(_appId);
        requestAdUrl += "&language=" + WWW.EscapeURL(language.ToString());
        requestAdUrl += "&deviceModel=" + WWW.EscapeURL(deviceModel);
        requestAdUrl += "&deviceName=" + WWW.EscapeURL(deviceName);
        requestAdUrl += "&deviceId=" + WWW.EscapeURL(deviceId);
        // Integers need no escaping; platform is also left raw since it comes only from the strings
        // above or the platform's enum name.
        requestAdUrl += "&screenWidth=" + screenWidth;
        requestAdUrl += "&screenHeight=" + screenHeight;
        requestAdUrl += "&platform=" + platform;

        WWW adRequest = new WWW(requestAdUrl);
        Debug.Log("Getting personal ad");
        // Polls the request every 0.2 seconds until it finishes, successfully or not.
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
            byte[] byteArray = adRequest.bytes;
            // Decodes the reply as ASCII and splits it on CRLF, dropping empty entries, so a
            // trailing CRLF adds no fifth entry.
            string tempString = System.Text.Encoding.ASCII.GetString(byteArray);
            string[] splitEntries = tempString.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

            // Of the four entries, only the first two are used: the click link and the image URL.
            if (splitEntries.Length != 4)
            {
                Debug.LogWarning("Invalid ad answer got: " + tempString);
            }
            else
            {
                _adLink = splitEntries[0];
                string adImageLink = splitEntries[1];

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
                    // LoadImageIntoTexture resizes the texture to the downloaded image, so 128x128
                    // is only its starting size.
                    _adImage = new Texture2D(128, 128, TextureFormat.ARGB32, false, false);
                    imageLoader.LoadImageIntoTexture(_adImage);
                    _adImage.Apply();

                    GetComponent<Renderer>().material.mainTexture = _adImage;
                    GetComponent<Collider>().isTrigger = false;
                    _adLoaded = true;
                }
            }

            Debug.Log("finished loading ad");
        }
    }

    public void Update()
    {
        _timer -= Time.deltaTime;
        if (_timer < 0)
        {
            _timer = _adChangeTime;
        }

        // Until LoadAds succeeds, clicks are ignored, though the timer still runs.
        if (!_adLoaded) { return; }

        if (_clickable && Input.GetMouseButtonDown(0))
        {
            Ray ray = _renderingCamera.ScreenPointToRay(Input.mousePosition);
            // RaycastAll is used so a click counts even when other colliders lie in front of this
            // object along the ray.
            var data = Physics.RaycastAll(ray);

            if (data.Any(x => x.collider.gameObject == this.gameObject))
            {
                Application.OpenURL(_adLink);
            }
        }
    }
}
