/*
 * Queues log events stamped with system language, device id and platform, and sends them one at a
 * time as GET requests. LogEvent enqueues each message and starts the sending coroutine only when
 * none is running. That coroutine serializes each message to JSON with LitJson, encrypts it with
 * Encryption.StringCipher, and adds an MD5 hash of the app id joined with a fixed key. It waits
 * for each request to finish before taking the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

public class RemoteEventLoggerBehaviour : MonoBehaviour
{
    public class LogMsg
    {
        public string AppId;
        public string Language;
        public string DeviceId;
        public string Platform;
        public string Category;
        public int CategoryId;
        public string LogEvent;
        public string Details;
    }

    public const string EventUrl = "http://ads.example/LoggedEntries/AdLogEntry";

    private Queue<LogMsg> _logQueue = new Queue<LogMsg>();
    /// <summary>
    /// True while a sending coroutine runs, which keeps a second coroutine from starting.
    /// </summary>
    private bool _logging;
    private const string secretKey = "<secret-key>";

    public void LogEvent(string appId, string category, int categoryId, string logEvent, string details)
    {
        LogMsg msg = new LogMsg();
        msg.AppId = appId;
        msg.Category = category;
        msg.CategoryId = categoryId;
        msg.LogEvent = logEvent;
        msg.Details = details;

        msg.Language = Application.systemLanguage.ToString();

        msg.DeviceId = SystemInfo.deviceUniqueIdentifier;

        string platform = String.Empty;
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
        msg.Platform = platform;
        
        // Messages added while the coroutine is waiting are picked up by its while loop, because
        // everything runs on Unity's main thread.
        if (!_logging)
        {
            _logging = true;
            _logQueue.Enqueue(msg);
            StartCoroutine(InternalLogEvent());
        }
        else
            _logQueue.Enqueue(msg);
    }

    private IEnumerator InternalLogEvent()
    {
        while (_logQueue.Count > 0)
        {
            // FIFO order: events go out in the order LogEvent received them.
            LogMsg msg = _logQueue.Dequeue();

            string logUrl = EventUrl;
            string msgString = JsonMapper.ToJson(msg);

            string encrypted = Encryption.StringCipher.Encrypt(msgString, "<encryption-password>");
            logUrl += "?appId=" + WWW.EscapeURL(msg.AppId);
            logUrl += "&msg=" + WWW.EscapeURL(encrypted);
            MD5 md5 = new MD5CryptoServiceProvider();

            string rawData = msg.AppId + secretKey;

            byte[] textToHash = Encoding.Default.GetBytes(rawData);
            byte[] result = md5.ComputeHash(textToHash);
            // BitConverter.ToString writes the 16 hash bytes as uppercase hex pairs joined by
            // hyphens.
            string hexResult = BitConverter.ToString(result);

            logUrl += "&hash=" + hexResult;
            Debug.Log("LogUrl: " + EventUrl);

            WWW logRequest = new WWW(logUrl);
            // Polls every 0.2 seconds until this request finishes, and only then sends the next
            // one.
            while (!logRequest.isDone)
            {
                yield return new WaitForSeconds(0.2f);
            }
        }
        // Cleared only after the queue is empty, so the next LogEvent starts a fresh coroutine.
        _logging = false;
    }
} 
