// Stands in for the analytics plug-in: screen hits are printed.
using System;

public class Analytics
{
    // Set by the host at start, as the plug-in's own scene object would.
    public static Analytics gua;

    public void sendAppScreenHit(string screenName)
    {
        Console.WriteLine("[analytics] screen hit: " + screenName);
    }
}
