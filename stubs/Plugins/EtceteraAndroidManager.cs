// Stands in for the Etcetera plug-in's event manager: the events the native dialogs raise.
using System;

public class EtceteraAndroidManager
{
    // The scripts subscribe to the alert events; no alert is ever shown here, so they never fire.
#pragma warning disable CS0067
    public static event Action<string> alertButtonClickedEvent;
    public static event Action alertCancelledEvent;
#pragma warning restore CS0067
    public static event Action<string> promptFinishedWithTextEvent;
    public static event Action promptCancelledEvent;

    internal static void RaisePromptFinishedWithText(string text)
    {
        if (promptFinishedWithTextEvent != null)
            promptFinishedWithTextEvent(text);
    }

    internal static void RaisePromptCancelled()
    {
        if (promptCancelledEvent != null)
            promptCancelledEvent();
    }
}
