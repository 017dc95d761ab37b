/*
 * Plays the game scene end to end through Host's taps, clicks, keys and waits, and checks HUD
 * texts, sounds, saved PlayerPrefs values, lives and scores. StartWave sets the static GameManager
 * start fields before it loads the game scene, so a test can begin at any wave with a chosen
 * score; EnemyTests reuses it along with Spawn, Gm and Until. Gm and Find look objects up again on
 * every call, so after a scene load they return the new scene's objects. The score figures in the
 * assertions fit together: a walker kill adds 100, a leaper kill adds 200, and a respawn costs
 * 5000.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    /// <summary>
    /// Looks the object up by name on each access, so it refers to the GameManager of whichever
    /// scene is loaded.
    /// </summary>
    internal static GameManager Gm { get { return Find<GameManager>("GameManager"); } }

    /// <summary>
    /// wave and score go into static GameManager fields before the scene loads. The default of -1
    /// is the value GameTest resets them to. The fixed waits give the start-level HUD two seconds
    /// to appear and the wave one second after OnStartLevel.
    /// </summary>
    internal static void StartWave(int wave, int score = -1)
    {
        GameManager._testStartLevel = wave;
        GameManager._respawnScore = score;
        Host.Load("game");
        Host.Wait(2);
        Host.Tap("OnStartLevel");
        Host.Wait(1);
    }

    /// <summary>
    /// enemy indexes the Enemies object's _enemies list. The minion spawns at (x, 2, z) and exits
    /// at z = -7. NaN means that the exit reuses x, because a default parameter cannot refer to x.
    /// </summary>
    internal static GameObject Spawn(int enemy, float x = 0, float z = 7, float exitX = float.NaN)
    {
        GameObject go = Gm.SpawnEnemy(Find<ScriptedEnemyDefinitions>("Enemies")._enemies[enemy], new Vector3(x, 2, z), Quaternion.identity);
        go.GetComponent<StateBasedMinionBehaviour>().SetExit(new Vector3(float.IsNaN(exitX) ? x : exitX, 2, -7));
        return go;
    }

    /// <summary>
    /// Polls every 0.1 simulated seconds up to the limit, then asserts once more, so a timeout
    /// fails the test. done is called on every poll and once at the end, which lets a caller
    /// perform actions inside it.
    /// </summary>
    internal static void Until(Func<bool> done, float seconds = 30)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f)
            Host.Wait(0.1f);
        Assert.True(done());
    }

    private static BaseMinionBehaviour[] Alive()
    {
        return UnityEngine.Object.FindObjectsOfType<BaseMinionBehaviour>().Where(m => !m.IsDead()).ToArray();
    }

    private static string[] Minions()
    {
        return Alive().Select(m => m.name).ToArray();
    }

    private static void Lose()
    {
        Until(() => Find("GameLostHud") != null);
    }

    private static bool Dead(GameObject go)
    {
        return go.GetComponent<BaseMinionBehaviour>().IsDead();
    }

    private static string Label()
    {
        // Steps the engine one frame first, so that Engine.Gui holds the labels of the latest
        // frame. Their texts are joined with | in the order Engine.Gui lists them.
        Engine.Step();
        return string.Join("|", Engine.Gui.Where(g => g.Kind == "Label").Select(g => g.Text));
    }

    [Fact] // Start-level HUD, saved progress, spawning on the border's edges, progress bar, F5 to the next wave with its sound
    public void WaveFlowFromStartToNextWave()
    {
        Host.Tap("OnStartGame");
        Host.Wait(2);
        Assert.Equal("1", Text("StartLevelText"));
        Assert.Equal("Random attack", Text("LevelTitle"));
        Assert.NotNull(Find("LevelFader"));
        Assert.Equal(1, PlayerPrefs.GetInt("CURRENT_LEVEL"));
        Assert.Equal(3, PlayerPrefs.GetInt("CURRENT_LIFES"));
        Host.Tap("OnStartLevel");
        Host.Wait(2);
        Assert.Null(Find("StartLevelHud"));
        Assert.Null(Find("LevelFader"));
        Assert.Contains("wave_start", Engine.Sounds);
        Host.Tap(Alive()[0].gameObject);
        Assert.Equal(1.5f, Find("ProgressFill").transform.localScale.x, 2);
        Assert.Equal(-1.5f, Find("ProgressMarker").transform.position.x, 2);
        // F5 ends the wave at once. 1.2 seconds later, the start HUD of wave 2 shows with the
        // progress saved.
        Host.Key("F5");
        Assert.Contains("level_won", Engine.Sounds);
        Host.Wait(1.2f);
        Assert.Equal("2", Text("StartLevelText"));
        Assert.Equal("From the north", Text("LevelTitle"));
        Assert.Equal(1, PlayerPrefs.GetInt("LAST_FINISHED_LEVEL"));
        Assert.Equal(2, PlayerPrefs.GetInt("CURRENT_LEVEL"));
        Assert.Equal(Text("Score"), PlayerPrefs.GetInt("CURRENT_SCORE").ToString());
        Assert.Equal(0, Find("ProgressFill").transform.localScale.x, 2);
        // Samples ten spawn points. Each must lie at height 2 on the border, where |x| = 5 or |z|
        // = 8 within 0.01, and must face horizontally.
        for (int i = 0; i < 10; i++)
        {
            Vector3 p;
            Quaternion r;
            Gm.GetNextEnemyPosition(out p, out r);
            Assert.Equal(2, p.y, 3);
            Assert.True(Math.Abs(Math.Abs(p.x) - 5) < 0.01f || Math.Abs(Math.Abs(p.z) - 8) < 0.01f);
            Vector3 facing = r * Vector3.forward;
            Assert.Equal(0, facing.y, 3);
            // A positive dot product means the spawn faces toward the same side of the origin as
            // its position. For example, a spawn at (0, 2, 8) needs a facing with positive z.
            Assert.True(Vector3.Dot(facing, p) > 0);
        }
    }

    [Fact] // A random wave spawns no more than its total; a direction-random one spawns its total from the top entries and ends when all are removed
    public void WaveEndsAtItsEnemyTotal()
    {
        int escaped = 0;
        EnemyEscapedEvent.EventAction count = m => escaped++;
        EventAggregator.GetEvent<EnemyEscapedEvent>().Subscribe(count);
        StartWave(1);
        Host.Wait(6);
        EventAggregator.GetEvent<EnemyEscapedEvent>().Unsubscribe(count);
        // After six seconds without taps, the living minions plus the escaped ones must total 4,
        // so wave 1 spawns no more than that.
        Assert.Equal(4, Alive().Length + escaped);

        StartWave(2);
        Assert.True(Alive()[0].transform.position.z > 4);
        Host.Wait(3.5f);
        // Wave 2 has spawned all 4 of its minions by 3.5 seconds and none more a second later.
        Assert.Equal(4, Alive().Length);
        Host.Wait(1);
        Assert.Equal(4, Alive().Length);
        // Each poll taps the first living minion. Once all of them are removed, the start HUD of
        // wave 3 must appear within 8 seconds.
        Until(() => { if (Alive().Length > 0) Host.Tap(Alive()[0].gameObject); return Find("StartLevelHud") != null; }, 8);
        Assert.Equal("3", Text("StartLevelText"));
        Assert.Equal(3, Gm._liveCount);
    }

    [Fact] // Timed text lines (counted even before the wave starts, whatever their line ends) and scripted lines with speech bubbles spawn on time
    public void TimedAndScriptedWavesSpawnOnTime()
    {
        List<string> escaped = new List<string>();
        EnemyEscapedEvent.EventAction record = m => escaped.Add(m.name);
        EventAggregator.GetEvent<EnemyEscapedEvent>().Subscribe(record);
        StartWave(2);
        Host.Key("F5");
        Host.Wait(1.2f);
        // A minion spawned beyond z = -7 before the level starts must be gone one second into wave
        // 3, when only the wave's own WalkStraight is alive.
        Spawn(0, 0, -9);
        Host.Wait(0.5f);
        Host.Tap("OnStartLevel");
        Host.Wait(1);
        Assert.Equal(3, Gm._wave);
        Assert.Equal(new[] { "WalkStraight(Clone)" }, Minions());
        Host.Wait(1);
        // Escaped names are included because Circles and Teleport may already have left by the
        // time of the check.
        Assert.Contains("Circles(Clone)", Minions().Concat(escaped));
        Host.Wait(1);
        Assert.Contains("Teleport(Clone)", Minions().Concat(escaped));
        EventAggregator.GetEvent<EnemyEscapedEvent>().Unsubscribe(record);
        // The object stays inactive while its WaveSpawnerText gets a background borrowed from
        // Wave3 and a text whose lines end only in carriage returns. It is activated only after
        // that.
        GameObject carriageReturns = new GameObject("CarriageReturns");
        carriageReturns.SetActive(false);
        WaveSpawnerText lines = carriageReturns.AddComponent<WaveSpawnerText>();
        lines._background = Find<WaveSpawnerText>("Wave3")._background;
        lines._text = new TextAsset("0.5:0\r1.5:1\r");
        carriageReturns.SetActive(true);
        Assert.Equal(2, lines.GetTotalEnemyCount());

        StartWave(4);
        // Wave 4's first scripted line shows its bubble and puts WalkStraight near x = -2.5. One
        // second later, the next line's bubble appears and a ZigZag right of x = 2.5 follows.
        Assert.Equal("Here they come!", Text("BubbleText"));
        Assert.Equal(-2.5f, Find("WalkStraight(Clone)").transform.position.x, 1);
        Host.Wait(1);
        Assert.Equal("Don't tap my friend!", Text("BubbleText"));
        Assert.True(Find("ZigZag(Clone)").transform.position.x > 2.5f);
        Host.Wait(2);
        Assert.Contains("Friend(Clone)", Minions());
        Assert.Contains("CheckpointDisappear(Clone)", Minions());
    }

    [Fact] // The parade shows each enemy in turn with its label; on demand <, > and Create
    public void ParadeAndOnDemandWaves()
    {
        StartWave(5);
        Host.Wait(1);
        // The parade label numbers the shown enemy out of three and puts its name on a second
        // line. The next enemy shows 1.2 seconds after the previous clone is gone.
        Assert.Equal("Enemy (1/3): \nSpawnWaitDisappear", Label());
        Until(() => Find("SpawnWaitDisappear(Clone)") == null, 8);
        Host.Wait(1.2f);
        Assert.Equal("Enemy (2/3): \nShooter", Label());

        StartWave(0);
        Assert.Equal("EnemyIndex: 0|WalkStraight", Label());
        // The button at (30, 340) steps back and wraps from index 0 to 14. The button at (70, 340)
        // steps forward, so two clicks go 14 → 0 → 1. The button at (150, 340) creates the current
        // enemy.
        Host.Click(30, 340);
        Assert.Equal("EnemyIndex: 14|Friend", Label());
        Host.Click(70, 340);
        Host.Click(70, 340);
        Assert.Equal("EnemyIndex: 1|SpawnWalk", Label());
        Host.Click(150, 340);
        Assert.Equal(new[] { "SpawnWalk(Clone)" }, Minions());
    }

    [Fact] // Blood, a life point less, dead animation, points with floating score; a friend costs a life; every tap published
    public void TappingMinions()
    {
        StartWave(0);
        List<bool> clicks = new List<bool>();
        // Records the flag that each click publishes: true for both taps on the leaper and for the
        // tap on the friend, and false for the click at (160, 100).
        EventAggregator.GetEvent<ClickedEvent>().Subscribe(clicks.Add);
        GameObject leap = Spawn(3);
        Host.Tap(leap);
        // Either of two blood prefabs may appear, so both names are accepted.
        Assert.True(Find("BloodSpot(Clone)") != null || Find("BloodSpot2(Clone)") != null);
        Assert.Equal("hurt", leap.GetComponent<Animation>().playing);
        Assert.False(Dead(leap));
        Host.Tap(leap);
        Assert.Equal("die", leap.GetComponent<Animation>().playing);
        Assert.Equal("200", Text("Score"));
        Assert.Equal("200", Text("FloatingScore(Clone)"));
        // The dead leaper is still active 0.8 seconds after the kill and inactive by 1.1 seconds.
        Host.Wait(0.8f);
        Assert.True(leap.activeSelf);
        Host.Wait(0.3f);
        Assert.False(leap.activeSelf);
        Host.Click(160, 100);
        Host.Tap(Spawn(14));
        EventAggregator.GetEvent<ClickedEvent>().Unsubscribe(clicks.Add);
        // Tapping the friend (enemy 14) costs a life, 3 → 2, removes the Life2 icon and shows the
        // hurt layer, but it changes no points.
        Assert.Equal(2, Gm._liveCount);
        Assert.Null(Find("Life2"));
        Assert.NotNull(Find("HurtLayer"));
        Assert.Equal("200", Text("Score"));
        Assert.Equal(new[] { true, true, false, true }, clicks);
    }

    [Fact] // Escapes cost lives with pain borders; below zero the game is lost, progress cleared, score handed on
    public void EscapesCostLivesUntilLost()
    {
        // Nothing is tapped, so escapes alone drain the lives.
        StartWave(1, 300);
        Until(() => Gm._liveCount == 2);
        Assert.NotNull(Find("HurtLayer"));
        Assert.Null(Find("Life2"));
        Assert.NotNull(Find("Life1"));
        Assert.Equal(1, PlayerPrefs.GetInt("CURRENT_LEVEL"));
        Lose();
        // 300 is below the respawn cost, so respawn is disabled. Losing clears the saved level and
        // score and hands 300 on as the new highscore.
        Assert.NotNull(Find("DisableRespawn"));
        Assert.Contains("dead", Engine.Sounds);
        Assert.Equal(0, PlayerPrefs.GetInt("CURRENT_LEVEL"));
        Assert.Equal(0, PlayerPrefs.GetInt("CURRENT_SCORE"));
        Assert.Equal(300, HighscoreManagerBehaviour._newScore.Score);
    }

    [Fact] // Zero lives still plays; a score equal to the respawn cost offers no respawn
    public void NoRespawnAtExactlyTheCost()
    {
        // Lives reaching 0 do not end the game; only the next loss does. With 5000 points, exactly
        // the cost, respawn stays disabled.
        StartWave(1, 5000);
        Until(() => Gm._liveCount == 0);
        Assert.Null(Find("GameLostHud"));
        Lose();
        Assert.NotNull(Find("DisableRespawn"));
    }

    [Fact] // Respawn (after a resume too) keeps the wave for the score less the cost; then only continue; restart is a new game
    public void RespawnContinueAndRestart()
    {
        // Saved progress together with _resumeGame makes StartWave continue that game at level 1
        // with 6000 points and 3 lives.
        PlayerPrefs.SetInt("CURRENT_LEVEL", 1);
        PlayerPrefs.SetInt("CURRENT_SCORE", 6000);
        PlayerPrefs.SetInt("CURRENT_LIFES", 3);
        GameManager._resumeGame = true;
        StartWave(1);
        Lose();
        Assert.Null(Find("DisableRespawn"));
        Host.Tap("OnDeadRespawn");
        Host.Wait(2);
        Assert.Equal("1", Text("StartLevelText"));
        // Respawn keeps wave 1 and charges 6000 − 5000 = 1000 points, and the Life2 icon shows
        // that lives are restored.
        Assert.Equal("1000", Text("Score"));
        Assert.NotNull(Find("Life2"));
        Host.Tap("OnStartLevel");
        Lose();
        // With 1000 points left, the respawn tap does nothing and the lost HUD stays up.
        Host.Tap("OnDeadRespawn");
        Host.Wait(1);
        Assert.NotNull(Find("GameLostHud"));
        Host.Tap("OnRestart");
        Host.Wait(2);
        Assert.Null(Find("GameLostHud"));
        Assert.Equal("1", Text("StartLevelText"));
        Assert.Equal("0", Text("Score"));
        Assert.NotNull(Find("Life2"));

        StartWave(1);
        Lose();
        Host.Tap("OnDeadContinue");
        Assert.Equal("highscore", Application.loadedLevelName);
    }

    [Fact] // After a longer pause the last wave plays; its end stops play and shows the won HUD with sound, event and score
    public void LastWaveWon()
    {
        List<int> won = new List<int>();
        EventAggregator.GetEvent<GameWonEvent>().Subscribe(won.Add);
        StartWave(6, 700);
        // The last wave delays its start sound: the sound is absent right after StartWave and
        // present one second later.
        Assert.DoesNotContain("wave_start", Engine.Sounds);
        Host.Wait(1);
        Assert.Contains("wave_start", Engine.Sounds);
        Host.Key("F5");
        // The won HUD appears between 2.8 and 3.2 seconds after F5.
        Host.Wait(2.8f);
        Assert.Null(Find("GameWonHud"));
        Host.Wait(0.4f);
        EventAggregator.GetEvent<GameWonEvent>().Unsubscribe(won.Add);
        Assert.NotNull(Find("GameWonHud"));
        Assert.Contains("game_won", Engine.Sounds);
        Assert.Equal(new[] { 6 }, won);
        Assert.Equal(700, HighscoreManagerBehaviour._newScore.Score);
        // Eight more seconds without a lost HUD show that play has stopped, and the saved level
        // stays at 6.
        Host.Wait(8);
        Assert.Null(Find("GameLostHud"));
        Assert.Equal(6, PlayerPrefs.GetInt("CURRENT_LEVEL"));
        Host.Tap("OnBackToMenu");
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact] // Crossing _extraLifeEvery points gives a life with a speech bubble and sound; a starting score past it gives none
    public void ExtraLifeAtThreshold()
    {
        // Killing a walker lifts the score from 9950 to 10050, crossing the threshold, so lives go
        // 3 → 4 with an icon, a bubble and a sound.
        StartWave(0, 9950);
        Host.Tap(Spawn(0));
        Assert.Equal(4, Gm._liveCount);
        Assert.NotNull(Find("Life3"));
        Assert.Equal("You earned an extra life!", Text("BubbleText"));
        Assert.Contains("extra_life", Engine.Sounds);
        // Starting at 25000, already past a threshold, the next kill brings no life.
        StartWave(0, 25000);
        Assert.Equal(3, Gm._liveCount);
        Host.Tap(Spawn(0));
        Assert.Equal(3, Gm._liveCount);
    }

    [Fact] // At the maximum no life is added and the passed threshold is not collected later
    public void ExtraLifeCappedAtMaximum()
    {
        PlayerPrefs.SetInt("CURRENT_LIFES", 7);
        PlayerPrefs.SetInt("CURRENT_SCORE", 9950);
        GameManager._resumeGame = true;
        StartWave(0);
        // At 7 lives, the crossing kill adds no life and shows no bubble.
        Host.Tap(Spawn(0));
        Assert.Equal(7, Gm._liveCount);
        Assert.Null(Find("BubbleText"));
        // The friend takes lives to 6. The next kill, 10050 → 10150, still gives no life for the
        // threshold that was already passed.
        Host.Tap(Spawn(14));
        Host.Tap(Spawn(0, 2));
        Assert.Equal("10150", Text("Score"));
        Assert.Equal(6, Gm._liveCount);
    }

    [Fact] // A dropped coin is collected by a tap or vanishes after its lifetime; escapes drop none
    public void CoinsCollectedOrVanish()
    {
        StartWave(0);
        // A chance of 1 makes the kill drop a coin. The 100 for the kill plus 500 for the coin
        // give 600.
        Gm._chanceToGetCoin = 1;
        Host.Tap(Spawn(0));
        GameObject coin = Find("Coin(Clone)");
        Host.Wait(1.1f);
        Host.Tap(coin);
        Assert.Equal("600", Text("Score"));
        Assert.Contains("coin", Engine.Sounds);
        Assert.Null(Find("Coin(Clone)"));
        Host.Tap(Spawn(0));
        // A coin left alone is still present 4.8 seconds after the kill and gone by 5.2 seconds.
        Host.Wait(4.8f);
        Assert.NotNull(Find("Coin(Clone)"));
        Host.Wait(0.4f);
        Assert.Null(Find("Coin(Clone)"));
        // This minion spawns past the exit and escapes within 0.2 seconds, costing a life (3 → 2)
        // but dropping no coin.
        Spawn(0, 0, -9);
        Host.Wait(0.2f);
        Assert.Equal(2, Gm._liveCount);
        Assert.Null(Find("Coin(Clone)"));
    }

    [Fact] // Escape or Space opens the quit dialog and pauses; No plays on, Yes goes to the menu
    public void PauseDialog()
    {
        StartWave(0);
        GameObject minion = Spawn(0);
        Host.Key("Escape");
        Assert.Equal("Game paused", Text("DialogHeader"));
        Assert.True(GameManager.Paused);
        Assert.Equal(0, Time.timeScale);
        // With the time scale at 0, a tap and a one-second wait neither move the minion nor kill
        // it.
        Vector3 at = minion.transform.position;
        Host.Tap(minion);
        Host.Wait(1);
        Assert.Equal(at, minion.transform.position);
        Assert.False(Dead(minion));
        Host.Tap("OnNo");
        Assert.Null(Find("Dialog"));
        Assert.False(GameManager.Paused);
        Host.Wait(1);
        Assert.NotEqual(at, minion.transform.position);
        Host.Key("Space");
        Assert.NotNull(Find("Dialog"));
        Host.Tap("OnYes");
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.False(GameManager.Paused);
    }

    [Fact] // Extra life, lightning (strikes all but friends) and wall (catches three) each ask first and cost score
    public void ShopItems()
    {
        // The score starts at 6000. The life costs 1000 (→ 5000), buying and using the lightning
        // brings it to 3100, and the wall takes another 2000, leaving 1100.
        StartWave(0, 6000);
        Host.Tap("BuyAddLife");
        Assert.Equal("Buy an extra life for 1000 points?", Text("DialogDetails"));
        Host.Tap("OnYes");
        Assert.NotNull(Find("Life3"));
        Assert.Equal("5000", Text("Score"));
        // UseLightning exists only between buying the lightning and using it.
        Assert.Null(Find("UseLightning"));
        Host.Tap("BuyLightning");
        Host.Tap("OnYes");
        GameObject foe = Spawn(0, -2);
        GameObject friend = Spawn(14, 2);
        Host.Tap("UseLightning");
        Assert.True(Dead(foe));
        Assert.False(Dead(friend));
        Assert.Equal("3100", Text("Score"));
        Assert.Null(Find("UseLightning"));
        Host.Tap("BuyWall");
        Host.Tap("OnYes");
        Assert.Equal("1100", Text("Score"));
        Assert.NotNull(Find("WallEffect"));
        Assert.True(Find<ButtonBehaviour>("BuyWall")._inactive);
    }

    [Fact] // The wall catches three minions, then lets the next pass
    public void WallCatchesThree()
    {
        // 2000 points buy the wall exactly, leaving 0. Of four walkers spawned one second apart,
        // three end dead, adding 100 each for 300, and the wall is gone.
        StartWave(0, 2000);
        Host.Tap("BuyWall");
        Host.Tap("OnYes");
        GameObject[] walkers = new[] { -3f, -1f, 1f, 3f }.Select(x => { Host.Wait(1); return Spawn(0, x); }).ToArray();
        Host.Wait(6.5f);
        Assert.Equal(3, walkers.Count(Dead));
        Assert.Null(Find("WallEffect"));
        Assert.Equal("300", Text("Score"));
    }

    [Fact] // Unaffordable items are inactive at level start and ignore taps; No buys nothing
    public void ShopNeedsScoreAndConsent()
    {
        // At 1500 points only the 1000-point life is affordable. Unaffordable buttons are drawn at
        // half alpha and open no dialog.
        StartWave(0, 1500);
        Assert.False(Find<ButtonBehaviour>("BuyAddLife")._inactive);
        Assert.True(Find<ButtonBehaviour>("BuyLightning")._inactive);
        Assert.Equal(0.5f, Find<SpriteRenderer>("BuyWall").color.a);
        Host.Tap("BuyWall");
        Assert.Null(Find("Dialog"));
        Host.Tap("BuyAddLife");
        Host.Tap("OnNo");
        Assert.Equal("1500", Text("Score"));
        Assert.Equal(3, Gm._liveCount);
    }

    [Fact] // Clicks, hits in a row, kills and time played pop up and are saved; Shift+R resets them
    public void Achievements()
    {
        string[] keys = { "ACH_CLICKS", "ACH_HITS_IN_ROW", "ACH_MONSTERS_KILLED", "ACH_TIME_PLAYED" };
        StartWave(0);
        GameObject[] minions = new[] { -3f, -1f, 1f }.Select(x => Spawn(0, x)).ToArray();
        foreach (GameObject minion in minions)
            Host.Tap(minion);
        // Three single taps kill three walkers, which saves hits in a row and kills but not clicks
        // yet. A minute of play then sets all four keys.
        Assert.Equal(new[] { 0, 1, 1, 0 }, keys.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal("Sharp eye", Text("PopupHeader"));
        Host.Click(160, 100);
        Assert.Equal("Busy fingers", Text("PopupHeader"));
        Assert.Equal("Tap 5 times.", Text("PopupBody"));
        Host.Wait(60);
        Assert.Equal(new[] { 1, 1, 1, 1 }, keys.Select(k => PlayerPrefs.GetInt(k)));
        Host.Key("LeftShift", "R");
        Assert.Equal(new[] { 0, 0, 0, 0 }, keys.Select(k => PlayerPrefs.GetInt(k)));
    }

    [Fact] // Each finished level is counted
    public void FinishedLevelsCounted()
    {
        StartWave(1);
        int finished = CollectLevelEventsManager.GetLevelFinishedCount();
        Host.Key("F5");
        // The finished-level count is compared with its value before F5 and must grow by exactly
        // one.
        Assert.Equal(finished + 1, CollectLevelEventsManager.GetLevelFinishedCount());
    }
}
