// Stands in for the Etcetera plug-in's native Android dialogs; the host answers an open prompt.
using System;

public static class EtceteraAndroid
{
    private static bool _promptOpen;

    public static void showProgressDialog(string title, string message)
    {
        Console.WriteLine("[dialog] " + title + ": " + message);
    }

    public static void showAlertPrompt(string title, string message, string placeHolder, string text, string positiveButton, string negativeButton)
    {
        _promptOpen = true;
        PromptText = text;
        Console.WriteLine("[prompt] " + title + ": " + message + " [" + text + "] (hint: " + placeHolder + ") buttons: "
            + positiveButton + " / " + negativeButton + " (answer TEXT or cancel)");
    }

    // Host members: whether a prompt waits for an answer, and the text it was opened with.
    public static bool IsPromptOpen { get { return _promptOpen; } }
    public static string PromptText { get; private set; }

    // Host member: the positive button with this text.
    public static void AnswerPrompt(string text)
    {
        if (!_promptOpen)
        {
            Console.WriteLine("[prompt] no prompt is open");
            return;
        }
        _promptOpen = false;
        Console.WriteLine("[prompt] answered: " + text);
        EtceteraAndroidManager.RaisePromptFinishedWithText(text);
    }

    // Host member: the negative button.
    public static void CancelPrompt()
    {
        if (!_promptOpen)
        {
            Console.WriteLine("[prompt] no prompt is open");
            return;
        }
        _promptOpen = false;
        Console.WriteLine("[prompt] cancelled");
        EtceteraAndroidManager.RaisePromptCancelled();
    }
}
