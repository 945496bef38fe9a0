/*
 * Builds one of three scenes in code and starts it. Load resets the engine and process-wide
 * settings, creates a root object that stays inactive while a Build method creates every object
 * under it and wires the components' fields, then activates the root and runs one frame. The
 * public static fields point at the scene's main controllers after Load, and Load clears the ones
 * the chosen scene does not set. Small helpers create plain objects, UI rects, buttons laid out in
 * 640x1136 pixels and ball looks, and the Build methods only combine them. Quit tears the scene
 * down within one frame.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
using Type = System.Type;

// Builds a scene as Unity loads it: the objects with their components and fields, woken in creation order when the root activates.
public static class GameScene
{
    /// <summary>
    /// Parent of every object created without an explicit parent, so activating or destroying it
    /// wakes or removes the whole scene at once.
    /// </summary>
    public static Transform Root;
    /// <summary>
    /// Created for every scene and tagged so that Camera.main finds it; Host converts world
    /// positions to screen pixels through Camera.main.
    /// </summary>
    public static Camera MainCamera;
    /// <summary>
    /// Game, Menu, Ball and Level are set only by BuildGame; after the other scenes they stay null,
    /// because Load clears them before building.
    /// </summary>
    public static GameController Game;
    public static MenuController Menu;
    public static BallController Ball;
    public static LevelController Level;
    /// <summary>
    /// Prototype and Line are set only by BuildPrototype.
    /// </summary>
    public static ControllerPrototype Prototype;
    public static LineRenderer Line;

    /// <summary>
    /// Clip names handed to AudioController in this order, so a clip's index in its list matches
    /// its index here.
    /// </summary>
    static readonly string[] Sounds = { "ball_rolling", "collectable_pick", "collectable_plate", "gacha_ball_drop", "gacha_ball_final",
        "gacha_balls_shake", "gacha_coin_take", "jumping_button", "last_chance_effect", "level_up", "lose", "new_table",
        "score_change", "store_choose", "store_deny" };

    /// <summary>
    /// Defaults match the 640x1136 layout that Btn scales from, so the default screen maps layout
    /// pixels one to one. With online false the game sees no network, and a seed is applied only
    /// when one is given.
    /// </summary>
    public static void Load(string scene = "game", int width = 640, int height = 1136, bool online = false, string dataDir = null, int? seed = null)
    {
        Engine.Reset();
        Screen.width = width;
        Screen.height = height;
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        // A given directory is created if missing and then reused, so anything saved there carries
        // over from one Load to the next. Without one, every Load gets a fresh, empty temporary
        // directory.
        if (dataDir != null) Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir ?? Directory.CreateTempSubdirectory("bowling-").FullName;
        // Without a seed the random state is left as it is, so random draws differ from run to
        // run.
        if (seed.HasValue) Random.InitState(seed.Value);
        // Points the time-server host and port in Utils at a server started by TimeServer for this
        // Load.
        Utils.ntpServer = TimeServer.Start();
        Utils.ntpPort = TimeServer.Port;
        // A fresh save state and the ads flag reset to not removed, so nothing from an earlier
        // Load is visible to the new scene's behaviours.
        SaveLoad.savedGame = new GameState();
        HeyzapController.isNoAds = false;
        Game = null; Menu = null; Ball = null; Level = null; Prototype = null; Line = null;
        Root = new GameObject(scene).transform;
        // The root stays inactive while the scene is built, so no behaviour's Awake or OnEnable
        // runs until every field below has been assigned; Unity wakes only objects that are active
        // in the hierarchy.
        Root.gameObject.SetActive(false);
        // Made before the switch, so the prototype and haptics scenes get the same main camera as
        // the game.
        MainCamera = Cam("Main Camera", true);
        switch (scene)
        {
            case "game": BuildGame(); break;
            case "prototype": BuildPrototype(); break;
            case "haptics": BuildHaptics(); break;
            // An unknown name throws after the root and camera exist, so those two stay in place,
            // inactive.
            default: throw new System.ArgumentException("unknown scene " + scene);
        }
        // Activation wakes everything in creation order, and the single frame afterwards means
        // callers receive a scene that has already run once.
        Root.gameObject.SetActive(true);
        Engine.Frame();
    }

    // What Unity does when the app quits: the scene is destroyed, its behaviours get OnDisable (the game saves there).
    public static void Quit()
    {
        // Nothing to tear down if Load has never run.
        if (Root == null) return;
        Object.Destroy(Root.gameObject);
        // Unity defers Destroy to the end of a frame, so OnDisable runs during this frame rather
        // than inside the Destroy call.
        Engine.Frame();
    }

    /// <summary>
    /// Creates an object under parent, or under Root when none is given, then adds the components
    /// in the order listed; that order is also the order in which they wake.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, params Type[] comps)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent ?? Root);
        foreach (Type t in comps) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Extension used for chaining after Obj; it sets the world position, so the parent's own
    /// position does not offset it.
    /// </summary>
    static GameObject At(this GameObject go, float x, float y, float z = 0)
    {
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Both forms switch their argument off and return it, so a creation can be disabled inline;
    /// the component form disables the component's whole object.
    /// </summary>
    static GameObject Off(GameObject go) { go.SetActive(false); return go; }
    static T Off<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }

    /// <summary>
    /// Creates a new object holding one component of type T and returns that component, so its
    /// fields can be set straight away.
    /// </summary>
    static T C<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// The RectTransform is added before any other component, so Btn, the RectTransform casts below
    /// and Host's button listing can all treat the object's transform as a RectTransform.
    /// </summary>
    static GameObject UI(string name, Transform parent, params Type[] comps)
    {
        var go = Obj(name, parent);
        go.AddComponent<RectTransform>();
        foreach (Type t in comps) go.AddComponent(t);
        return go;
    }

    static T U<T>(string name, Transform parent) where T : Component => UI(name, parent).AddComponent<T>();
    /// <summary>
    /// Text defaults to empty, and Host.Look skips empty texts, so such a label appears there only
    /// once something writes to it.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "") { var t = U<Text>(name, parent); t.text = text; return t; }
    static Image Img(string name, Transform parent) => U<Image>(name, parent);
    static Animator Anim(string name, Transform parent) => C<Animator>(name, parent);
    static SpriteRenderer Spr(string name, Transform parent, Color c) { var s = C<SpriteRenderer>(name, parent); s.color = c; return s; }
    /// <summary>
    /// A sprite that carries only a name, which is enough to tell the on and off icons apart.
    /// </summary>
    static Sprite Icon(string name) => new Sprite { name = name };

    /// <summary>
    /// The material gets a 64x64 texture named after the look, so the texture name identifies which
    /// ball or table texture is shown.
    /// </summary>
    static Renderer Rend(string name, Transform parent, string texture)
    {
        var r = C<Renderer>(name, parent);
        r.material.mainTexture = new Texture2D(64, 64) { name = texture };
        return r;
    }

    /// <summary>
    /// An orthographic size of 5 shows ten world units of height centred on the origin. Btn uses
    /// the same mapping to place buttons in the world.
    /// </summary>
    static Camera Cam(string name, bool main)
    {
        var c = C<Camera>(name);
        c.orthographic = true;
        c.orthographicSize = 5;
        c.transform.position = new Vector3(0, 0, -10);
        // Only the main camera is tagged, so Camera.main returns it; every other camera starts
        // disabled.
        if (main) c.gameObject.tag = "MainCamera"; else c.enabled = false;
        return c;
    }

    // A UI button; the rect is in pixels of a 640x1136 screen (y up) and scales with the screen.
    static Button Btn(string name, Transform parent, Rect r, UnityAction onClick, params Type[] comps)
    {
        var go = UI(name, parent, comps);
        // Scale factors from layout pixels to the real screen. At 640x1136 both are 1; at
        // 1280x2272 both are 2, and R(20, 20, 130, 100) becomes a 260x200 rect at 40,40.
        float sx = Screen.width / 640f, sy = Screen.height / 1136f;
        ((RectTransform)go.transform).screenRect = new Rect(r.x * sx, r.y * sy, r.width * sx, r.height * sy);
        // The rect's centre is taken as a fraction of the layout from -0.5 to 0.5, then scaled to
        // the camera's ten-unit height and its width of ten times the aspect ratio. For R(20, 20,
        // 130, 100) at 640x1136: cx = 85/640 - 0.5 ≈ -0.367 and cy = 70/1136 - 0.5 ≈ -0.438, which
        // gives about (-2.07, -4.38).
        float cx = (r.x + r.width / 2) / 640f - 0.5f, cy = (r.y + r.height / 2) / 1136f - 0.5f;
        go.transform.position = new Vector3(cx * 10f * Screen.width / Screen.height, cy * 10f, 0);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        // A null onClick leaves the button without a listener, as the gift timer and the inactive
        // rewarded button below are built.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static Rect R(float x, float y, float w, float h) => new Rect(x, y, w, h);
    /// <summary>
    /// Four columns of 160 by 70 layout pixels, filling rows downward from y 880. Item 5 sits at
    /// (160, 810) and item 43 at (480, 180).
    /// </summary>
    static Rect Cell(int i) => new Rect(i % 4 * 160, 880 - i / 4 * 70, 160, 70);

    // A ball look: name/base/ball_plane_holder/ball_plane and name/base/outline, shade, highlight.
    static Transform BallLook(Transform parent, string name, string texture, Color outline, Color shade, Color highlight)
    {
        // Only ball_plane gets a texture; the three sprites take the given colours.
        Transform look = Obj(name, parent).transform, bs = Obj("base", look).transform;
        Rend("ball_plane", Obj("ball_plane_holder", bs).transform, texture);
        Spr("outline", bs, outline);
        Spr("shade", bs, shade);
        Spr("highlight", bs, highlight);
        return look;
    }

    /// <summary>
    /// Builds the game scene: services and controllers first, then the table, effects, ball,
    /// prefabs and pools, sharing, promotion and the UI panels, and finally the game controller's
    /// references. Every field is set while the root is inactive, so the order of assignments here
    /// does not change what the behaviours see when they wake. The creation order of the objects is
    /// what sets the order in which they wake.
    /// </summary>
    static void BuildGame()
    {
        // Cam creates this camera disabled; it is handed to the share component for screenshots.
        Camera shotCam = Cam("ScreenshotCamera", false);
        // The camera's Animator and ripple effect are driven through GameplayJuice, which receives
        // both below.
        Animator camAnim = MainCamera.gameObject.AddComponent<Animator>();
        RippleEffect ripple = MainCamera.gameObject.AddComponent<RippleEffect>();
        GameObject eventSystem = Obj("EventSystem", null, typeof(EventSystem));
        // Game, Level and Menu are published through the statics as well as the locals used for
        // wiring.
        GameController game = Game = C<GameController>("GameController");
        LevelController level = Level = C<LevelController>("LevelController");
        MenuController menu = Menu = C<MenuController>("MenuController");
        AudioController audio = C<AudioController>("AudioController");
        // The audio source and clip list are created here, and each clip is made from one name in
        // Sounds.
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.clips = new List<AudioClip>();
        foreach (string s in Sounds) audio.clips.Add(new AudioClip(s));
        audio.soundButtonOn = Icon("sound_on");
        audio.soundButtonOff = Icon("sound_off");
        C<LocalizationManager>("LocalizationManager");
        Leaderboard leaderboard = C<Leaderboard>("Leaderboard");
        Billing billing = C<Billing>("Billing");
        HeyzapController heyzap = C<HeyzapController>("HeyzapController");
        heyzap.heyzapID_Android = "local-android-id";
        heyzap.heyzapID_iOS = "local-ios-id";
        heyzap.eventSystem = eventSystem;
        C<TenjinInit>("TenjinInit").tenjinApiKey = "local-test-key";
        OpenURL openUrl = C<OpenURL>("OpenURL");
        C<EMRaitingRequest>("EMRaitingRequest");
        // DailyRewardsController reaches the menu through this field.
        DailyRewardsController daily = C<DailyRewardsController>("DailyRewardsController");
        daily.menu = menu;
        BigButtonManager bbm = C<BigButtonManager>("BigButtonManager");
        Gift gift = C<Gift>("Gift");
        VibroController vibro = C<VibroController>("VibroController");
        vibro.vibroButtonOn = Icon("vibro_on");
        vibro.vibroButtonOff = Icon("vibro_off");
        ExperienceController exp = C<ExperienceController>("ExperienceController");
        TutorialController tutorial = C<TutorialController>("TutorialController");
        tutorial.tutorialAnimator = Anim("TutorialHand", tutorial.transform);
        tutorial.tutorialGhostBallAnimator = Anim("TutorialGhostBall", tutorial.transform);
        // Three shake components share one object, but only the Perlin one is given the camera and
        // passed on to GameplayJuice.
        GameObject shakes = Obj("CameraShakes", null, typeof(PeriodicShake), typeof(RandomShake));
        PerlinShake perlin = shakes.AddComponent<PerlinShake>();
        perlin.target = MainCamera.transform;
        TestSuite suite = C<TestSuite>("TestSuite");
        // Runs at normal speed; its device-generation label is created switched off.
        suite.timeScale = 1;
        suite.deviceGeneration = Off(Label("DeviceGeneration", suite.transform));
        // A point near the top right of the ten-unit view. It is the end point for gift stars and
        // the start point for gacha stars.
        Transform endPos = Obj("UICollectableEndPosition").At(2, 4.6f).transform;

        // The table, its corners and the pin area.
        TableView tableView = C<TableView>("Table");
        Transform table = tableView.transform;
        tableView.bbm = bbm;
        tableView.gradientTableGame = Img("Gradient", table);
        tableView.highlightTableGame = Img("Highlight", table);
        tableView.borderTableGame = Img("Border", table);
        tableView.shadingTableGame = Img("Shading", table);
        tableView.patternsTableGame = new List<GameObject>();
        for (int i = 0; i < 3; i++) tableView.patternsTableGame.Add(Obj("Pattern" + i, table));
        level.game = game;
        // The corners span 5.2 by 9.2 world units, inside the camera's ten-unit height. The pin
        // area is the 4 by 3 box from (-2, 0.7) to (2, 3.7) in the upper part, and the begin
        // anchor at (0, -3) is where the ball is also placed.
        level.leftBottomCorner = Obj("LeftBottomCorner", table).At(-2.6f, -4.6f).transform;
        level.rightTopCorner = Obj("RightTopCorner", table).At(2.6f, 4.6f).transform;
        level.leftBottomForPin = Obj("LeftBottomForPin", table).At(-2, 0.7f).transform;
        level.rightTopForPin = Obj("RightTopForPin", table).At(2, 3.7f).transform;
        level.beginPositionAnchor = Obj("BeginPositionAnchor", table).At(0, -3).transform;
        level.collectableForLevelPosition = Obj("CollectableForLevelPosition", table).At(0, 1).transform;

        // Hit effects.
        GameplayJuice juice = C<GameplayJuice>("GameplayJuice");
        Transform fx = juice.transform;
        juice.game = game;
        juice.cameraShaker = perlin;
        juice.rippleEffect = ripple;
        juice.cameraAnimator = camAnim;
        juice.vibro = vibro;
        // Particle holders are stored switched off.
        juice.ballHitsPinParticles = Off(Obj("BallHitsPinParticles", fx));
        juice.pinHitsPinParticles = Off(Obj("PinHitsPinParticles", fx));
        juice.lastPinParticles = Off(Obj("LastPinParticles", fx));
        juice.ballHitsPinAnimator = Anim("BallHitsPin", Obj("BallHitsPinHolder", fx).transform);
        juice.flickerAnimator = Anim("Flicker", fx);
        juice.tableMarksAnimator = Anim("TableMarks", fx);
        juice.pinHitsPinRing = Anim("PinHitsPinRing", fx);
        Animator scoreOnTable = juice.scoreOnTableAnimator = Anim("ScoreOnTable", table);
        scoreOnTable.gameObject.AddComponent<ScorePanel>().fireworksParticles = Off(Obj("Fireworks", scoreOnTable.transform));
        // An animation event 0.3 s into BigBounce calls PlayFireworksParticles on this object's
        // behaviours, which include the ScorePanel holding the fireworks.
        scoreOnTable.AddEvents("BigBounce", (0.3f, "PlayFireworksParticles"));
        juice.plusOneCollectableAnimator = Anim("PlusOneCollectable", fx);
        // The +1 object is the animator's own object, so its text is a child of the animated
        // object.
        juice.plusOneCollectable = juice.plusOneCollectableAnimator.gameObject;
        juice.plusOneCollectableText = Label("PlusOneText", juice.plusOneCollectable.transform);
        juice.plusOneCollectableParticles = Off(Obj("PlusOneParticles", fx));

        // The ball.
        GameObject ballGo = Obj("Ball", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ConstantForce2D),
            typeof(BallController), typeof(BallView), typeof(BowlingBallMoveController)).At(0, -3);
        // The ball's physics components come first, then its three behaviours in the order listed.
        // Its collider radius of 0.3 is larger than a pin's 0.2 and a collectable's 0.25.
        ballGo.GetComponent<CircleCollider2D>().radius = 0.3f;
        // The same ball is reachable as GameScene.Ball and as the game controller's ball.
        Ball = game.ball = ballGo.GetComponent<BallController>();
        Transform ballBase = Obj("base", ballGo.transform).transform;
        Spr("outline", ballBase, Color.black);
        Spr("shade", ballBase, Color.gray);
        Spr("highlight", ballBase, Color.white);
        BallView view = ballGo.GetComponent<BallView>();
        view.ballPlaneHolder = Obj("ball_plane_holder", ballBase).transform;
        // Both planes start with the first ball texture.
        view.ballPlane0 = Rend("ball_plane0", view.ballPlaneHolder, "ball_0").gameObject;
        view.ballPlane1 = Rend("ball_plane1", view.ballPlaneHolder, "ball_0").gameObject;
        // Filled by the 44 store items built later, in index order.
        view.ballStyles = new List<StoreItem>();
        BowlingBallMoveController move = ballGo.GetComponent<BowlingBallMoveController>();
        move.ball = ballGo;
        // The start position is the level's begin anchor, the same (0, -3) at which the ball is
        // placed.
        move.ballBeginPosition = level.beginPositionAnchor;
        move.ballHighlight = Anim("ball_highlight", ballGo.transform);
        // The swipe trail sits on its own object under the root, with its own Rigidbody2D, rather
        // than under the ball.
        move.swipeTrail = Obj("SwipeTrail", null, typeof(Rigidbody2D)).AddComponent<SwipeTrail>();

        // Prefabs (never active themselves) and their pools.
        Transform prefabs = Off(Obj("Prefabs")).transform;
        // Everything under the switched-off Prefabs object is inactive in the hierarchy even
        // though each object is active itself, so none of these behaviours wake here.
        move.swipeTrail.SwipeTrailPrefab = Obj("SwipeTrailPrefab", prefabs);
        GameObject pin = Obj("Pin", prefabs, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(PinController));
        pin.GetComponent<CircleCollider2D>().radius = 0.2f;
        GameObject coll = Obj("Collectable", prefabs, typeof(CircleCollider2D));
        // The collider is a trigger, so the ball passes through a collectable and contact is
        // reported only as a trigger event.
        coll.GetComponent<CircleCollider2D>().isTrigger = true;
        coll.GetComponent<CircleCollider2D>().radius = 0.25f;
        CollectableController cc = coll.AddComponent<CollectableController>();
        cc.visual = Obj("visual", coll.transform);
        cc.shadow = Obj("shadow", coll.transform).transform;
        cc.plusOneAnimator = Anim("plus_one", coll.transform);
        cc.plusOneTransform = cc.plusOneAnimator.transform;
        cc.plusOneText = Label("plus_one_text", cc.plusOneTransform);
        cc.plusOneParticles = Off(Obj("plus_one_particles", coll.transform));
        // The star prefab is only an object with a visual child. Its pool is shared by the gacha
        // and the gift.
        GameObject star = Obj("Star", prefabs);
        Obj("visual", star.transform);
        GameObject pathPanel = Obj("PathPanel", prefabs, typeof(PathPanel));
        // A single locked look that every store ball item points to.
        Transform lockedBall = BallLook(prefabs, "LockedBall", "locked", Color.gray, Color.gray, Color.gray);
        Transform pools = Obj("Pools").transform;
        // Local helper that creates one PoolManager under Pools for each prefab.
        PoolManager Pool(string name, GameObject prefab) { var p = C<PoolManager>(name, pools); p.prefab = prefab; return p; }
        level.pinsPool = Pool("PinsPool", pin);
        level.collectablesPool = Pool("CollectablesPool", coll);
        level.pathPanelsPool = Pool("PathPanelsPool", pathPanel);
        PoolManager stars = Pool("StarsPool", star);

        // The sharing view and the screenshot share.
        SharingView sharing = C<SharingView>("SharingView");
        Transform sv = sharing.transform;
        sharing.ballBase = Rend("ball_base", sv, "ball_0");
        sharing.outline = Spr("outline", sv, Color.black);
        sharing.shade = Spr("shade", sv, Color.gray);
        sharing.highlight = Spr("highlight", sv, Color.white);
        sharing.gradientTableStore = Img("Gradient", sv);
        sharing.highlightTableStore = Img("Highlight", sv);
        sharing.borderTableStore = Img("Border", sv);
        sharing.shadingTableStore = Img("Shading", sv);
        sharing.patternsTable = new List<GameObject>();
        for (int i = 0; i < 3; i++) sharing.patternsTable.Add(Obj("Pattern" + i, sv));
        NativeShare share = C<NativeShare>("NativeShare");
        share.gameName = "Bowling";
        // The links are built now: the Android one from Application.identifier, and the iOS one
        // from OpenURL's iOSAppID as it stands before OpenURL has woken.
        share.androidLinkToShare = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        share.iosLinkToShare = "https://apps.apple.com/app/id" + openUrl.iOSAppID;
        share.scoreText = Label("ShareScore", sv);
        share.ScreenshotCamera = shotCam;
        // The preview renderer's object starts switched off.
        share.previewScreenshotObj = Off(Rend("ScreenshotPreview", share.transform, "preview").gameObject);

        // The promotion's square, placed over a pivot.
        GameObject promoCanvas = UI("PromoCanvas", null, typeof(CanvasScaler));
        // The promotion component gets a banner rect on its own canvas, a pivot one unit below the
        // banner, that canvas's scaler and a switched-off scale label.
        TelbetorInit promo = C<TelbetorInit>("TelbetorInit");
        promo.rect = (RectTransform)UI("TelbetorBanner", promoCanvas.transform).transform;
        promo.pivot = Obj("SquarePivot", promo.rect).At(0, -1).transform;
        promo.scaler = promoCanvas.GetComponent<CanvasScaler>();
        promo.scaleText = Off(Label("ScaleText", promo.rect));

        // The interface: every menu panel is active at load.
        GameObject canvas = UI("Canvas", null, typeof(CanvasScaler));
        // The safe-area object carries the mover and is the parent of every panel made by Panel
        // below.
        UIVerticalMover mover = UI("SafeArea", canvas.transform).AddComponent<UIVerticalMover>();
        Transform safe = mover.transform;
        mover.mainCanvas = canvas.GetComponent<CanvasScaler>();
        // The rewarded canvas is a second canvas directly under the root, with only a scaler.
        mover.rewardedCanvas = UI("RewardedCanvas", null).AddComponent<CanvasScaler>();
        // The mover also gets the promotion banner's rect, even though the banner lives on the
        // separate promotion canvas.
        mover.telbetorBanner = promo.rect;
        Transform Panel(string name) => UI(name, safe).transform;

        Transform splash = Panel("SplashPanel");
        menu.splashPanel = splash.gameObject;
        Label("SplashText", splash, "Loading...");

        Transform main = Panel("MainPanel");
        menu.mainPanel = main.gameObject;
        Text mainBest = Label("MainBestScore", main, "0");
        exp.game = game;
        exp.progressSlider = U<Slider>("ExpSlider", main);
        exp.progressAnim = exp.progressSlider.gameObject.AddComponent<Animator>();
        exp.levelText = Label("LevelText", main);
        // The three store and gacha buttons share one rect, and the gift and gift-timer buttons
        // share another. Look lists every active, interactable one at the same centre, which is
        // 85,70 for the first group on a 640x1136 screen.
        bbm.storeButton = Btn("StoreButton", main, R(20, 20, 130, 100), () => menu.ShowStorePanel(0)).gameObject;
        bbm.storeTablesButton = Btn("StoreTablesButton", main, R(20, 20, 130, 100), () => menu.ShowStorePanel(1)).gameObject;
        bbm.gachaButton = Btn("GachaButton", main, R(20, 20, 130, 100), menu.ShowGachaPanel).gameObject;
        Btn("LeaderboardButton", main, R(160, 20, 100, 100), leaderboard.ShowLeaderboard);
        // The no-ads and restore buttons call Billing, and the ads controller also holds their
        // objects.
        heyzap.noAdsButton = Btn("NoAdsButton", main, R(270, 20, 100, 100), billing.PurchasePressed).gameObject;
        heyzap.restorePurchasesButton = Btn("RestoreButton", main, R(380, 20, 100, 100), billing.RestorePressed).gameObject;
        Button giftButton = Btn("GiftButton", main, R(490, 20, 130, 100), () => gift.GetGift("gift"), typeof(Animator), typeof(JumpingButton));
        Button giftTimerButton = Btn("GiftTimerButton", main, R(490, 20, 130, 100), null);
        bbm.giftButton = gift.giftButton = giftButton.gameObject;
        giftButton.GetComponent<Animator>().AddHidingEnd("Hide", 0.2f);
        bbm.giftTimerButton = giftTimerButton.gameObject;
        bbm.timerText = Label("TimerText", giftTimerButton.transform);
        // The top row sits at layout y 1030 and is 90 pixels high, so its buttons reach y 1120 of
        // the 1136.
        Button sound = Btn("SoundButton", main, R(20, 1030, 90, 90), audio.SetIsSoundOn);
        audio.icon = Img("icon", sound.transform);
        Button vibroButton = Btn("VibroButton", main, R(120, 1030, 90, 90), vibro.SetIsVibroOn);
        vibro.button = vibroButton.gameObject;
        vibro.icon = Img("icon", vibroButton.transform);
        Btn("RateButton", main, R(220, 1030, 90, 90), openUrl.OpenRateApp);

        Transform gamePanel = Panel("GamePanel");
        menu.gamePanel = gamePanel.gameObject;
        Text gameScore = Label("GameScore", gamePanel, "0");
        // The lose progress bar is a CanvasGroup with a filler image as its child.
        menu.loseProgressBarGroup = U<CanvasGroup>("LoseProgressBar", gamePanel);
        menu.loseProgressBarFiller = Img("Filler", menu.loseProgressBarGroup.transform);

        Transform lose = Panel("LosePanel");
        menu.losePanel = lose.gameObject;
        Button rewardedLose = Btn("RewardedVideoButton", lose, R(20, 20, 200, 100), () => bbm.ShowVideoForGift("lose"), typeof(Animator));
        // BigButtonManager and Gift hold the same object, and Gift also starts its video-lose
        // stars from this button's position.
        bbm.rewardedVideoButton = gift.giftForVideoButton = rewardedLose.gameObject;
        mover.rewardedLoseButton = (RectTransform)rewardedLose.transform;
        Btn("PlayButton", lose, R(230, 20, 170, 100), menu.ShowMainPanel);
        Btn("ShareButton", lose, R(410, 20, 100, 100), share.ShareButtonPressed);
        Btn("LoseLeaderboardButton", lose, R(520, 20, 100, 100), leaderboard.ShowLeaderboard);

        Transform cont = Panel("ContinuePanel");
        menu.continuePanel = cont.gameObject;
        Label("ContinueText", cont, "Continue?");
        Btn("YesButton", cont, R(170, 600, 300, 120), game.YesContinue);
        Btn("NoButton", cont, R(170, 400, 300, 120), game.NoContinue);

        Transform dailyPanel = Panel("DailyRewardPanel");
        menu.dailyRewardPanel = dailyPanel.gameObject;
        DailyRewards rewards = dailyPanel.gameObject.AddComponent<DailyRewards>();
        // One colour set for days drawn as on and one for days drawn as off.
        rewards.circleOnCol = Color.yellow; rewards.ringOnCol = Color.white; rewards.numberOnCol = Color.black;
        rewards.circleOffCol = Color.gray; rewards.ringOffCol = Color.gray; rewards.numberOffCol = Color.white;
        rewards.rewardDays = new List<RewardDay>();
        // Day i+1 gets prices[i], so day 1 is 10 and day 6 is 100.
        int[] prices = { 10, 20, 30, 40, 50, 100 };
        for (int i = 0; i < 6; i++)
        {
            RewardDay day = UI("Day" + (i + 1), dailyPanel, typeof(Animator)).AddComponent<RewardDay>();
            day.price = prices[i];
            day.anim = day.GetComponent<Animator>();
            day.circle = Img("circle", day.transform);
            day.ring = Img("ring", day.transform);
            day.number = Label("Day" + (i + 1) + "Number", day.transform, (i + 1).ToString());
            day.shadow = (RectTransform)UI("shadow", day.transform).transform;
            day.particles = Off(Obj("particles", day.transform));
            // Star positions run from x -2 for day 1 to x 2 for day 6, in steps of 0.8 at y 1.
            day.starPosition = Obj("star_position", day.transform).At(-2 + i * 0.8f, 1).transform;
            rewards.rewardDays.Add(day);
        }
        // The back button calls DailyRewardsController rather than MenuController, and the mover
        // also moves its rect.
        Button dailyBack = Btn("DailyRewardBackButton", dailyPanel, R(20, 1030, 150, 90), daily.ActionsAfterClosingPanel);
        rewards.backButton = dailyBack.gameObject;
        mover.backButtonDailyReward = (RectTransform)dailyBack.transform;

        // The store: tabs of 44 balls and 36 tables.
        Transform storeT = Panel("StorePanel");
        menu.storePanel = storeT.gameObject;
        // The same StorePanel is the panel object's behaviour and the menu's storePanelController.
        StorePanel store = menu.storePanelController = storeT.gameObject.AddComponent<StorePanel>();
        // The store shares the game's BallView, whose ballStyles the ball items below fill.
        store.ballView = view;
        store.ballsScrollView = Obj("BallsScrollView", storeT);
        store.tablesScrollView = Obj("TablesScrollView", storeT);
        store.ballsScrollbar = U<Scrollbar>("BallsScrollbar", store.ballsScrollView.transform);
        store.tablesScrollbar = U<Scrollbar>("TablesScrollbar", store.tablesScrollView.transform);
        store.ballButton = Btn("BallsTab", storeT, R(180, 1030, 220, 90), store.ShowBallsScrollView);
        store.ballBottomImage = store.ballButton.GetComponent<Image>();
        store.ballTopImage = Img("top", store.ballButton.transform);
        store.ballIcon = Img("icon", store.ballButton.transform);
        store.tableButton = Btn("TablesTab", storeT, R(410, 1030, 220, 90), store.ShowTablesScrollView);
        store.tableBottomImage = store.tableButton.GetComponent<Image>();
        store.tableTopImage = Img("top", store.tableButton.transform);
        store.tableIcon = Img("icon", store.tableButton.transform);
        // Tabs use white when active and gray when not, for the bottom, the top and the icon
        // alike.
        store.bottomActiveColor = store.topActiveColor = store.iconActiveColor = Color.white;
        store.bottomDeactiveColor = store.topDeactiveColor = store.iconDeactiveColor = Color.gray;
        // The active and inactive rewarded buttons overlap at one rect, and only the active one
        // has a listener.
        store.revardedVideoButton = Btn("StoreRewardedButton", storeT, R(470, 20, 150, 100), () => bbm.ShowVideoForGift("store"), typeof(Animator));
        store.revardedVideoButtonInactive = Btn("StoreRewardedButtonInactive", storeT, R(470, 20, 150, 100), null, typeof(Animator));
        store.rewardedButtonAnimator = store.revardedVideoButton.GetComponent<Animator>();
        store.rewardedButtonInactiveAnimator = store.revardedVideoButtonInactive.GetComponent<Animator>();
        bbm.rewardedVideoButtonShop = store.revardedVideoButton.gameObject;
        // The store's back button goes into the mover's backButtonSettings field.
        mover.backButtonSettings = (RectTransform)Btn("StoreBackButton", storeT, R(20, 1030, 150, 90), menu.ShowMainPanel).transform;
        store.tablesParticles = Obj("TablesParticles", storeT);
        Transform preview = UI("TablePreview", storeT).transform;
        // The preview images fill TableView's store fields, the counterparts of the game fields
        // set on the table.
        tableView.gradientTableStore = Img("Gradient", preview);
        tableView.highlightTableStore = Img("Highlight", preview);
        tableView.borderTableStore = Img("Border", preview);
        tableView.shadingTableStore = Img("Shading", preview);
        tableView.patternsTableStore = new List<GameObject>();
        for (int i = 0; i < 3; i++) tableView.patternsTableStore.Add(Obj("Pattern" + i, preview));
        Transform balls = Obj("Content", store.ballsScrollView.transform).transform;
        for (int i = 0; i < 44; i++)
        {
            Button b = Btn("Ball" + i, balls, Cell(i), null);
            // Each item's screen rect comes from Cell. This local position, 150 units per index
            // along x, replaces only the world position that Btn computed.
            b.transform.localPosition = new Vector3(i * 150, 0, 0);
            // Colours follow h = i/44. Item 22 has h 0.5, an outline of (0.5, 0.2, 0.5) and a
            // shade of (0.25, 0.1, 0.25).
            float h = i / 44f;
            BallLook(b.transform, "Ball", "ball_" + i, new Color(h, 0.2f, 1 - h), new Color(h / 2, 0.1f, 0.5f - h / 2), new Color(1, 1, h));
            Obj("Select", b.transform);
            Anim("Lock", b.transform);
            Obj("Facebook", b.transform);
            Obj("Twitter", b.transform);
            Obj("Instagram", b.transform);
            StoreItem item = b.gameObject.AddComponent<StoreItem>();
            // An item's index equals its position in ballStyles.
            item.index = i;
            item.lockedBall = lockedBall;
            view.ballStyles.Add(item);
        }
        Transform tables = Obj("Content", store.tablesScrollView.transform).transform;
        tableView.tableStyles = new List<StoreItemTable>();
        for (int i = 0; i < 36; i++)
        {
            Button b = Btn("Table" + i, tables, Cell(i), null);
            b.transform.localPosition = new Vector3(i * 150, 0, 0);
            StoreItemTable t = b.gameObject.AddComponent<StoreItemTable>();
            t.index = i;
            // Table 0 is free; 1-17 open at levels 2-18, 18-35 at scores 5-90.
            t.openForWhat = i == 0 ? 2 : i < 18 ? 0 : 1;
            // Traced through: table 1 costs 2, table 17 costs 18, table 18 costs (18 - 17) * 5 =
            // 5, table 20 costs 15 and table 35 costs 90.
            t.price = i == 0 ? 0 : i < 18 ? i + 1 : (i - 17) * 5;
            t.gradientMaterial = new Material("table_gradient_" + i);
            float h = i / 36f;
            t.blurredHighlightColor = new Color(1, 1, h);
            t.blurredBorderColor = new Color(h, 0.3f, 0.3f);
            t.bottomShadingColor = new Color(0, 0, h);
            // The pattern number cycles 0, 1, 2, matching the three pattern objects built for each
            // table view.
            t.patternNum = i % 3;
            t._select = Obj("Select", b.transform);
            t._lock = Obj("Lock", b.transform);
            Anim("LockImage", t._lock.transform);
            t.priceText = Label("Table" + i + "Price", t._lock.transform);
            t._pattern = Obj("Pattern", b.transform);
            t._btnTop = Img("Top", b.transform).gameObject;
            t._preUnlockedLock = Obj("PreUnlockedLock", b.transform);
            t.lockedColor = Color.gray;
            t.unlockedColor = Color.white;
            t.preUnlockedColor = Color.yellow;
            // Every table shares the store's single particles object.
            t.particles = store.tablesParticles;
            tableView.tableStyles.Add(t);
        }

        // The gacha: the vending machine's "Play" clip sends its events over three seconds.
        Transform gachaT = Panel("GachaPanel");
        menu.gachaPanel = gachaT.gameObject;
        GachaPanel gacha = gachaT.gameObject.AddComponent<GachaPanel>();
        // The VendingMachine behaviour on the animator's object receives the clip's events and
        // links back to the panel.
        Animator machine = gacha.vendingMachineAnimator = Anim("VendingMachine", gachaT);
        machine.gameObject.AddComponent<VendingMachine>().gachaPanel = gacha;
        // Animation events call methods by name on the behaviours of the machine's object, so each
        // event name here must match a public method there.
        machine.AddEvents("Play", (0.5f, "GachaCoinTake"), (1.2f, "GachaBallsShake"), (2.0f, "GachaBallDrop"), (2.6f, "GachaBallFinal"), (3.0f, "AnimationEnded"));
        gacha.game = game;
        gacha.starsPool = stars;
        gacha.starBeginPos = endPos;
        // The coin slot is half a unit above the machine; gacha stars run from the counter point
        // to it.
        gacha.starEndPos = Obj("CoinSlot", machine.transform).At(0, 0.5f).transform;
        // Pay and Accept overlap at one rect.
        gacha.payButton = Btn("PayButton", gachaT, R(220, 250, 200, 100), gacha.BeginGettingNewBall).gameObject;
        gacha.acceptButton = Btn("AcceptButton", gachaT, R(220, 250, 200, 100), menu.ShowMainPanel).gameObject;
        Btn("GachaBackButton", gachaT, R(20, 20, 150, 100), menu.ShowMainPanel);
        Transform gachaBall = Obj("GachaBall", gachaT).transform;
        gacha.outline = Spr("outline", gachaBall, Color.gray);
        gacha.shade = Spr("shade", gachaBall, Color.gray);
        gacha.highlight = Spr("highlight", gachaBall, Color.gray);
        // The gacha ball starts with gray sprites and the locked texture.
        gacha.textureRend = Rend("texture", gachaBall, "locked");

        Transform rate = Panel("RatePanel");
        menu.ratePanel = rate.gameObject;
        Label("RateText", rate, "Rate us?");
        // Rate now opens the rating page and then returns to the main panel; rate later only
        // returns.
        Btn("RateNowButton", rate, R(170, 600, 300, 120), () => { openUrl.OpenRateApp(); menu.ShowMainPanel(); });
        Btn("RateLaterButton", rate, R(170, 400, 300, 120), menu.ShowMainPanel);

        // The counter panel's Animator is shared by the menu, the mover and GameplayJuice.
        GameObject counter = UI("CollectablePanel", safe, typeof(Animator));
        menu.collectablePanel = counter;
        mover.collectablesPanel = (RectTransform)counter.transform;
        juice.collectedPanelAnimator = counter.GetComponent<Animator>();

        // Each list groups texts that show the same value on different panels, such as the running
        // score on the game and lose panels.
        menu.scoreTextes = new List<Text> { gameScore, Label("LoseScore", lose, "0") };
        menu.bestScoreTextes = new List<Text> { mainBest, Label("LoseBestScore", lose, "0") };
        menu.pinsHitedByPinTextes = new List<Text> { Label("PinsHitByPin", gamePanel, "0") };
        menu.collectedTextes = new List<Text> { Label("CollectedText", counter.transform, "0") };

        // The game controller is wired last. Nothing has woken yet, so this placement makes no
        // difference to its Awake.
        game.level = level;
        game.menu = menu;
        game.gameplayJuice = juice;
        game.tutorial = tutorial;
        game.exp = exp;
        game.tableView = tableView;
        game.isResetSaves = false;
        gift.game = game;
        gift.starsPool = stars;
        // Gift stars start at the gift button or at either rewarded button and end at the counter
        // point.
        gift.starBeginPosGift = giftButton.transform;
        gift.starBeginPosGiftForVideoLose = rewardedLose.transform;
        gift.starBeginPosGiftForVideoStore = store.revardedVideoButton.transform;
        gift.starEndPos = endPos;
    }

    /// <summary>
    /// Builds the prototype scene: a sprite ball at (0, -3) with z 10, a line renderer and a toggle
    /// on its own canvas that starts on, all handed to ControllerPrototype. The prototype and the
    /// line are also published through the statics.
    /// </summary>
    static void BuildPrototype()
    {
        GameObject ball = Obj("Ball", null, typeof(SpriteRenderer)).At(0, -3, 10);
        Line = C<LineRenderer>("Line");
        Toggle toggle = U<Toggle>("DrawToggle", UI("Canvas", null).transform);
        toggle.isOn = true;
        Prototype = C<ControllerPrototype>("ControllerPrototype");
        Prototype.lineRenderer = Line;
        Prototype.ball = ball;
        Prototype.drawOrNotToggle = toggle;
    }

    /// <summary>
    /// Holds only the haptics example component; Host.Look describes its buttons from fixed
    /// numbers.
    /// </summary>
    static void BuildHaptics()
    {
        C<iOSHapticFeedbackExample>("HapticsExample");
    }
}
