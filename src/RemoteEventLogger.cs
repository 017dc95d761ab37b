/*
 * Static entry point: the first call creates a RemoteLogger object that is kept across scene
 * loads, and every call forwards its event to that object's behaviour.
 */
using UnityEngine;

public static class RemoteEventLogger
{
    private static RemoteEventLoggerBehaviour _loggerObject;

    public static void LogEvent(string appId, string category, int categoryId, string logEvent, string details = "")
    {
        // Unity's null check also treats a destroyed logger as null, so the logger is then
        // rebuilt.
        if (_loggerObject == null)
        {
            GameObject logger = new GameObject("RemoteLogger", new[] {typeof (RemoteEventLoggerBehaviour)});
            Object.DontDestroyOnLoad(logger);
            _loggerObject = logger.GetComponent<RemoteEventLoggerBehaviour>();
        }

        _loggerObject.LogEvent(appId, category, categoryId, logEvent, details);
    } 
}
