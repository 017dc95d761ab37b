/*
 * Builds the game scene: a top-down camera, the GameManager with its settings and prototypes, the
 * enemy prefabs and seven waves, the HUD, the shop, a dialog, a speech bubble, checkpoints,
 * achievements and ads. G places objects on the field plane (y = 2) and H on the HUD plane (y =
 * 10). Most HUD buttons target either the GameManager object or the HUD object, so their names
 * must match handlers on those components. Enemies.Build has to run before BuildWaves, which reads
 * the enemy array back from the ScriptedEnemyDefinitions.
 */
using System;
using System.IO;
using UnityEngine;
using static Build;

// Scene 1 "game": the camera looks straight down on the play field, the x-z plane at y=2 (a minion
// with no exit set walks to (0,0,0), which the field then never reaches)
// (screen up is +z, right is +x, 30 pixels a unit). The HUD lies at y=10, nearer to the camera, so
// its buttons take the mouse before anything on the field.
public static class GameScene
{
    /// <summary>
    /// The buttons lie flat in the x-z plane: 1.6 wide on screen, 1 tall on screen, and 0.1 thick
    /// along the view axis.
    /// </summary>
    private static readonly Vector3 Size = new Vector3(1.6f, 0.1f, 1f);

    private static Vector3 G(float x, float z)
    {
        // A point on the play field plane.
        return new Vector3(x, 2, z);
    }

    private static Vector3 H(float x, float z)
    {
        // A point on the HUD plane, 8 units nearer the camera than the field.
        return new Vector3(x, 10, z);
    }

    public static void Build()
    {
        Camera camera = Add<Camera>("MainCamera", new Vector3(0, 20, 0));
        // Turning 90° about +x points the camera's forward along -y, down onto the field, and
        // turns its up to +z. The half-height of 8 covers z from -8 to 8, the same depth as the
        // border.
        camera.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);
        camera.orthographicSize = 8;

        GameManager manager = Add<GameManager>("GameManager", G(0, 0));
        GameObject gm = manager.gameObject;
        Add<GameObjectCache>("ObjectCache", G(0, 0));
        Add<TouchManager>("TouchManager", G(0, 0));

        // Centred at the origin, the 10 × 16 border spans x from -5 to 5 and z from -8 to 8, so
        // the entry zones at z = 7 and exit zones at z = -7 lie inside it.
        manager._isInsideBorder = Box(Obj("Border", G(0, 0)), new Vector3(10, 1, 16));
        manager._music = Music("GameMusic", "game_music");
        // At most 7 lives, matching the seven HUD life icons, with 3 to start. The first extra
        // life comes at 10000 points and every 10000 after. The respawn field is 5000 and the coin
        // chance is 0.1.
        manager._maxLifes = 7;
        manager._liveCount = 3;
        manager._extraLifeEvery = manager._nextExtraLife = 10000;
        manager._pointsToRespawn = 5000;
        manager._chanceToGetCoin = 0.1f;
        manager._sndClick = Clip("click");
        manager._sndExtraLife = Clip("extra_life");
        manager._musicGameWon = Clip("game_won", 3);
        manager._sndLevelWon = Clip("level_won");
        manager._sndDead = Clip("dead");

        GameObject coin = Prefab("Coin");
        Box(coin, Vector3.one);
        Spr(coin);
        CoinController coinController = coin.AddComponent<CoinController>();
        // Coins last 5, start blinking at 3 with a blink speed of 0.2, and are worth 500.
        coinController._lifeTime = 5;
        coinController._blinkStart = 3;
        coinController._blinkSpeed = 0.2f;
        coinController._coinValue = 500;
        coinController._collectSound = Clip("coin");
        manager._coinPrototype = coin;
        manager._sonarPrototype = Prefab("Sonar");
        // The sonar and floating-score prototypes are prefab copies with only the components the
        // manager needs.
        Spr(manager._sonarPrototype).gameObject.AddComponent<SonarBehaviour>();
        manager._scorePrototype = Prefab("FloatingScore");
        manager._scorePrototype.AddComponent<TextMesh>();
        manager._scorePrototype.AddComponent<ScoreBehaviour>();

