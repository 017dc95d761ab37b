using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts at the menu as the start program does, with empty player prefs, the game's static
// state as at launch, and a seed that keeps the menu's chance interstitial away.
public abstract class GameTest : IDisposable
{
    protected GameTest(int seed = 2)
    {
        Engine.Reset();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        GameManager._testStartLevel = -1;
        GameManager._respawnScore = -1;
        GameManager._resumeGame = false;
        GameManager.Paused = false;
        HighscoreManagerBehaviour._newScore = null;
        UnityEngine.Random.InitState(seed);
        Host.Start();
    }

    // A prompt left open would keep its scene's handlers on the plug-in's static events.
    public void Dispose()
    {
        if (EtceteraAndroid.IsPromptOpen)
            Host.Cancel();
        Engine.Reset();
        File.Delete(PlayerPrefs.FilePath);
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string Text(string name)
    {
        return Find<TextMesh>(name).text;
    }
}
