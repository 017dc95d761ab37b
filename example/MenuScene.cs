/*
 * Builds the menu scene in code. Build places the camera, creates the StartMenueBehaviour object
 * and wires its fields to the side screens and to the buttons it shows or hides. It then calls the
 * helpers for volume, dresser, achievements, how-to pages and ads, and ends with the best-score
 * text and an animated model. Most buttons are handed the menu object, while the volume, dresser
 * and achievement-page buttons get their own manager's object. The helpers share only the column
 * constants and the button size.
 */
using UnityEngine;
using static Build;

// Scene 0 "menu": the screens lie side by side in the x-y plane (main at x=0, achievements at 10,
// how-to 1 to 3 at 20, 30, 40); the camera looks along +z and moves between them. Buttons sit on a
// grid of four columns and rows 0.4 apart, so that none overlaps another on the same screen; the
// bottom 0.5 units stay free for the banner ad.
public static class MenuScene
{
    /// <summary>
    /// The four column centres, 0.8 apart and symmetric about x=0. Other screens add their own x
    /// offset; for example, 10 + A = 8.8 on the achievement screen.
    /// </summary>
    private const float A = -1.2f, B = -0.4f, C = 0.4f, D = 1.2f;
    /// <summary>
    /// One size for every button in the scene.
    /// </summary>
    private static readonly Vector3 Size = ScreenButton;

    public static void Build()
    {
        ScreenCamera();

        // The menu object sits at the main screen's origin, and m is handed to the menu buttons
        // below.
        StartMenueBehaviour menu = Add<StartMenueBehaviour>("Menu", V(0, 0));
        GameObject m = menu.gameObject;
        // Scene names as registered in Scenes.Register, where game is index 1 and highscore index
        // 2.
        menu._gameLevelName = "game";
        menu._highscoreLevel = "highscore";
        menu._moreGamesAndroid = "https://play.example/store/apps/developer?id=maker";
        menu._moreGamesIphone = "https://apps.example/developer/maker";
        menu._moreGamesOther = "https://maker.example/games";
        // The side screens are empty objects at the x offsets the camera moves to. Their content
        // is placed at the same x further down, not under them.
        menu._achievementScreen = Obj("AchievementScreen", V(10, 0)).transform;
        menu._howToScreen1 = Obj("HowToScreen1", V(20, 0)).transform;
        menu._howToScreen2 = Obj("HowToScreen2", V(30, 0)).transform;
        menu._howToScreen3 = Obj("HowToScreen3", V(40, 0)).transform;

        // Main screen. Once 5 levels are finished, Start gives way to its checkpoint pair: a Start of its
        // own (the start-or-resume choice stays) and the button that opens the checkpoint menu.
        menu._startButton = Button("OnStartGame", V(A, 1.7f), Size, m).gameObject;
        menu._checkPointStartButton1 = Button("OnStartGame", V(B, 1.7f), Size, m).gameObject;
        menu._checkPointStartButton2 = Button("OnOpenCheckpoints", V(C, 1.7f), Size, m).gameObject;
        // Both begin inactive, so at first only the plain Start in column A shows.
        menu._checkPointStartButton1.SetActive(false);
        menu._checkPointStartButton2.SetActive(false);
        // Second row: highscore, achievements, first how-to page and more games, one per column.
        Button("OnShowHighscore", V(A, 1.3f), Size, m);
        Button("OnShowAchievements", V(B, 1.3f), Size, m);
        Button("OnShowHowTo1", V(C, 1.3f), Size, m);
        Button("OnShowMore", V(D, 1.3f), Size, m);

        // StartMenueBehaviour.Awake hides the start-or-resume choice; its text holds a strings key.
        menu._startOrResume = Obj("StartOrResume", V(0, 0.9f));
        // The two choice buttons and the resume text are handed this transform and share its row
        // at y=0.9.
        Transform choice = menu._startOrResume.transform;
        Button("OnResume", V(A, 0.9f), Size, m, choice);
        Button("OnStartNewGame", V(B, 0.9f), Size, m, choice);
        menu._resumeText = Text("ResumeText", V(C, 0.9f), "RESUME", choice);

        menu._checkpointMenu = Obj("CheckpointMenu", V(0, 0.3f));
        menu._checkpointMenu.AddComponent<DisableOnStartBehaviour>();
        // Eight checkpoint buttons in two rows of four. Index i goes to column A + 0.8 × (i % 4),
        // in row 0.5 for i < 4 and row 0.1 otherwise. For example, i = 5 gives x = -0.4 (column
        // B), y = 0.1 and the name OnStartCheckpoint6, since names count from 1.
        menu._checkPointButtons = new GameObject[8];
        for (int i = 0; i < 8; i++)
            menu._checkPointButtons[i] = Button("OnStartCheckpoint" + (i + 1), V(A + 0.8f * (i % 4), i < 4 ? 0.5f : 0.1f), Size, m, menu._checkpointMenu.transform).gameObject;
        // The exit button lies below both checkpoint rows, at y=-0.3.
        Button("OnExitCheckpoints", V(A, -0.3f), Size, m, menu._checkpointMenu.transform);

        BuildVolume();
        BuildDresser();
        BuildAchievements(m);
        BuildHowTo(m);
        BuildAds();

        // The best score sits at the top left, in column A at y=2.1, beside the volume icons in
        // columns C and D, and starts as 0.
        TextMesh best = Text("BestScore", V(A, 2.1f), "0");
        // The highscore manager and the text behaviour share the text's object; the app id is the
        // same one the banner and the 3D ad get.
        HighscoreManagerBehaviour highscores = best.gameObject.AddComponent<HighscoreManagerBehaviour>();
        highscores._appId = AppId;
        highscores._highscoreKey = "HIGHSCORE_KEY";
        best.gameObject.AddComponent<HighscoreOnTextMeshBehaviour>();

        // AnimationTest reacts to every mouse press, so the model needs no collider.
        GameObject model = Obj("AnimationTestModel", V(C, -1.5f));
        // The Animation component is added before AnimationBehaviour, on the same object.
        model.AddComponent<Animation>();
        AnimationBehaviour animation = model.AddComponent<AnimationBehaviour>();
        Enemies.Clips(animation);
        animation._defaultState = AnimationBehaviour.State.IDLE;
        model.AddComponent<AnimationTest>();
    }