        ScriptedEnemyDefinitions enemies = Add<ScriptedEnemyDefinitions>("Enemies", G(0, 0));
        // The component keeps the full 15-entry array; the waves take it whole or pick entries
        // from it by index.
        enemies._enemies = Enemies.Build();
        manager._waves = BuildWaves(enemies);

        BuildHud(gm);
        BuildShop();

        PopupDialogBehaviour popup = Add<PopupDialogBehaviour>("Popup", H(0, 0));
        popup._dlg = Obj("Dialog", H(0, 4));
        popup._header = Text("DialogHeader", H(0, 5.5f), "", popup._dlg.transform);
        popup._details = Text("DialogDetails", H(0, 4.6f), "", popup._dlg.transform);
        // Each button gets a TextMesh on its own object as its label. Both call their handler,
        // OnYes or OnNo, on the popup object. The dialog then starts hidden.
        popup._yesButton = Button("OnYes", H(-3, 2), Size, popup.gameObject, popup._dlg.transform).gameObject.AddComponent<TextMesh>();
        popup._noButton = Button("OnNo", H(3, 2), Size, popup.gameObject, popup._dlg.transform).gameObject.AddComponent<TextMesh>();
        popup._dlg.SetActive(false);

        SpeechBubbleBehaviour bubble = Add<SpeechBubbleBehaviour>("SpeechBubble", H(0, 6));
        bubble._bubble = Spr("Bubble", H(0, 6));
        bubble._text = Text("BubbleText", H(0, 6), "");

        // Two checkpoint objects on the field, one at each side below the centre.
        Add<Checkpoint>("Checkpoint0", G(-3, -2));
        Add<Checkpoint>("Checkpoint1", G(3, -4));

