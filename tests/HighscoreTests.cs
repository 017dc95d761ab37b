/*
 * Drives the highscore scene end to end. Each test plants a score in
 * HighscoreManagerBehaviour._newScore before loading the scene, then answers or cancels the
 * Android name prompt through Host. It checks the remembered name under HIGHSCORE_PROMPT, the JSON
 * local list under HIGHSCORE_KEY, the requests the fake server recorded, and the TextMesh rows on
 * screen. Rows and Highlighted find row objects by name (Name0, Score0, Entry0 and so on).
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class HighscoreTests : GameTest
{
    // A new score asks for a name (pre-filled next time), is saved locally, sent, and the lists reload.
    [Fact]
    public void NewScoreAsksNameSavesAndSends()
    {
        // The remembered name has to come back as the prompt's default text.
        PlayerPrefs.SetString("HIGHSCORE_PROMPT", "Ann");
        NewScore(424242);
        Assert.True(EtceteraAndroid.IsPromptOpen);
        Assert.Equal("Ann", EtceteraAndroid.PromptText);
        // Counting requests first means only the ones caused by answering are checked: Add must
        // come before Get.
        int requests = Host.Server.Requests.Count;
        Host.Answer("Zed24");
        Host.Wait(1);
        Assert.Equal("Zed24", PlayerPrefs.GetString("HIGHSCORE_PROMPT"));
        Assert.Contains("Zed24", PlayerPrefs.GetString("HIGHSCORE_KEY"));
        string[] sent = Host.Server.Requests.Skip(requests).ToArray();
        Assert.Contains("/Highscore/Add", sent[0]);
        Assert.Contains("name=Zed24&score=424242", sent[0]);
        Assert.Contains("/Highscore/Get", sent[1]);
        Host.Tap("ShowAllTime");
        Assert.Contains("Zed24", Rows("Name"));
        // Leaving for the start menu must not save or send the score again, so the local list
        // keeps one entry and there is exactly one Add since the answer.
        Host.Tap("OnLoadStartMenu");
        Host.Wait(1);
        Assert.False(EtceteraAndroid.IsPromptOpen);
        Assert.Single(JsonMapper.ToObject<HighscoreSetting>(PlayerPrefs.GetString("HIGHSCORE_KEY")).Entries);
        Assert.Single(Host.Server.Requests.Skip(requests), r => r.Contains("/Highscore/Add"));
        // The next new score must pre-fill the name typed last time, not the seeded "Ann".
        NewScore(5);
        Assert.Equal("Zed24", EtceteraAndroid.PromptText);
    }

    // Loading sign, Match/Best toggle, own entry highlighted, daily/weekly/all-time tabs.
    [Fact]
    public void TabsToggleHighlightAndLoadingSign()
    {
        // Ages of two hours, three days and thirty days put one server score in each of the daily,
        // weekly and all-time windows. All three beat the new score and stay below int.MaxValue.
        DateTime now = DateTime.UtcNow;
        Host.Server.AddScore("Day25", 2000000003, now.AddHours(-2));
        Host.Server.AddScore("Week25", 2000000002, now.AddDays(-3));
        Host.Server.AddScore("Old25", 2000000001, now.AddDays(-30));
        NewScore(2000000000);
        Assert.Equal("Match", Text("ToggleBestOrMatch"));
        Host.Tap("ShowDaily");
        // The tab keeps its loading sign until the prompt is answered and the lists arrive.
        Assert.NotNull(Find("StillLoading"));
        Host.Answer("Me25");
        Host.Wait(1);
        Assert.Null(Find("StillLoading"));
        // The selected tab's text takes the manager's _selectedColor.
        Assert.Equal(Find<GuiHighscoreManager>("HighscoreList")._selectedColor, Find<TextMesh>("ShowDaily").color);
        int mine = Array.IndexOf(Rows("Name"), "Me25");
        Assert.Equal("2000000000", Text("Score" + mine));
        Assert.True(Highlighted(mine));
        // A second row is checked so that only the player's own row carries the highlight colour.
        Assert.False(Highlighted(mine == 0 ? 1 : 0));
        Host.Tap("ToggleBestOrMatch");
        Assert.Equal("Best", Text("ToggleBestOrMatch"));
        // In Best mode the daily list starts with the top server score, and places are shown
        // one-based ("1.").
        Assert.Equal(new[] { "1.", "Day25", "2000000003" }, new[] { Text("Place0"), Text("Name0"), Text("Score0") });
        // Week25 is three days old, so the daily window leaves it out.
        Assert.DoesNotContain("Week25", Rows("Name"));
        Host.Tap("ShowWeekly");
        Assert.Equal(new[] { "Day25", "Week25" }, Rows("Name").Take(2));
        Assert.DoesNotContain("Old25", Rows("Name"));
        Host.Tap("ShowAllTime");
        Assert.Equal(new[] { "Day25", "Week25", "Old25" }, Rows("Name").Take(3));
    }

    // Without a new score no toggle is offered, the empty local list says "no entries", daily shows the best list;
    // with the server out of reach the lists end loading with "no entries".
    [Fact]
    public void WithoutNewScoreBestListsOnly()
    {
        Host.Server.AddScore("Best25", 1999999999, DateTime.UtcNow);
        Host.Load("highscore");
        Host.Wait(1);
        // With no new score there is no Match/Best choice, and the empty local list shows
        // NoEntries.
        Assert.Null(Find("ToggleBestOrMatch"));
        Assert.NotNull(Find("NoEntries"));
        Assert.Null(Find("Entry0"));
        Host.Tap("ShowDaily");
        Assert.Null(Find("NoEntries"));
        Assert.Contains("Best25", Rows("Name"));
        // With no server URL, the daily tab must still finish loading and fall back to NoEntries
        // instead of hanging on the loading sign.
        WWW.ServerUrl = null;
        Host.Load("highscore");
        Host.Wait(1);
        Host.Tap("ShowDaily");
        Assert.Null(Find("StillLoading"));
        Assert.NotNull(Find("NoEntries"));
    }

    // The local list is saved and shown best first with places, the new score highlighted among older ones.
    [Fact]
    public void LocalListKeepsBestFirst()
    {
        // The local list is seeded lowest first so the test can check that adding 200 re-sorts it.
        HighscoreSetting saved = new HighscoreSetting();
        saved.AddNewScore("Low", 100);
        saved.AddNewScore("High", 300);
        PlayerPrefs.SetString("HIGHSCORE_KEY", JsonMapper.ToJson(saved));
        NewScore(200);
        Host.Answer("Mid");
        Host.Wait(1);
        HighscoreEntry[] stored = JsonMapper.ToObject<HighscoreSetting>(PlayerPrefs.GetString("HIGHSCORE_KEY")).Entries.ToArray();
        Assert.Equal(new[] { "High:0", "Mid:1", "Low:2" }, stored.Select(e => e.Name + ":" + e.Place));
        Host.Tap("ShowLocal");
        Assert.Equal(new[] { "High", "Mid", "Low" }, Rows("Name").Take(3));
        Assert.Equal(new[] { "1.", "2.", "3." }, Rows("Place").Take(3));
        // Row 1 is the new score, which sits between the two older ones.
        Assert.True(Highlighted(1));
        Assert.False(Highlighted(0));
    }

    // A cancelled prompt still saves and sends the score, without a name, and keeps the remembered name.
    [Fact]
    public void CancelledPromptAddsScoreWithoutName()
    {
        PlayerPrefs.SetString("HIGHSCORE_PROMPT", "Ann");
        NewScore(777);
        int requests = Host.Server.Requests.Count;
        Host.Cancel();
        Host.Wait(1);
        Assert.False(EtceteraAndroid.IsPromptOpen);
        // Cancelling leaves the remembered name untouched.
        Assert.Equal("Ann", PlayerPrefs.GetString("HIGHSCORE_PROMPT"));
        HighscoreEntry saved = JsonMapper.ToObject<HighscoreSetting>(PlayerPrefs.GetString("HIGHSCORE_KEY")).Entries.Single();
        Assert.Equal(new object[] { "", 777 }, new object[] { saved.Name, saved.Score });
        // The request still carries an empty name field, with the score unchanged.
        Assert.Contains(Host.Server.Requests.Skip(requests), r => r.Contains("name=&score=777"));
        Host.Tap("ShowLocal");
        Assert.Equal(new[] { "", "777" }, new[] { Text("Name0"), Text("Score0") });
    }

    private static void NewScore(int score)
    {
        // The static is set before loading so the scene finds the new score when it starts.
        HighscoreManagerBehaviour._newScore = new HighscoreEntry { Score = score };
        Host.Load("highscore");
    }

    private static string[] Rows(string column)
    {
        // Always returns eight slots, with null for rows that are not shown, so Take and Contains
        // work on shorter lists.
        return Enumerable.Range(0, 8).Select(i => Find(column + i) == null ? null : Text(column + i)).ToArray();
    }

    private static bool Highlighted(int row)
    {
        // A row counts as highlighted when its name text uses the entry's _isMyScoreColor.
        return Find<TextMesh>("Name" + row).color == Find<GuiHighscoreEntry>("Entry" + row)._isMyScoreColor;
    }
}
