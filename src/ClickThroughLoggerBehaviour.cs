/*
 * Logs a click on an ad by sending a GET request whose path depends on the ad type and whose query
 * carries the escaped app, ad and request ids. PostClickThrough runs the request as a coroutine on
 * this component, so it spans frames.
 */
using System.Collections;
using UnityEngine;

public class ClickThroughLoggerBehaviour : MonoBehaviour
{
    public enum AdType { BANNER, INTERSTITIONAL }

    public void PostClickThrough(string appId, string adId, string requestId, AdType adType)
    {
        StartCoroutine(InnerPostClickThrough(appId, adId, requestId, adType));
    }

    public IEnumerator InnerPostClickThrough(string appId, string adId, string requestId, AdType adType)
    {

        string url = "https://admanagement.example/ClickThrough";

        // A value outside both enum members appends no path segment.
        if (adType == AdType.BANNER)
        {
            url += "LogClickThroughBanner/";
        }
        else if (adType == AdType.INTERSTITIONAL)
        {
            url += "LogClickThroughInterstitional/";
        }

        url += "?appid=" + WWW.EscapeURL(appId);
        url += "&adid=" + WWW.EscapeURL(adId);
        url += "&requestid=" + WWW.EscapeURL(requestId);

        WWW postClickThrough = new WWW(url);
        yield return postClickThrough;
    }

    public ClickThroughLoggerBehaviour()
    {
    }
}