        // The popup header sits near the bottom of the HUD at z = -5.8, with the icon at -5.3 and
        // the body at -6.3.
        Achievements(H(0, -5.8f), new Vector3(0, 0, -0.5f));
        AdRequests();
        Interstitial(H(0, 0));
    }

    private static WaveDefinition[] BuildWaves(ScriptedEnemyDefinitions enemies)
    {
        // One background, with its entry and exit zones, is shared by all seven waves.
        GameObject background = BuildBackground();
        GameObject[] e = enemies._enemies;

        // Wave 0 spawns from the full enemy list.
        TestEnemyDefinitionSpawnerOnDemand onDemand = Wave<TestEnemyDefinitionSpawnerOnDemand>(0, "WAVE_ON_DEMAND", background);
        onDemand._enemies = enemies;

        WaveSpawnerRandom random = Wave<WaveSpawnerRandom>(1, "WAVE_RANDOM", background);
        // WalkStraight, SpawnWalk and SpawnWalkLeap with the values 2, 1 and 1; four enemies, with
        // a spawn time of 1.
        random._entries = new[] { Entry(e[0], 2), Entry(e[1], 1), Entry(e[4], 1) };
        random._spawnTime = 1;
        random._totalEnemyCount = 4;

        DirectionRandomSpawner direction = Wave<DirectionRandomSpawner>(2, "WAVE_DIRECTION", background);
        // ZigZag, Lines, WalkWait and Leap, spawned along (0,0,-1), which is screen down.
        direction._entries = new[] { Entry(e[7], 1), Entry(e[6], 1), Entry(e[2], 1), Entry(e[3], 1) };
        direction._spawnTime = 1;
        direction._totalEnemyCount = 4;
        direction._spawnDirection = new Vector3(0, 0, -1);

        WaveSpawnerText timed = Wave<WaveSpawnerText>(3, "WAVE_TIMED", background);
        // This wave has its own three-entry list (WalkStraight, Circles, Teleport), separate from
        // the scene's full array.
        timed._enemies = new[] { e[0], e[5], e[8] };
        timed._text = Script("wave3.txt");

        DirectionScriptedSpawner scripted = Wave<DirectionScriptedSpawner>(4, "WAVE_SCRIPTED", background);
        scripted._enemies = enemies;
        scripted._text = Script("wave4.txt");
        scripted._spawnDirection = new Vector3(0, 0, -1);

        // Each enemy of its own short list in turn; wave 0 offers every one of them.
        ScriptedEnemyDefinitions parade = Add<ScriptedEnemyDefinitions>("ParadeEnemies", G(0, 0));
        // Shown in the wave: SpawnWaitDisappear, Shooter and Summoner.
        parade._enemies = new[] { e[9], e[11], e[12] };
        TestEnemyDefinitionsSpawner inTurn = Wave<TestEnemyDefinitionsSpawner>(5, "WAVE_EVERY_ENEMY", background);
        inTurn._enemies = parade;
        inTurn._timeBetweenEnemies = 1;

        DirectionScriptedSpawner boss = Wave<DirectionScriptedSpawner>(6, "WAVE_BOSS", background);
        boss._enemies = enemies;
        boss._text = Script("wave6.txt");
        boss._spawnDirection = new Vector3(0, 0, -1);
        // The same scripted spawner type as wave 4, with boss mode switched on and its own script.
        boss._bossMode = true;

        return new WaveDefinition[] { onDemand, random, direction, timed, scripted, inTurn, boss };
    }

    private static T Wave<T>(int index, string title, GameObject background) where T : WaveDefinition
    {
        // Each wave object is named "Wave" plus its index, and every wave plays the same start
        // sound.
        T wave = Add<T>("Wave" + index, G(0, 0));
        wave._title = title;
        wave._background = background;
        wave._startOneShot = Clip("wave_start");
        return wave;
    }

    private static RandomSpawnerEntry Entry(GameObject enemy, float percentage)
    {
        return new RandomSpawnerEntry { _enemy = enemy, _percentage = percentage };
    }

    private static TextAsset Script(string file)
    {
        // The script is read when the scene is built, from Data/Waves under the application's base
        // directory. A missing file makes File.ReadAllText throw, and the scene build stops there.
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Waves", file))) { name = file };
    }

    // Entries at the top edge and exits at the bottom; the boxes face outward (+z) like the border spawns.
    private static GameObject BuildBackground()
    {
        GameObject background = Prefab("Background");
        BackgroundDescription description = background.AddComponent<BackgroundDescription>();
        Vector3 size = new Vector3(2, 0.2f, 1);
        // Entry1 has the value 3 against Entry0's 1. The two exits both have 1.
        description._descEntries = new[] { Zone("Entry0", G(-2.5f, 7), size, 1, background), Zone("Entry1", G(2.5f, 7), size, 3, background) };
        description._descExits = new[] { Zone("Exit0", G(-2.5f, -7), size, 1, background), Zone("Exit1", G(2.5f, -7), size, 1, background) };
        return background;
    }

    private static EntryDescription Zone(string name, Vector3 position, Vector3 size, float percentage, GameObject background)
    {
        // Each zone box is a child of the background prefab, so it is copied along with it.
        return new EntryDescription { _percentage = percentage, _spawningPoint = Box(Obj(name, position, background.transform), size) };
    }

    private static void BuildHud(GameObject gm)
    {
        HudManager hud = Add<HudManager>("Hud", H(0, 0));
        GameObject h = hud.gameObject;
        // The score text sits top left. Life icons run along z = 7.4 from x = 1 in steps of 0.6,
        // the seventh at x = 4.6.
        hud._score = Text("Score", H(-4, 7.4f), "0");
        hud._lifes = new GameObject[7];
        for (int i = 0; i < 7; i++)
            hud._lifes[i] = Spr("Life" + i, H(1 + 0.6f * i, 7.4f)).gameObject;

        hud._startLevelHud = Obj("StartLevelHud", H(0, 1));
        hud._startLevelText = Text("StartLevelText", H(0, 2.5f), "", hud._startLevelHud.transform);
        hud._startLevelTextObject = hud._startLevelText.gameObject;
        hud._levelTitle = Text("LevelTitle", H(0, 1.5f), "", hud._startLevelHud.transform);
        // The start button calls OnStartLevel on the GameManager object. The whole start HUD is
        // hidden until it is shown.
        Button("OnStartLevel", H(0, -1), new Vector3(3, 0.1f, 1.2f), gm, hud._startLevelHud.transform);
        hud._startLevelHud.SetActive(false);

        hud._progressBar = Add<ProgressBarBehaviour>("ProgressBar", H(0, 6.8f));
        hud._progressBar._bar = Spr("ProgressFill", H(0, 6.8f)).gameObject;
        // The fill is scaled to 6 units wide around x = 0, so the marker at x = -3 starts at its
        // left end.
        hud._progressBar._bar.transform.localScale = new Vector3(6, 1, 0.3f);
        hud._progressBar._marker = Spr("ProgressMarker", H(-3, 6.8f)).gameObject;

        hud._hurtLayer = Spr("HurtLayer", H(0, 0)).gameObject.AddComponent<HurtLayerBehaviour>();
        // At y = 12 the black fader is nearer the camera than the HUD, so it can cover everything.
        hud._levelFader = Spr("LevelFader", new Vector3(0, 12, 0));
        hud._levelFader.color = Color.black;
        hud._newHighscore = Obj("NewHighscore", H(0, 5));
        hud._newHighscoreScore = Text("NewHighscoreScore", H(0, 4.5f), "0", hud._newHighscore.transform);
        hud._gainLifeEffect = Spr(Prefab("GainLifeEffect")).gameObject;

        hud._gameWonHud = Obj("GameWonHud", H(0, 0));
        Text("GameWonText", H(0, 1), "You won!", hud._gameWonHud.transform);
        // Continue and respawn are handled by the GameManager. Back-to-menu and restart are
        // handled by the HUD object.
        Button("OnDeadContinue", H(3, -3), Size, gm, hud._gameWonHud.transform);
        Button("OnBackToMenu", H(-3, -4.5f), Size, h, hud._gameWonHud.transform);

        hud._gameLostHud = Obj("GameLostHud", H(0, 0));
        Transform lost = hud._gameLostHud.transform;
        Text("GameLostText", H(0, 1), "Game over", lost);
        Button("OnDeadRespawn", H(-3, -3), Size, gm, lost);
        Button("OnDeadContinue", H(3, -3), Size, gm, lost);
        Button("OnBackToMenu", H(-3, -4.5f), Size, h, lost);
        Button("OnRestart", H(3, -4.5f), Size, h, lost);
        // Nearer to the camera than the respawn button: while shown, it takes the respawn taps.
        GameObject cover = Spr("DisableRespawn", new Vector3(-3, 11, -3), lost).gameObject;
        // The cover has the respawn button's x, z and box size, one unit nearer the camera, so it
        // covers exactly that button.
        Box(cover, Size);
        hud._disableRespawnPossibility = cover;
    }

    private static void BuildShop()
    {
        // Buy buttons sit in a row at z = -7.3, 1.2 apart from x = -4.3. The lightning use button
        // sits at the right edge at x = 4.3.
        Vector3 size = new Vector3(1, 0.1f, 1);
        SpecialAddLife addLife = Shop<SpecialAddLife>("BuyAddLife", H(-4.3f, -7.3f), size);
        addLife._cost = 1000;

        SpecialLightning lightning = Shop<SpecialLightning>("BuyLightning", H(-3.1f, -7.3f), size);
        lightning._cost = 2000;
        // Calls UseLightning on the lightning item's own object.
        lightning._useLightningButton = Button("UseLightning", H(4.3f, -7.3f), size, lightning.gameObject).gameObject;
        lightning._effect = Spr(Prefab("LightningEffect")).gameObject;
        lightning._sfx = Clip("lightning");

        SpecialWall wall = Shop<SpecialWall>("BuyWall", H(-1.9f, -7.3f), size);
        wall._cost = 2000;
        // A 10-wide line on the field at z = -5.5, crossing the whole border. Its visual effect
        // starts hidden.
        wall._collider = Box(Obj("WallLine", G(0, -5.5f)), new Vector3(10, 1, 0.5f));
        wall._effect = Spr("WallEffect", G(0, -5.5f)).gameObject;
        wall._effect.SetActive(false);
        wall._deathEffect = Spr(Prefab("WallDeathEffect")).gameObject;
        wall._sfx = Clip("wall");
    }

    // A shop item sits on its own buy button, which calls the item's Buy... handler.
    private static T Shop<T>(string name, Vector3 position, Vector3 size) where T : Special
    {
        // The null target makes the button call its own object, which is where the Special is
        // added next.
        ButtonBehaviour button = Button(name, position, size, null);
        T special = button.gameObject.AddComponent<T>();
        special._buyButton = button;
        special._sprite = button.GetComponent<SpriteRenderer>();
        return special;
    }
}
