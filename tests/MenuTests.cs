using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    private static bool On(string name)
    {
        return Find(name) != null;
    }

    private static void Reload(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        Host.Load("menu");
    }

    // Start with no saved level loads wave 1; its start button begins play.
    [Fact]
    public void StartLoadsWaveOneAndStartButtonBeginsPlay()
    {
        Host.Tap("OnStartGame");
        Host.Wait(2);
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal("1", Text("StartLevelText"));
        Assert.Equal("Random attack", Text("LevelTitle"));
        Assert.DoesNotContain("wave_start", Engine.Sounds);
        Host.Tap("OnStartLevel");
        Host.Wait(1);
        Assert.False(On("StartLevelHud"));
        Assert.Contains("wave_start", Engine.Sounds);
    }

    // Start toggles the choice showing the saved level; Resume loads level, score and lives.
    [Fact]
    public void ResumeLoadsSavedLevelScoreAndLives()
    {
        PlayerPrefs.SetInt("CURRENT_SCORE", 1234);
        PlayerPrefs.SetInt("CURRENT_LIFES", 5);
        Reload("CURRENT_LEVEL", 3);
        Assert.False(On("StartOrResume"));
        Host.Tap("OnStartGame");
        Assert.Equal("Resume (3)", Text("ResumeText"));
        Host.Tap("OnStartGame");
        Assert.False(On("StartOrResume"));
        Host.Tap("OnStartGame");
        Host.Tap("OnResume");
        Host.Wait(2);
        Assert.Equal("3", Text("StartLevelText"));
        Assert.Equal("1234", Text("Score"));
        Assert.True(On("Life4"));
        Assert.False(On("Life5"));
    }

    // From 5 finished levels Start gives way to its pair, its own Start (Resume stays) and the
    // checkpoint button; twelve give two checkpoints; checkpoint 2 (level 10) clamps to the last wave.
    [Fact]
    public void CheckpointsFollowFinishedLevels()
    {
        PlayerPrefs.SetInt("CURRENT_LEVEL", 7);
        Reload("LAST_FINISHED_LEVEL", 12);
        StartMenueBehaviour menu = Find<StartMenueBehaviour>("Menu");
        Assert.False(menu._startButton.activeSelf);
        Host.Tap("OnStartGame");
        Assert.True(On("OnResume"));
        Assert.Equal("Resume (7)", Text("ResumeText"));
        Host.Tap("OnOpenCheckpoints");
        Assert.Equal(new[] { true, true, false, false, false, false, false, false }, menu._checkPointButtons.Select(b => b.activeSelf));
        Host.Tap(menu._checkPointButtons[1]);
        Host.Wait(2);
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal("6", Text("StartLevelText"));
        Host.Load("menu");
        Host.Tap("OnOpenCheckpoints");
        Host.Tap("OnStartCheckpoint1");
        Host.Wait(2);
        Assert.Equal("5", Text("StartLevelText"));
    }

    // Screens move the camera, Back returns, More opens the Android store link.
    [Fact]
    public void MenuScreensAndMoreLink()
    {
        string[] taps = { "OnShowAchievements", "OnBackToMenu", "OnShowHowTo1", "OnShowHowTo2", "OnShowHowTo3", "OnBackToMenu" };
        float[] xs = { 10, 0, 20, 30, 40, 0 };
        for (int i = 0; i < taps.Length; i++)
        {
            Host.Tap(taps[i]);
            Assert.Equal(new Vector3(xs[i], 0, -10), Camera.main.transform.position);
        }
        Host.Tap("OnShowMore");
        Assert.Equal(new[] { "https://play.example/store/apps/developer?id=maker" }, Engine.OpenedUrls);
    }

    // The best local score shows on the menu.
    [Fact]
    public void BestLocalScoreShows()
    {
        HighscoreSetting local = new HighscoreSetting();
        local.AddNewScore("Ann", 1500);
        local.AddNewScore("Bob", 700);
        PlayerPrefs.SetString("HIGHSCORE_KEY", JsonMapper.ToJson(local));
        Host.Load("menu");
        Assert.Equal("1500", Text("BestScore"));
    }

    // Sound and music buttons step the level, icons and playing music and sounds follow, it is saved and loaded.
    [Fact]
    public void VolumeStepsIsShownSavedAndApplied()
    {
        Host.Tap("ToggleSound");
        Host.Tap("ToggleMusic");
        Host.Tap("ToggleMusic");
        Host.Tap("ToggleMusic");
        Assert.Equal(0f, VolumeManagerSingleton.GetSoundVolume());
        Assert.True(On("SoundIcon0"));
        Assert.Equal(2, PlayerPrefs.GetInt("VOLUME_MUSIC"));
        Assert.Equal(2 / 3f, Find<AudioSource>("MenuMusic").volume, 3);
        Host.Load("menu");
        Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => On("MusicIcon" + i)));
        Assert.Equal(2 / 3f, Find<AudioSource>("MenuMusic").volume, 3);
        Reload("VOLUME_MUSIC", 1);
        Assert.Equal(1 / 3f, Find<AudioSource>("MenuMusic").volume, 3);

        // A sound played at a lower or higher pitch lasts its clip's length over the pitch.
        AudioClip clip = new AudioClip("tick", 3);
        AudioSource sound;
        do
        {
            MiniSoundManager.PlayClip(clip, VolumeController.ControllerType.MUSIC, true, false);
            sound = Object.FindObjectsOfType<AudioSource>().Last(a => a.clip == clip);
        }
        while (System.Math.Abs(sound.pitch - 1) < 0.05f);
        Assert.Equal(1 / 3f, sound.volume, 3);
        GameObject played = sound.gameObject;
        Host.Wait(3 / sound.pitch - 0.1f);
        Assert.True(played != null);
        Host.Wait(0.2f);
        Assert.True(played == null);
    }

    // Icon markers, equipping swaps the worn item, turn buttons and drag rotate the character.
    [Fact]
    public void DresserEquipsAndRotates()
    {
        Assert.True(On("ActiveMarker0"));
        Assert.False(On("LockedMarker0"));
        Assert.True(On("LockedMarker2"));
        Assert.True(On("Hat"));
        Host.Tap("ItemSlot1");
        Assert.True(On("ActiveMarker1"));
        Assert.False(On("ActiveMarker0"));
        Assert.True(On("Cap"));
        Assert.False(On("Hat"));
        Host.Tap("TurnLeft");
        Host.Tap("TurnRight");
        Host.Tap("TurnRight");
        Host.Drag(200, 190, 230, 190);
        Quaternion rotation = Find("Character").transform.rotation;
        Assert.True(Quaternion.Angle(rotation, Quaternion.AngleAxis(-45, Vector3.up)) < 0.1f);
    }

    // Achievement bars by pages of two columns, fulfilled or not, with next, previous and page numbers.
    [Fact]
    public void AchievementPages()
    {
        PlayerPrefs.SetInt("ACH_HITS_IN_ROW", 1);
        Reload("ACH_TIME_PLAYED", 1);
        Host.Tap("OnShowAchievements");
        AchievementBar[] bars = Object.FindObjectsOfType<AchievementBar>();
        Assert.Equal(new[] { "Busy fingers", "Sharp eye" }, bars.Select(b => b._header.text));
        Assert.Equal(new[] { false, true }, bars.Select(b => b._fulfilled.activeSelf));
        Assert.Equal(new[] { true, false }, bars.Select(b => b._unfulfilled.activeSelf));
        Assert.Equal("1/2", Text("CurrentPage") + "/" + Text("TotalPages"));
        Assert.False(On("OnShowPrevious"));
        Host.Tap("OnShowNext");
        bars = Object.FindObjectsOfType<AchievementBar>();
        Assert.Equal(new[] { "Monster hunter", "Old hand" }, bars.Select(b => b._header.text));
        Assert.Equal("Play for more than a minute.", bars[1]._body.text);
        Assert.Equal(new[] { false, true }, bars.Select(b => b._fulfilled.activeSelf));
        Assert.Equal("2/2", Text("CurrentPage") + "/" + Text("TotalPages"));
        Assert.False(On("OnShowNext"));
        Host.Tap("OnShowPrevious");
        Assert.Equal("1", Text("CurrentPage"));
        Assert.Equal(2, Object.FindObjectsOfType<AchievementBar>().Length);
    }

    // Hover, down and idle colours, release calls the handler; an inactive button stays put.
    [Fact]
    public void ButtonColoursAndHandler()
    {
        ButtonBehaviour button = Find<ButtonBehaviour>("OnShowAchievements");
        SpriteRenderer sprite = button.GetComponent<SpriteRenderer>();
        Vector3 p = Host.ScreenPoint(button.gameObject);
        Input.SetMouse(p, false);
        Engine.Step();
        Assert.Equal(Color.yellow, sprite.color);
        Input.SetMouse(p, true);
        Engine.Step();
        Assert.Equal(Color.gray, sprite.color);
        Assert.Contains("button_down", Engine.Sounds);
        Assert.Equal(0, Camera.main.transform.position.x);
        Input.SetMouse(p, false);
        Engine.Step();
        Assert.Equal(Color.white, sprite.color);
        Assert.Equal(10, Camera.main.transform.position.x);
        Host.Tap("OnBackToMenu");
        button.SetInactive(true);
        Host.Click(p.x, p.y);
        Assert.Equal(0.3f, sprite.color.a);
        Assert.Equal(0, Camera.main.transform.position.x);
    }

    // The banner is drawn and a click logs and opens it; the 3D ad shows its texture and opens.
    [Fact]
    public void BannerAnd3dAd()
    {
        Host.Wait(1);
        Assert.Contains(Engine.Gui, g => g.Kind == "TextArea" && g.Text.Length > 0);
        Host.Click(200, 25);
        Host.Wait(0.5f);
        Assert.Single(Engine.OpenedUrls);
        Assert.StartsWith("https://store.example/app", Engine.OpenedUrls[0]);
        Assert.StartsWith("Banner appid=example-app&adid=banner&requestid=", Host.Server.ClickThroughs.Last());
        Assert.NotNull(Find<Renderer>("Ad3d").material.mainTexture);
        Host.Tap("Ad3d");
        Assert.Equal(2, Engine.OpenedUrls.Count);
        Assert.StartsWith("https://store.example/app", Engine.OpenedUrls[1]);
    }

    // Game starts are counted once per launch.
    [Fact]
    public void GameStartsCountedOncePerLaunch()
    {
        PlayerPrefs.DeleteAll();
        typeof(StartMenueBehaviour).GetField("_started", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Host.Load("menu");
        Host.Load("menu");
        Assert.Equal(1, CollectLevelEventsManager.GetGameStarts());
    }

    // Clicks play the hurt animation (a second one restarts it), the eleventh the die animation.
    [Fact]
    public void AnimationTestModelHurtThenDie()
    {
        Animation animation = Find<Animation>("AnimationTestModel");
        Host.Click(160, 240);
        Assert.Equal("hurt", animation.playing);
        Host.Click(160, 240);
        Host.Wait(0.3f);
        Assert.Equal("hurt", animation.playing);
        for (int i = 0; i < 8; i++)
            Host.Click(160, 240);
        Assert.NotEqual("die", animation.playing);
        Host.Click(160, 240);
        Assert.Equal("die", animation.playing);
    }

    // Rule (job 4): Escape closes the checkpoint menu, then the choice, then goes back, then quits.
    [Fact]
    public void EscapeOrder()
    {
        PlayerPrefs.SetInt("CURRENT_LEVEL", 2);
        Reload("LAST_FINISHED_LEVEL", 5);
        Host.Tap("OnStartGame");
        Host.Tap("OnOpenCheckpoints");
        Host.Tap("OnShowHowTo1");
        Host.Key("Escape");
        Assert.False(On("CheckpointMenu"));
        Assert.True(On("StartOrResume"));
        Host.Key("Escape");
        Assert.False(On("StartOrResume"));
        Assert.Equal(20, Camera.main.transform.position.x);
        Host.Key("Escape");
        Assert.Equal(0, Camera.main.transform.position.x);
        Assert.False(Engine.QuitRequested);
        Host.Key("Escape");
        Assert.True(Engine.QuitRequested);
    }

    // Rule (job 3): the checkpoint threshold is 5 finished levels, for the pair and for checkpoint 1 alone.
    [Fact]
    public void CheckpointThreshold()
    {
        Reload("LAST_FINISHED_LEVEL", 4);
        Assert.True(Find<StartMenueBehaviour>("Menu")._startButton.activeSelf);
        Assert.False(On("OnOpenCheckpoints"));
        Reload("LAST_FINISHED_LEVEL", 5);
        Assert.False(Find<StartMenueBehaviour>("Menu")._startButton.activeSelf);
        Host.Tap("OnOpenCheckpoints");
        GameObject[] buttons = Find<StartMenueBehaviour>("Menu")._checkPointButtons;
        Assert.True(buttons[0].activeSelf);
        Assert.False(buttons[1].activeSelf);
    }

    // Rule (job 7): a locked item does nothing; tapping the worn item takes it off.
    [Fact]
    public void DresserLockedAndUnequip()
    {
        Host.Tap("ItemSlot2");
        Assert.False(On("Crown"));
        Assert.False(On("ActiveMarker2"));
        Assert.True(On("Hat"));
        Host.Tap("ItemSlot0");
        Assert.False(On("Hat"));
        Assert.False(On("ActiveMarker0"));
        Assert.DoesNotContain(Find<ItemManager>("ItemManager")._items, i => i._equipped);
    }
}

public class MenuTestsInterstitial : GameTest
{
    public MenuTestsInterstitial() : base(1)
    {
    }

    // The interstitial comes on menu load by chance; cancel hides it; a click logs and opens.
    [Fact]
    public void InterstitialCancelAndClick()
    {
        Host.Wait(1);
        Assert.True(Find("DarkenBackground") != null);
        Assert.Contains(Engine.Gui, g => g.Kind == "Texture" && g.Rect.y == 80 && g.Rect.height == 320);
        Host.Click(310, 390);
        Host.Wait(0.1f);
        Assert.Null(Find("DarkenBackground"));
        Assert.Empty(Engine.OpenedUrls);
        Assert.DoesNotContain(Engine.Gui, g => g.Rect.y == 80);
        Host.Load("menu");
        Host.Wait(1);
        Assert.True(Find("DarkenBackground") != null);
        Host.Click(160, 240);
        Host.Wait(0.5f);
        Assert.Null(Find("DarkenBackground"));
        Assert.StartsWith("https://store.example/app", Assert.Single(Engine.OpenedUrls));
        Assert.StartsWith("Interstitional appid=example-app&adid=interstitial&requestid=", Host.Server.ClickThroughs.Last());
    }
}
