// The scenes in build order, built as the engine's scene files would lay them out: the objects, their
// behaviours, prefabs and numbers, and each scene's buttons (a name and what its onClick calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layer numbers for the pieces. The masks handed to behaviours are built as 1 &lt;&lt; layer,
    /// so BorderLayer 8 gives 256, BoxLayer 9 gives 512 and Box2Layer 10 gives 1024.
    /// </summary>
    public const int BorderLayer = 8, BoxLayer = 9, Box2Layer = 10;

    /// <summary>Where the game's server stand-in serves the weekly challenge (stubs/weekly-challenge).</summary>
    public static string server = "http://127.0.0.1:8765";

    /// <summary>The loaded scene's buttons by name, with what a press calls.</summary>
    public static readonly Dictionary<string, (Button button, Action press)> buttons = new Dictionary<string, (Button, Action)>();
    /// <summary>
    /// One object per name for the scene being built. Every helper that asks for the same name gets
    /// the same object, and Begin empties the map. Objects made directly with new GameObject
    /// (pieces, array buttons, titles) never enter it, so Find cannot return them.
    /// </summary>
    static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
    /// <summary>
    /// The behaviours added through Add, which are the only ones Wire walks. Components added
    /// straight onto objects, such as ThemeChange in Themed or those in Piece and Box, are never
    /// wired.
    /// </summary>
    static readonly List<MonoBehaviour> made = new List<MonoBehaviour>();

    /// <summary>
    /// Binds each scene name to its builder. "Empty" gets only Begin, so that scene has no objects,
    /// buttons or behaviours from this class.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Splash", Splash);
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("LevelSelect", LevelSelect);
        Host.RegisterScene("Garage", Garage);
        Host.RegisterScene("Empty", Begin);
        Host.RegisterScene("MainGame", MainGame);
    }

    /// <summary>
    /// Every builder calls this first, so buttons, names and behaviours from the previous scene
    /// cannot leak into Find, Wire or the shell's click command.
    /// </summary>
    static void Begin()
    {
        buttons.Clear();
        named.Clear();
        made.Clear();
    }

    /// <summary>The loaded scene's object of this name as its builder made it, active or not.</summary>
    public static GameObject Find(string name) { return named.TryGetValue(name, out GameObject go) ? go : null; }

    /// <summary>The scene object of this name, made on first use.</summary>
    static GameObject Named(string name)
    {
        // A missing name makes a new object and stores it, so later calls for that name reuse it
        // instead of making a second one.
        if (!named.TryGetValue(name, out GameObject go)) named[name] = go = new GameObject(name);
        return go;
    }

    /// <summary>
    /// Adds the component to the object of this name. Only MonoBehaviours are recorded for Wire;
    /// Camera, AudioSource and other engine parts are added but never wired.
    /// </summary>
    static T Add<T>(string objectName) where T : Component
    {
        T c = Named(objectName).AddComponent<T>();
        if (c is MonoBehaviour mb) made.Add(mb);
        return c;
    }

    /// <summary>The object's component of this type, added if missing; a button comes with its image.</summary>
    static Component Part(GameObject go, Type type)
    {
        // GetComponentsInChildren also returns the children's components, so the filter keeps only
        // those on go itself. IsInstanceOfType lets a subclass satisfy a field of its base type.
        Component found = go.GetComponentsInChildren<Component>().FirstOrDefault(c => c.gameObject == go && type.IsInstanceOfType(c));
        if (found != null) return found;
        if (type == typeof(Button)) go.AddComponent<Image>();
        return go.AddComponent(type);
    }

    /// <summary>Fills each null public reference field of the scene's behaviours with the object named after the field.</summary>
    static void Wire(params string[] skip)
    {
        // Only fields that are still null and not named in skip are filled, so values a builder
        // set before calling Wire are kept. Wire must run after those assignments and before
        // Under, Off and Press, which reshape the same named objects. For example, MainMenu's
        // networkBox field becomes the object "networkBox", which is then parented and hidden.
        foreach (MonoBehaviour mb in made)
            foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(mb) != null || skip.Contains(f.Name)) continue;
                // GameObject fields get the object itself and component fields get Part's
                // component. Any other type, including arrays such as Button[], is left alone,
                // which is why the builders fill arrays by hand.
                if (f.FieldType == typeof(GameObject)) f.SetValue(mb, Named(f.Name));
                else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(mb, Part(Named(f.Name), f.FieldType));
            }
    }

    static void Under(string parent, params string[] children)
    {
        // Parenting matters for Off: hiding a parent makes its children inactive in the hierarchy.
        // The shell then refuses clicks on those children and Help shows them in parentheses.
        foreach (string child in children) Named(child).transform.SetParent(Named(parent).transform);
    }

    static void Off(params string[] names)
    {
        foreach (string name in names) Named(name).SetActive(false);
    }

    /// <summary>
    /// Part returns a Text here, found or newly added, so the cast holds and the label text lands
    /// on that component.
    /// </summary>
    static void Label(string name, string text) { ((Text)Part(Named(name), typeof(Text))).text = text; }

    /// <summary>A button of the scene: the object (a field's object, or one of the button's own name) and its press.</summary>
    static void Press(string name, Action press, string objectName = null)
    {
        // A later Press with the same name replaces the earlier entry. objectName lets the shell's
        // name differ from the object a script wires, e.g. "Bonus" presses the object "wCButton".
        buttons[name] = ((Button)Part(Named(objectName ?? name), typeof(Button)), press);
    }

    static T[] Assets<T>(params string[] names) where T : UnityEngine.Object, new()
    {
        // Each asset is a fresh, empty instance that carries only its name.
        return names.Select(n => new T { name = n }).ToArray();
    }

    static GameObject Piece(string name, string tag, int layer, float size, bool trigger)
    {
        // A piece sits at the origin until a caller moves it. It is not entered in the name map,
        // so neither Find nor Wire sees it.
        var go = new GameObject(name) { tag = tag, layer = layer };
        go.AddComponent<SpriteRenderer>();
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
        return go;
    }

    static GameObject Prefab(GameObject go)
    {
        // Hands the finished object to Host.MakePrefab and returns it, so a call can wrap the
        // expression that built it.
        Host.MakePrefab(go);
        return go;
    }

    /// <summary>A box prefab: a kinematic body a little under one cell; each box's rays look for the other box's layer.</summary>
    static GameObject Box(string name, string tag, bool oneMove, GameObject trail)
    {
        // For tag "Box" this gives layer 9 and a mask of 1 << 10 = 1024. Any other tag, e.g.
        // "Box2", gives layer 10 and a mask of 512. So each box's BoxLayer and InvLayer rays look
        // only for boxes of the other kind.
        int layer = tag == "Box" ? BoxLayer : Box2Layer, other = tag == "Box" ? 1 << Box2Layer : 1 << BoxLayer;
        // At 0.8 the collider is a little under a 1-unit cell, so neighbouring tiles' colliders do
        // not overlap it.
        GameObject go = Piece(name, tag, layer, 0.8f, false);
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        var pip = new GameObject("BoxPip");
        pip.AddComponent<SpriteRenderer>();
        pip.transform.SetParent(go.transform);
        // The one-move controller gets the same trail and masks but no raycastLength.
        if (oneMove)
        {
            var c = go.AddComponent<OneMoveBoxController>();
            c.trailBox = trail; c.BoarderLayer = 1 << BorderLayer; c.BoxLayer = other; c.InvLayer = other;
        }
        else
        {
            // A step is a third of a cell: a wall ray of 0.55 stops the box centred on the last free cell.
            var c = go.AddComponent<BoxController>();
            c.trailBox = trail; c.BoarderLayer = 1 << BorderLayer; c.BoxLayer = other; c.InvLayer = other; c.raycastLength = 0.55f;
        }
        return Prefab(go);
    }

    static void Splash()
    {
        Begin();
        // MainAudio is made with new GameObject rather than Named, so Wire never touches its
        // MainAudioManager or LevelContainer. Their fields are set here instead.
        var music = new GameObject("MainAudio");
        music.AddComponent<MainAudioManager>();
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "Music" };
        var container = music.AddComponent<LevelContainer>();
        // Levels.txt beside the executable is opened as an asset bundle. Its asset names are split
        // by the case-sensitive prefixes "Glide" and "Tiled" into the two tracks.
        AssetBundle levels = AssetBundle.LoadFromFile(Path.Combine(AppContext.BaseDirectory, "Levels.txt"));
        string[] names = levels.GetAllAssetNames();
        container.boards = Track(levels, names.Where(n => n.StartsWith("Glide")).ToArray());
        container.boards2 = Track(levels, names.Where(n => n.StartsWith("Tiled")).ToArray());
        Add<SplashScreenManager>("Splash");
        Add<SplashAudio>("Splash");
        Add<AudioSource>("Splash").clip = new AudioClip { name = "Jingle" };
        Wire();
    }

    static GameObject[] Track(AssetBundle levels, string[] boards)
    {
        // There are always 60 slots, cycling through the boards given: with 25 boards, slot 25
        // reuses board 0 and slot 59 reuses board 9. An empty list makes i % 0 throw
        // DivideByZeroException.
        return Enumerable.Range(0, 60).Select(i => (GameObject)levels.LoadAsset(boards[i % boards.Length])).ToArray();
    }

    static GameObject Trail()
    {
        // The trail sits on BorderLayer, the layer whose mask 1 << 8 = 256 the box controllers
        // receive as BoarderLayer.
        var trail = new GameObject("TrailBox") { layer = BorderLayer };
        trail.AddComponent<BoxCollider2D>();
        var trailChild = new GameObject("TrailBoxChild");
        trailChild.AddComponent<SpriteRenderer>();
        trailChild.transform.SetParent(trail.transform);
        return Prefab(trail);
    }

    static Color[] Colours(params string[] hex)
    {
        // Each six-digit hex string gives red, green and blue from its three pairs, each scaled to
        // 0–1; e.g. "F2EDE4" gives 242/255 ≈ 0.949, 237/255 ≈ 0.929 and 228/255 ≈ 0.894. Alpha is
        // left at 1.
        return hex.Select(h => new Color(Convert.ToInt32(h.Substring(0, 2), 16) / 255f, Convert.ToInt32(h.Substring(2, 2), 16) / 255f,
            Convert.ToInt32(h.Substring(4, 2), 16) / 255f)).ToArray();
    }

    /// <summary>The six themes' camera colours and tile colours.</summary>
    public static readonly Color[] cameraColours = Colours("F2EDE4", "1E2A38", "E8F4EA", "3B1F2B", "FFF4D6", "101010"),
        blockadeColours = Colours("5A6472", "E0A458", "3E7C59", "D96C75", "C08A2E", "7FD1FF");

    /// <summary>Colours one object from the stored theme.</summary>
    static void Themed(GameObject go)
    {
        // Both arrays are shared by reference with every themed object, so changing an element
        // changes it for all of them. Theme i uses element i of each array.
        var theme = go.AddComponent<ThemeChange>();
        theme.cameraColours = cameraColours;
        theme.blockadeColours = blockadeColours;
    }

    static void MainMenu()
    {
        Begin();
        var menu = Add<MainMenuManager>("Menu");
        var loader = Add<AssetLoader>("AssetLoader");
        // Both URLs are built from server when the scene is built, so changing server before
        // MainMenu loads redirects them.
        loader.versionURL = server + "/version.txt";
        loader.puzzleURL = server + "/WeeklyChallenge";
        var sound = Add<AudioManager>("Sound");
        var music = Add<AudioMusicManager>("Music");
        var social = Add<SocialManager>("Social");
        var mail = Add<SendMail>("Mail");
        var share = Add<ShareGame>("ShareGame");
        share.subject = "A sliding puzzle for you";
        share.body = "Slide the box, cover every tile.";
        Add<OneSignalManager>("Push");
        Add<SpinnerController>("SpinnerController");
        Piece("Spinner", "Spinner", 0, 1, false).transform.position = new Vector3(-2, 3, 0);
        Add<Rotate>("Decoration").rotateSpeed = 0.5f;
        // Four ground tiles at x = -2..1, y = -2. The menu box starts on the first and DOMove
        // carries it to x = 1 over 3 seconds; the shell's grid prints it as @.
        for (int x = -2; x <= 1; x++)
            Piece("GroundTile", "Ground", 0, 1, true).transform.position = new Vector3(x, -2, 0);
        GameObject box = Piece("MenuBox", "Box", BoxLayer, 0.8f, false);
        box.AddComponent<Rigidbody2D>().isKinematic = true;
        box.transform.position = new Vector3(-2, -2, 0);
        // The trail prefab is made anew each time the menu is built.
        box.AddComponent<MMAnimation>().trailBox = Trail();
        box.transform.DOMove(new Vector3(1, -2, 0), 3);
        GameObject camera = Named("Main Camera");
        // The tag is set before the Camera component is added, while this object is still only a
        // name in the map.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>("Main Camera");
        Add<ScalableCameraMM>("Main Camera");
        Themed(camera);
        // Wire runs after the loader, share and spinner fields were set by hand, so those values
        // survive.
        Wire();
        // An empty label stays off the shell's screen, which lists only non-empty texts.
        Label("networkText", "");
        Under("networkBox", "networkText", "NetworkOK");
        Off("networkBox");

        Press("Play", () => menu.OnButtonPress("MainGame"));
        Press("Levels", () => menu.OnButtonPress("LevelSelect"));
        Press("Garage", () => menu.OnButtonPress("Garage"));
        Press("Bonus", loader.DownloadAssetPress, "wCButton");
        // networkBox is read when the button is pressed, after Wire has filled it.
        Press("NetworkOK", () => menu.networkBox.SetActive(false));
        Press("Sound", sound.Mute, "soundMuteButton");
        Press("Music", music.MuteMusic, "musicMuteButton");
        Press("Twitter", social.OnTwitterPress);
        Press("Facebook", social.OnFacebookPress);
        Press("Rate", social.OnRatePress);
        Press("MusicLink", social.OnMusicLinkPress);
        Press("Email", mail.EmailUs);
        Press("Share", share.ShareText);
    }

    /// <summary>A button made for an array, named as the script expects, with its child objects.</summary>
    static Button Child(string name, Transform parent, params string[] children)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        foreach (string child in children) new GameObject(child).transform.SetParent(go.transform);
        return (Button)Part(go, typeof(Button));
    }

    static GameObject[] Titles(params string[] texts)
    {
        return texts.Select(t => { var go = new GameObject("title"); go.AddComponent<Text>().text = t; return go; }).ToArray();
    }

    static void LevelSelect()
    {
        Begin();
        var select = Add<LevelSelectScript>("LevelSelect");
        Add<AudioSource>("LevelSelect");
        Add<LSSwipeController>("LevelSelect");
        select.sounds = Assets<AudioClip>("SwapSound", "PlaySound");
        select.sectionTitles = Titles("Glide", "Tiled");
        select.extras = Titles("Pick a level");
        // Wire skips arrays, so both 60-button arrays are filled here before Wire runs.
        select.levelButtons = new Button[60];
        select.level2Buttons = new Button[60];
        // Glide buttons G1–G60 hold levels 1–60 under world1. Tiled buttons T1–T60 hold levels
        // 201–260 under world2.
        for (int i = 0; i < 60; i++) select.levelButtons[i] = LevelButton(select, "G" + (i + 1), "world1", i + 1);
        for (int i = 0; i < 60; i++) select.level2Buttons[i] = LevelButton(select, "T" + (i + 1), "world2", 201 + i);
        // The newline shows as " / " on the shell's screen.
        Label("titleText", "Gametype:\nGlide");
        Wire();
        Off("noTouchCanvas");
        Press("GameType", () => select.ChangeGameType(1));
        Press("Back", select.OnBackPress);
    }

    static Button LevelButton(LevelSelectScript select, string name, string world, int level)
    {
        // The button object is made by Child, not Named, so it is registered in buttons directly
        // rather than through Press.
        Button button = Child(name, Named(world).transform, "Text", "LockedImage");
        // Level % 200 numbers both worlds from 1: level 201 shows "1" and level 60 shows "60".
        button.transform.FindChild("Text").gameObject.AddComponent<Text>().text = (level % 200).ToString();
        button.transform.FindChild("LockedImage").gameObject.SetActive(false);
        // level is this call's own parameter, so each closure keeps its own number.
        buttons[name] = (button, () => select.LevelSelect(level));
        return button;
    }

    static void Garage()
    {
        Begin();
        var garage = Add<GarageManager>("Garage");
        var themes = Add<ThemeParent>("Garage");
        Add<AudioSource>("Garage");
        garage.sounds = Assets<AudioClip>("SwapSound", "SelectSound");
        garage.sectionTitles = Titles("Themes", "Skins");
        var membership = Add<MembershipManager>("Membership");
        Add<IAPManager>("IAP");
        GameObject camera = Named("Main Camera");
        camera.tag = "MainCamera";
        Add<Camera>("Main Camera");
        // The camera plus one sample per tag, each with the part that tag's objects carry: a
        // SpriteRenderer for Blockade, a Text for UIText, and an Image for UIButton and UIImage.
        var themed = new List<GameObject> { camera };
        foreach (string tag in new[] { "Blockade", "UIButton", "UIImage", "UIText" })
        {
            var go = new GameObject("Sample" + tag) { tag = tag };
            if (tag == "Blockade") go.AddComponent<SpriteRenderer>();
            else if (tag == "UIText") go.AddComponent<Text>();
            else go.AddComponent<Image>();
            themed.Add(go);
        }
        themes.objectsToChangeTheme = themed.ToArray();
        themes.cameraColours = cameraColours;
        themes.blockadeColours = blockadeColours;

        // Theme buttons are named "0"–"5" and box buttons "1"–"6". Each has LockedButton and
        // BoarderImage children that FindChild looks up below.
        garage.themeButtons = Enumerable.Range(0, 6).Select(i => Child(i.ToString(), Named("themePanel").transform, "LockedButton", "BoarderImage")).ToArray();
        garage.boxButtons = Enumerable.Range(1, 6).Select(i => Child(i.ToString(), Named("boxPanel").transform, "LockedButton", "BoarderImage")).ToArray();
        Label("titleText", "Themes");
        Wire();
        Under("shopCanvas", "shopBox");
        Under("shopBox", "Buy", "ShopClose", "thankYouBox");
        // The label adds a Text to shopBox itself, so the shop's text sits on the box object.
        Label("shopBox", "VIP membership: every theme and box, no ads, unlimited skips.");
        // Hiding shopCanvas also hides shopBox and its buttons, so Buy and ShopClose show as
        // unpressable until the shop opens.
        Off("shopCanvas", "noTouchCanvas", "thankYouBox");

        GameObject shopBox = Named("shopBox");
        for (int i = 0; i < 6; i++)
        {
            // The for variable i is one variable shared by every iteration, so capturing it would
            // give every closure its final value of 6. The copies keep each pair: i = 2 registers
            // Theme2 → OnChangeThemePress(2) and Box3 → OnChangeBoxPress(3).
            int theme = i, box = i + 1;
            buttons["Theme" + theme] = (garage.themeButtons[i], () => garage.OnChangeThemePress(theme));
            buttons["Box" + box] = (garage.boxButtons[i], () => garage.OnChangeBoxPress(box));
            // The LockedButton child is turned into a Button by Part, which also gives it an
            // Image.
            buttons["ThemeLock" + theme] = ((Button)Part(garage.themeButtons[i].transform.FindChild("LockedButton").gameObject, typeof(Button)), garage.OnLockedButtonPress);
            buttons["BoxLock" + box] = ((Button)Part(garage.boxButtons[i].transform.FindChild("LockedButton").gameObject, typeof(Button)), garage.OnLockedButtonPress);
        }
        Press("Swap", garage.OnSwapGaragePanelPress);
        Press("Back", () => garage.OnButtonPress("MainMenu"));
        Press("Play", () => garage.OnButtonPress("MainGame"));
        Press("Shop", () => membership.OnShopPress(shopBox), "shopButton");
        Press("Buy", membership.OnMembershipPress);
        Press("ShopClose", () => membership.OnExitPress(shopBox));
    }

    static void MainGame()
    {
        Begin();
        // One trail prefab is shared by all six box prefabs.
        GameObject trail = Trail();

        var swipe = Add<SwipeScript>("Swipe");
        // deadZoneSize is not public, so it is set through reflection with NonPublic | Instance.
        typeof(SwipeScript).GetField("deadZoneSize", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(swipe, 50f);
        Add<SwipeScriptTemp>("Swipe");
        var spawn = Add<BoardSpawn>("Board");
        spawn.groundTile = Prefab(Piece("GroundTile", "Ground", 0, 1, true));
        // The border and blockade tiles get all their parts before they are handed to Prefab.
        spawn.boarderTile = Piece("BoarderTile", "Untagged", BorderLayer, 1, false);
        spawn.boarderTile.AddComponent<Boarder>();
        Prefab(spawn.boarderTile);
        spawn.blockadeTile = Piece("BlockadeTile", "Blockade", BorderLayer, 1, false);
        Themed(spawn.blockadeTile);
        Prefab(spawn.blockadeTile);
        // Only the main box and the one-move box carry tag "Box" and layer 9. The other four are
        // tagged "Box2" on layer 10, and the shell prints them as &.
        spawn.mainBox = Box("Box", "Box", false, trail);
        spawn.mainBox2 = Box("Box2", "Box2", false, trail);
        spawn.invertedBox = Box("InvertedBox", "Box2", false, trail);
        spawn.noTrailBox = Box("NoTrailBox", "Box2", false, trail);
        spawn.noTrailBoxInverted = Box("NoTrailBoxInverted", "Box2", false, trail);
        spawn.oneMoveBox = Box("OneMoveBox", "Box", true, trail);
        // The public fields warp1–warp6 are found by name. Each warp is a half-cell trigger tagged
        // Warp1–Warp6, which the shell prints as its digit.
        for (int i = 1; i <= 6; i++)
            typeof(BoardSpawn).GetField("warp" + i).SetValue(spawn, Prefab(Piece("Warp" + i, "Warp" + i, 0, 0.5f, true)));

        var ui = Add<UIManager>("UI");
        Add<AudioSource>("UI");
        ui.sounds = Assets<AudioClip>("ButtonSound", "MoveSound", "FinishSound", "WarpSound");
        ui.faces = Assets<Sprite>("Face1", "Face2", "Face3");
        ui.pauseMenu = Named("PauseMenu");
        var game = Add<GameManager>("Game");
        game.boxSkins = Assets<Sprite>("Skin1", "Skin2", "Skin3", "Skin4", "Skin5", "Skin6");
        // This mask is the same 256 the box controllers receive.
        game.BoarderLayer = 1 << BorderLayer;
        // The object "mainLSButton" is both this field's button and the one the "Skip" press below
        // uses.
        game.levelSelectButton = (Button)Part(Named("mainLSButton"), typeof(Button));
        var skips = Add<LevelSkips>("LevelSkips");
        var tutorial = Add<TutorialManager>("Tutorial");
        Add<AdManager>("Ads");
        var membership = Add<MembershipManager>("Membership");
        Add<IAPManager>("IAP");
        var share = Add<ShareGameWScreenshot>("Share");
        share.subject = "Can you cover every tile?";
        share.body = "I just cleared a level of this sliding puzzle.";
        var sound = Add<AudioManager>("Sound");
        var music = Add<AudioMusicManager>("Music");
        GameObject camera = Named("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>("Main Camera");
        var fit = Add<ScalableCamera>("Main Camera");
        fit.target_Wc_Width = 700;
        fit.target_Wc_Height = 960;
        Themed(camera);
        // The four skipped fields stay null, so no objects are made under those names.
        Wire("currentBoard", "selectedBox", "selectedBox2", "currentTutPanel");

        Under("finishCanvas", "finishBox");
        // All finish buttons hang under finishBox, so hiding finishCanvas makes every one of them
        // unpressable.
        Under("finishBox", "finishText", "finishPlayButton", "endGameButton", "shareButton", "Replay", "MainMenu", "LevelSelect", "Garage");
        Under("pauseCanvas", "PauseMenu", "SkipsMenu");
        Under("PauseMenu", "pauseText", "Resume", "PauseRestart", "Home");
        Under("SkipsMenu", "skipsText", "skipsImage", "levelSkipsButton", "outOfLevelSkipsButton", "SkipsClose");
        Under("shopCanvas", "shopBox");
        Under("shopBox", "Buy", "Restore", "ShopClose", "thankYouBox");
        // tutorialPanel4 gets no label, so the screen never lists text for it.
        Under("tutorialCanvas", "tutorialPanel", "tutorialPanel2", "tutorialPanel3", "tutorialPanel4", "tutorialPanel5", "tutorialPanelWC", "TutorialClose");
        Label("pauseText", "Paused");
        Label("shopBox", "VIP membership: no ads, unlimited skips, every theme and box.");
        Label("tutorialPanel", "Swipe to slide the box. Cover every tile!");
        Label("tutorialPanel2", "Blockades take their tile off the board.");
        Label("tutorialPanel3", "Warps send the box to their partner, once.");
        Label("tutorialPanel5", "Tiled: the box moves one tile a swipe.");
        Label("tutorialPanelWC", "A new bonus puzzle every week.");
        // These objects are hidden only after Wire, Under and Label have created them.
        Off("finishCanvas", "pauseCanvas", "shopCanvas", "tutorialCanvas", "tutorialPanel", "tutorialPanel2", "tutorialPanel3",
            "tutorialPanel4", "tutorialPanel5", "tutorialPanelWC", "noTouchCanvas", "PauseMenu", "SkipsMenu", "endGameButton", "skipsImage", "thankYouBox", "eyeClosed");

        GameObject pauseMenu = Named("PauseMenu"), skipsMenu = Named("SkipsMenu"), shopBox = Named("shopBox");
        Press("Pause", () => ui.OnPausePress(pauseMenu), "pauseButton");
        // Resume toggles the pause menu through OnPausePress and then calls OnResumePress.
        Press("Resume", () => { ui.OnPausePress(pauseMenu); ui.OnResumePress(); });
        Press("PauseRestart", () => { ui.ButtonSoundPress(); ui.OnRestartPress(); });
        Press("Home", () => { ui.ButtonSoundPress(); ui.OnBackPress(); });
        Press("Restart", () => { ui.ButtonSoundPress(); ui.OnRestartPress(); }, "restartButton");
        Press("Skip", () => ui.OnPausePress(skipsMenu), "mainLSButton");
        Press("UseSkip", () => skips.UseLevelSkip(skipsMenu), "levelSkipsButton");
        Press("SkipAd", () => { ui.ButtonSoundPress(); AdManager.Instance.ShowRewardAd(); }, "outOfLevelSkipsButton");
        Press("SkipsClose", () => ui.OnPausePress(skipsMenu));
        Press("VIP", () => { ui.ButtonSoundPress(); membership.OnShopPressMG(shopBox); }, "vipButton");
        Press("Buy", () => { ui.ButtonSoundPress(); membership.OnMembershipPress(); });
        Press("Restore", () => { ui.ButtonSoundPress(); IAPManager.Instance.RestorePurchases(); });
        Press("ShopClose", () => { ui.ButtonSoundPress(); membership.OnExitPressMG(shopBox); });
        Press("Next", ui.OnNextLevelPress, "finishPlayButton");
        Press("Replay", () => { ui.SameCurrentLevel(); ui.OnRestartPress(); });
        Press("EndGame", () => ui.OnSceneSelectPress("MainMenu"), "endGameButton");
        // Since C# 5 a foreach variable is fresh on each pass, so each closure keeps its own scene
        // name.
        foreach (string scene in new[] { "MainMenu", "LevelSelect", "Garage" })
            Press(scene, () => ui.OnSceneSelectPress(scene));
        Press("Share", () => { ui.ButtonSoundPress(); share.OnSharePress(); }, "shareButton");
        Press("Sound", () => { ui.ButtonSoundPress(); sound.Mute(); }, "soundMuteButton");
        Press("Music", () => { ui.ButtonSoundPress(); music.MuteMusic(); }, "musicMuteButton");
        Press("TutorialClose", tutorial.TutorialCloseButton);
    }
}
