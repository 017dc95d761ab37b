/*
 * Builds scene objects in code by creating GameObjects, attaching components and filling their
 * public fields. Obj is the base step, making a named object at a world position and optionally
 * parenting it. Add, Spr, Text and Box each attach one component on top of Obj. Button and Music
 * combine them into configured pieces, and Achievements, Interstitial and AdRequests do the same
 * for whole subsystems. The scene builders pass their own positions into all of these. Prefab goes
 * through Engine, so those objects are assets to copy rather than live scene objects.
 */
using UnityEngine;

// Small helpers that put scene objects and prefabs together in code, one or two lines an object.
public static class Build
{
    /// <summary>
    /// Shared id passed to both the interstitial ad and the highscore manager, so both use the same
    /// value.
    /// </summary>
    public const string AppId = "example-app";

    // The menu and highscore screens lie in the x-y plane; their buttons share one size.
    public static readonly Vector3 ScreenButton = new Vector3(0.7f, 0.3f, 0.1f);

    /// <summary>
    /// A point on the screen plane of the menu and highscore scenes, at z = 0.
    /// </summary>
    public static Vector3 V(float x, float y)
    {
        return new Vector3(x, y, 0);
    }

    // The camera of the menu and highscore scenes, looking along +z.
    public static Camera ScreenCamera()
    {
        // Placed 10 units behind the z = 0 plane, so every object built with V is in front of it;
        // the orthographic half-height is 2.4 units.
        Camera camera = Add<Camera>("MainCamera", new Vector3(0, 0, -10));
        camera.orthographicSize = 2.4f;
        return camera;
    }

    public static GameObject Obj(string name, Vector3 position, Transform parent = null)
    {
        // The position is set before parenting. Assigning transform.parent keeps the world
        // position, so the given position is in world coordinates whether or not there is a
        // parent.
        GameObject go = new GameObject(name);
        go.transform.position = position;
        if (parent != null)
            go.transform.parent = parent;
        return go;
    }

    public static T Add<T>(string name, Vector3 position, Transform parent = null) where T : Component
    {
        // Each call makes a new object holding just this one component.
        return Obj(name, position, parent).AddComponent<T>();
    }

    // A prefab is an asset: never awoken, only copied by Instantiate.
    public static GameObject Prefab(string name)
    {
        return Engine.Prefab(name);
    }

    public static SpriteRenderer Spr(GameObject go)
    {
        SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
        // Gives the renderer a sprite object, so code reading it does not get null.
        sprite.sprite = new Sprite();
        return sprite;
    }

    public static SpriteRenderer Spr(string name, Vector3 position, Transform parent = null)
    {
        return Spr(Obj(name, position, parent));
    }

    public static TextMesh Text(string name, Vector3 position, string text, Transform parent = null)
    {
        TextMesh mesh = Add<TextMesh>(name, position, parent);
        mesh.text = text;
        return mesh;
    }

    public static BoxCollider Box(GameObject go, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // The size is in the object's local units; the collider is centred on the object.
        box.size = size;
        return box;
    }

    public static AudioClip Clip(string name, float length = 0.5f)
    {
        // Clips default to half a second; only music and a few stingers pass a longer length.
        return new AudioClip(name, length);
    }

    public static Texture2D Texture(string name, int width, int height)
    {
        return new Texture2D(width, height) { name = name };
    }

    // A button is named after the handler it calls on target (ButtonBehaviour broadcasts it there).
    public static ButtonBehaviour Button(string name, Vector3 position, Vector3 size, GameObject target, Transform parent = null, string method = null)
    {
        SpriteRenderer sprite = Spr(name, position, parent);
        Box(sprite.gameObject, size);
        ButtonBehaviour button = sprite.gameObject.AddComponent<ButtonBehaviour>();
        // With a null target the button calls its own object. With a null method it calls the
        // method named after the button, so Button("OnYes", ..., popup) calls OnYes on popup.
        button._toCallObject = target != null ? target : sprite.gameObject;
        button._toCallMethod = method ?? name;
        button._colorIdle2 = Color.white;
        button._colorOver = Color.yellow;
        button._colorDown = Color.gray;
        // The inactive colour is white at 30 % opacity; the idle, hover and pressed states use
        // white, yellow and gray.
        button._colorInactive = new Color(1f, 1f, 1f, 0.3f);
        button._pressDownSound = Clip("button_down");
        return button;
    }