    // The music comes first: its VolumeController starts before the volume manager does.
    private static void BuildVolume()
    {
        Music("MenuMusic", "menu_music");
        VolumeManagerSingleton volume = Add<VolumeManagerSingleton>("Volume", V(0, 0));
        // Four icons each for sound and music, named 0 to 3. Each set of four is stacked on its
        // toggle button's position, C or D at y=2.1.
        volume._iconsSound = new GameObject[4];
        volume._iconsMusic = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            volume._iconsSound[i] = Spr("SoundIcon" + i, V(C, 2.1f)).gameObject;
            volume._iconsMusic[i] = Spr("MusicIcon" + i, V(D, 2.1f)).gameObject;
        }
        // The toggle buttons are handed the volume object rather than the menu.
        Button("ToggleSound", V(C, 2.1f), Size, volume.gameObject);
        Button("ToggleMusic", V(D, 2.1f), Size, volume.gameObject);
    }

    private static void BuildDresser()
    {
        ItemManager items = Add<ItemManager>("ItemManager", V(0, 0));
        // Four head items: Hat unlocked and equipped, Cap unlocked, Crown and Helmet locked at a
        // cost of 5000 each.
        items._items = new[] { NewItem("Hat", true, true), NewItem("Cap", true, false), NewItem("Crown", false, false), NewItem("Helmet", false, false) };

        GameObject character = Obj("Character", V(C, -0.5f));
        Spr(character);
        DragRotate drag = character.AddComponent<DragRotate>();
        // A box 0.7 wide and high, 0.1 deep, on the character serves as DragRotate's start
        // collider.
        drag._startCollider = Box(character, new Vector3(0.7f, 0.7f, 0.1f));
        // One sprite per item, named by its object name and handed the character's transform, 0.2
        // above the character's centre (y -0.3 against -0.5).
        foreach (Item item in items._items)
            Spr(item._objectName, V(C, -0.3f), character.transform);

        ItemDresserBehaviour dresser = Add<ItemDresserBehaviour>("Dresser", V(0, 0));
        dresser._character = character;
        dresser._itemManager = items;
        // The turn buttons flank the character's column C, left at B and right at D, level with
        // the item sprites.
        Button("TurnLeft", V(B, -0.3f), Size, dresser.gameObject);
        Button("TurnRight", V(D, -0.3f), Size, dresser.gameObject);

        // Item icons and the category tab call OnClick on themselves, so they are named after their slot.
        ItemIconListBehaviour list = Add<ItemIconListBehaviour>("ItemIconList", V(0, 0));
        list._manager = items;
        list._itemSlots = new ItemIconBehaviour[4];
        for (int i = 0; i < 4; i++)
        {
            // Slots form a two-by-two grid in columns A and B: even i in A, odd i in B, slots 0
            // and 1 at y -0.7, and slots 2 and 3 at -1.1. Slot 3 therefore lands at (-0.4, -1.1).
            Vector3 position = V(i % 2 == 0 ? A : B, i < 2 ? -0.7f : -1.1f);
            ButtonBehaviour slot = Button("ItemSlot" + i, position, Size, null, null, "OnClick");
            ItemIconBehaviour icon = slot.gameObject.AddComponent<ItemIconBehaviour>();
            icon._sprite = slot.GetComponent<SpriteRenderer>();
            // Both markers share the slot's position and are handed the slot's transform.
            icon._activeMarker = Spr("ActiveMarker" + i, position, slot.transform).gameObject;
            icon._lockedMarker = Spr("LockedMarker" + i, position, slot.transform).gameObject;
            list._itemSlots[i] = icon;
        }
        // The tab takes column C of the lower slot row, beside slot 3.
        ButtonBehaviour tab = Button("TabHead", V(C, -1.1f), Size, null, null, "OnClick");
        ItemCategoryTabBehaviour category = tab.gameObject.AddComponent<ItemCategoryTabBehaviour>();
        category._category = ItemCategory.HEAD;
        category._itemList = list;
        // It is the only category button, matching ItemCategory's single value HEAD.
        list._categoryButtons = new[] { tab.gameObject };
    }

    private static Item NewItem(string id, bool unlocked, bool equipped)
    {
        // Every item is a head item whose id, name and object name are the id itself, with a
        // lower-cased description ("Crown" gives "A crown"). Unlocked items cost 0 and locked ones
        // 5000, and each gets a new Sprite.
        return new Item
        {
            _category = ItemCategory.HEAD, _id = id, _name = id, _description = "A " + id.ToLower(), _objectName = id,
            _cost = unlocked ? 0 : 5000, _unlocked = unlocked, _equipped = equipped, _sprite = new Sprite()
        };
    }

    private static void BuildAchievements(GameObject menu)
    {
        Achievements(V(0, 2.1f), V(0, -0.3f));

        // The bar is a prototype: icon at the left (-1.2), header and body 0.15 above and below
        // centre, and the two markers stacked at the right (1.3).
        GameObject bar = Prefab("AchievementBar");
        AchievementBar prototype = bar.AddComponent<AchievementBar>();
        prototype._icon = Spr("BarIcon", V(-1.2f, 0), bar.transform);
        prototype._header = Text("BarHeader", V(0, 0.15f), "", bar.transform);
        prototype._body = Text("BarBody", V(0, -0.15f), "", bar.transform);
        prototype._unfulfilled = Spr("Unfulfilled", V(1.3f, 0), bar.transform).gameObject;
        prototype._fulfilled = Spr("Fulfilled", V(1.3f, 0), bar.transform).gameObject;

        // The list starts near the top of the achievement screen, at x=10, y=1.6.
        AchievementList list = Add<AchievementList>("AchievementList", V(10, 1.6f));
        list._achievementPrototype = prototype;
        // Layout values handed to AchievementList as they stand: 1 per page, 2 columns, a column
        // width of 1.6 and a y step of -0.8.
        list._achievementsPerPage = 1;
        list._achievementColumnsPerPage = 2;
        list._columnWidth = 1.6f;
        list._yDistance = -0.8f;
        // The page controls share the bottom row y=-1.1 in the four columns shifted by 10:
        // previous, current page, total pages, next. Both page numbers start at "1".
        list._btPrev = Button("OnShowPrevious", V(10 + A, -1.1f), Size, list.gameObject).gameObject;
        list._btNext = Button("OnShowNext", V(10 + D, -1.1f), Size, list.gameObject).gameObject;
        list._currentPageNumber = Text("CurrentPage", V(10 + B, -1.1f), "1");
        list._totalPageNumber = Text("TotalPages", V(10 + C, -1.1f), "1");
        // The back button is handed the menu object, as on the how-to screens.
        Button("OnBackToMenu", V(10, -1.5f), Size, menu);
    }

    private static void BuildHowTo(GameObject menu)
    {
        // One text per how-to screen, in screen order.
        string[] texts = { "Tap the minions before they escape.", "Do not tap your friends.", "Buy help in the shop." };
        for (int i = 0; i < 3; i++)
        {
            // i = 0, 1, 2 gives x = 20, 30, 40, the how-to screen offsets set on the menu.
            float x = 20 + 10 * i;
            Text("HowToText" + (i + 1), V(x, 1), texts[i]);
            Button("OnBackToMenu", V(x + A, -1.5f), Size, menu);
            // Only screens 1 and 2 get a forward button, named OnShowHowTo2 and OnShowHowTo3.
            // Screen 3 only leads back.
            if (i < 2)
                Button("OnShowHowTo" + (i + 2), V(x + D, -1.5f), Size, menu);
        }
    }

    private static void BuildAds()
    {
        AdRequests();
        Interstitial(V(0, 0));

        // The banner is laid out for a native 320 × 480 screen and anchored bottom middle. Its
        // background texture is 240 × 50.
        PersonalAdProviderBehaviour banner = Add<PersonalAdProviderBehaviour>("Banner", V(0, 0));
        banner._appId = AppId;
        banner._adId = "banner";
        banner._verticalAlignment = PersonalAdProviderBehaviour.VerticalAlignment.BOTTOM;
        banner._horizontalAlignment = PersonalAdProviderBehaviour.HorizontalAlignment.MIDDLE;
        banner.nativeScreenWidth = 320;
        banner.nativeScreenHeight = 480;
        banner._adBackgroundTexture = Texture("banner_background", 240, 50);
        // Four new GUIStyles: background, image, header and description.
        banner._adBackgroundStyle = new GUIStyle();
        banner._adImageStyle = new GUIStyle();
        banner._adHeaderStyle = new GUIStyle();
        banner._adDescriptionStyle = new GUIStyle();

        // A clickable 3D ad at column D, y=-0.9, with a 0.7 box and a MeshRenderer added before
        // the ad behaviour.
        GameObject ad3d = Obj("Ad3d", V(D, -0.9f));
        Box(ad3d, new Vector3(0.7f, 0.7f, 0.1f));
        ad3d.AddComponent<MeshRenderer>();
        PersonalAd3dBehaviour ad = ad3d.AddComponent<PersonalAd3dBehaviour>();
        ad._appId = AppId;
        ad._clickable = true;
    }
}