    public static AudioSource Music(string name, string clip)
    {
        AudioSource source = Add<AudioSource>(name, Vector3.zero);
        // A 60-second clip is started at once. The VolumeController typed MUSIC is added after
        // Play.
        source.clip = Clip(clip, 60f);
        source.Play();
        source.gameObject.AddComponent<VolumeController>()._type = VolumeController.ControllerType.MUSIC;
        return source;
    }

    // The same four achievements in the menu and the game; step points from the header to the body line.
    public static GameAchievementManager Achievements(Vector3 popupPosition, Vector3 step)
    {
        GameAchievementManager manager = Add<GameAchievementManager>("Achievements", Vector3.zero);
        // Each achievement gets its key and derived text keys from the helper below. The
        // thresholds are then set: 5 clicks, 3 hits in a row, 3 monsters, 60 for play time. The
        // hits-in-row threshold also lives in a field called _clickCount.
        Achievement(manager._clickCount, "ACH_CLICKS");
        Achievement(manager._enemyHitInRow, "ACH_HITS_IN_ROW");
        Achievement(manager._monstersKilled, "ACH_MONSTERS_KILLED");
        Achievement(manager._timePlayed, "ACH_TIME_PLAYED");
        manager._clickCount._clickCount = 5;
        manager._enemyHitInRow._clickCount = 3;
        manager._monstersKilled._monsterCount = 3;
        manager._timePlayed._playTimeNecessary = 60;

        AchievementPopupBehaviour popup = Add<AchievementPopupBehaviour>("AchievementPopup", popupPosition);
        popup._background = Spr("PopupBackground", popupPosition, popup.transform);
        // The icon sits one step before the header and the body one step after it. With the game's
        // step (0,0,-0.5) and up on screen being +z, the icon is 0.5 above the header and the body
        // 0.5 below it.
        popup._sprite = Spr("PopupIcon", popupPosition - step, popup.transform);
        popup._header = Text("PopupHeader", popupPosition, "", popup.transform);
        popup._body = Text("PopupBody", popupPosition + step, "", popup.transform);
        popup._audio = Clip("achievement");
        popup._stayTime = 2;
        popup._fadeTime = 1;
        manager._popup = popup;
        return manager;
    }

    private static void Achievement(Achievement achievement, string key)
    {
        achievement._key = key;
        // Derives both text keys from the key, e.g. "ACH_CLICKS" gives "ACH_CLICKS_HEADER" and
        // "ACH_CLICKS_TEXT".
        achievement._header = key + "_HEADER";
        achievement._text = key + "_TEXT";
        achievement._icon = new Sprite();
    }

    // The interstitial ad with its darkening layer and the click-through logger it reports to.
    public static PersonalInterstitionalProviderBehaviour Interstitial(Vector3 darkenPosition)
    {
        PersonalInterstitionalProviderBehaviour ad = Add<PersonalInterstitionalProviderBehaviour>("Interstitial", Vector3.zero);
        ad._appId = AppId;
        ad._adId = "interstitial";
        ad._cancelImage = Texture("cancel", 20, 20);
        ad._adBackgroundStyle = new GUIStyle();
        ad._darkenBackground = Spr("DarkenBackground", darkenPosition).gameObject;
        // The darkening layer starts hidden. The logger on the next line is a separate object that
        // no field here points to.
        ad._darkenBackground.SetActive(false);
        Add<ClickThroughLoggerBehaviour>("ClickThroughLogger", Vector3.zero);
        return ad;
    }

    public static StandardAdRequestBehaviour AdRequests()
    {
        StandardAdRequestBehaviour ads = Add<StandardAdRequestBehaviour>("AdRequests", Vector3.zero);
        // Sets a fullscreen ad every 5 levels and one on loading "menu", with a 0.5 value in the
        // percentage field.
        ads._showFullscreenEveryXLevels = 5;
        ads._showFullscreenAdOnLevelLoad = "menu";
        ads._showFullscreenAdOnLevelLoadPercentage = 0.5f;
        return ads;
    }
}
