// The host's part of the game: builds what the Unity scene and the prefabs would hold, with the
// values set in the editor and the buttons wired to the panels' handlers, and drives the phone's
// screen (taps, what is visible). Art is missing: sprites are blank placeholders or null.
using System;
using System.Linq;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Static, with no fields of its own but constants: all state lives in the objects that Load
/// creates. Load must run before Click, Touch, Screen or Find, since Screen looks up "UI" and
/// Camera.main, and Find starts from a top-level object.
/// </summary>
public static class Scene
{
    /// <summary>Starts the game as the phone would load its scene: Game, SDK, camera, background, UI.</summary>
    public static void Load()
    {
        // Prefabs are registered before the Game and SDK objects and the UI exist, so anything
        // they load by those names is already in place.
        Host.Reset();
        RegisterPrefabs();
        new GameObject("Game").AddComponent<Game>();
        new GameObject("SDK").AddComponent<SDK>();
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);

        GameObject background = new GameObject("Background");
        // The background stays inactive while its parts and parallax are added and is activated at
        // the end, so its components start with all three renderers already in the list.
        background.SetActive(false);
        SpriteCycle cycle = background.AddComponent<SpriteCycle>();
        for (int i = 0; i < 3; i++)
        {
            // Three parts, each with a blank 20×10 sprite, added to the cycle's list in order
            // Part0, Part1, Part2.
            SpriteRenderer part = Make("Part" + i, background.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            part.sprite = new Sprite { bounds = new Bounds { size = new Vector3(20, 10, 0) } };
            cycle.spriteRenderers.Add(part);
        }
        background.AddComponent<SpriteCycleParallax>().factor = new Vector2(0.5f, 0.2f);
        background.SetActive(true);

        GameObject ui = new GameObject("UI", typeof(RectTransform));
        // The UI is kept inactive while every panel is built and only activated once all fields
        // and listeners are set, so no panel component starts with an unassigned field.
        ui.SetActive(false);
        ui.AddComponent<UI>();
        BuildHome(ui.transform);
        BuildClassify(ui.transform);
        BuildStages(ui.transform);
        BuildGame(ui.transform);
        BuildWin(ui.transform);
        BuildFail(ui.transform);
        BuildPause(ui.transform);
        BuildStore(ui.transform);
        BuildMessage(ui.transform);
        GuidePanel guide = Make("GuidePanel", ui.transform, typeof(GuidePanel)).GetComponent<GuidePanel>();
        // A null handler adds no listener, so this OK button has no onClick handler of its own.
        guide.buttonOK = Button("ButtonOK", guide.transform, null);
        Guide1 hint = Make("Guide1", guide.transform, typeof(Guide1)).GetComponent<Guide1>();
        hint.obj1 = Picture("obj1", hint.transform).transform;
        // obj2 is made hidden; obj1 starts visible.
        hint.obj2 = Hidden(Picture("obj2", hint.transform).gameObject).transform;
        Button("Button", hint.transform, hint.Button_OnClick);
        ui.SetActive(true);
    }

    /// <summary>
    /// Every object gets a RectTransform, even those that are not UI, and SetParent with
    /// worldPositionStays false keeps the local position rather than the world one. Components are
    /// added in the order given.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent) => Make(name, parent, typeof(Image)).GetComponent<Image>();

    /// <summary>
    /// Adds an Image before the Button, as the button needs a graphic. A null onClick leaves the
    /// onClick event with no listener.
    /// </summary>
    static Button Button(string name, Transform parent, UnityAction onClick)
    {
        Button button = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>
    /// Returns the same object, so hiding can wrap a Make call inside an assignment.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Each panel field is pointed at the child made for it, and each button's onClick is wired to
    /// the panel's own handler; ButtonTips gets none.
    /// </summary>
    static void BuildHome(Transform ui)
    {
        HomePanel home = Make("HomePanel", ui, typeof(HomePanel)).GetComponent<HomePanel>();
        Transform t = home.transform;
        home.totalCoins = Label("Coins", t);
        Button("ButtonStart", t, home.ButtonStart_Click);
        Button("ButtonStore", t, home.ButtonStore_Click);
        home.signBut = Button("ButtonSign", t, home.ButtonSign_Click).transform;
        Button("ButtonOther", t, home.ButtonOther_Click);
        Button("ButtonTips", t, null);
        Button("ButtonQuit", t, home.Quit);
        Toggle sound = Make("ToggleSound", t, typeof(Toggle)).GetComponent<Toggle>();
        sound.onValueChanged.AddListener(home.ToggleSound_Changed);
        // The sign view, hint and tips start hidden.
        home.signView = Hidden(Make("SignView", t));
        Label("Text", home.signView.transform, "登录奖励");
        home.hint = Hidden(Make("Hint", t, typeof(Image)));
        home.tips = Hidden(Make("Tips", t, typeof(Image)));
    }

    static void BuildClassify(Transform ui)
    {
        ClassifyPanel panel = Make("ClassifyPanel", ui, typeof(ClassifyPanel)).GetComponent<ClassifyPanel>();
        Transform t = panel.transform;
        panel.total = Label("Total", t);
        panel.origin = Make("Origin", t).transform;
        // Three Image children in the order common, high, special.
        panel.bg1 = new[] { "common", "high", "special" }.Select(n => Make(n, t, typeof(Image))).ToArray();
        Button("ButtonNormal", t, panel.ButtonNormal_Click);
        Button("ButtonHigh", t, panel.ButtonHigh_Click);
        Button("ButtonSpecial", t, panel.ButtonSpecial_Click);
        Button("ButtonBack", t, panel.ButtonBack_Click);
        panel.lockobj = Hidden(Make("LockView", t));
        Text lockTitle = Label("Title", panel.lockobj.transform);
        Text lockStars = Label("Stars", panel.lockobj.transform);
        Button("ButtonClose", panel.lockobj.transform, panel.CloseLockOnclick);
        Button("ButtonPay", panel.lockobj.transform, panel.UnlockPay);
        panel.content = (RectTransform)Make("Content", t).transform;
        // One unlock threshold per classify: Classify(i+1) gets unlock[i], so Classify1 gets 0 and
        // Classify3 gets 30. The array must keep as many entries as the loop count of 14 and the
        // lockobjs length.
        int[] unlock = { 0, 15, 30, 45, 60, 75, 90, 105, 120, 140, 160, 180, 200, 220 };
        panel.lockobjs = new GameObject[14];
        for (int i = 0; i < 14; i++)
        {
            ClassifySmall small = Make("Classify" + (i + 1), panel.content, typeof(Image), typeof(Button), typeof(ClassifySmall)).GetComponent<ClassifySmall>();
            small.type = i + 1;
            small.unlock = unlock[i];
            // All fourteen share the one lock view and its title and star labels.
            small.lockgameobj = panel.lockobj;
            small.locktitle = lockTitle;
            small.locktotalstar = lockStars;
            Label("title", small.transform, (i + 1).ToString());
            Label("star", Make("btn", small.transform).transform);
            // lockobjs[i] holds the lock image of Classify(i+1).
            panel.lockobjs[i] = Make("lock", small.transform, typeof(Image));
        }
    }

    /// <summary>
    /// Must run after BuildClassify: it gives every ClassifySmall built there this panel's title
    /// label. The includeInactive true is needed because the UI is still inactive while it is
    /// built, and without it no ClassifySmall would be found.
    /// </summary>
    static void BuildStages(Transform ui)
    {
        StagePanel panel = Make("StagePanel", ui, typeof(StagePanel)).GetComponent<StagePanel>();
        Transform t = panel.transform;
        Text title = Label("Title", t);
        foreach (ClassifySmall small in ui.GetComponentsInChildren<ClassifySmall>(true))
        {
            small.stageTypeText = title;
        }
        panel.textStar = Label("TotalStar", t);
        panel.star = Label("Star", t);
        Button("ButtonBack", t, panel.ButtonBack_Click);
        GameObject view = Make("Scroll", t, typeof(ScrollView));
        ((RectTransform)view.transform).sizeDelta = new Vector2(1920, 1080);
        panel.contentTFM = (RectTransform)Make("Content", view.transform).transform;
        view.GetComponent<ScrollView>().contentTFM = panel.contentTFM;
        panel.page = Make("Page", panel.contentTFM, typeof(StagePage)).GetComponent<StagePage>();
        // One page with eight cells, filled in order Cell1 to Cell8.
        panel.page.cells = new StageCell[8];
        for (int i = 0; i < 8; i++)
        {
            StageCell cell = Make("Cell" + (i + 1), panel.page.transform, typeof(Image), typeof(StageCell)).GetComponent<StageCell>();
            cell.textId = Label("Id", cell.transform);
            cell.imageLock = Picture("lock", cell.transform);
            // Three star pictures per cell, in order star1 to star3.
            cell.stars = new[] { Picture("star1", cell.transform), Picture("star2", cell.transform), Picture("star3", cell.transform) };
            panel.page.cells[i] = cell;
        }
    }

    static void BuildGame(Transform ui)
    {
        GamePanel panel = Make("GamePanel", ui, typeof(GamePanel)).GetComponent<GamePanel>();
        Transform content = Make("Content", panel.transform).transform;
        panel.textTimer = Label("Timer", content);
        Label("stageText", Make("ImageTimer", content, typeof(Image)).transform);
        // The four driving controls are LongPressButton components without an Image or a Button.
        panel.buttonLeft = Make("ButtonLeft", content, typeof(LongPressButton)).GetComponent<LongPressButton>();
        panel.buttonRight = Make("ButtonRight", content, typeof(LongPressButton)).GetComponent<LongPressButton>();
        panel.buttonSpeedUp = Make("ButtonSpeedUp", content, typeof(LongPressButton)).GetComponent<LongPressButton>();
        panel.buttonSpeedDown = Make("ButtonSpeedDown", content, typeof(LongPressButton)).GetComponent<LongPressButton>();
        Button("ButtonPause", content, panel.ButtonPause_Click);
        Button("ButtonRestart", content, panel.ButtonRestart_Click);
        panel.storeBtn = Button("ButtonStore", content, panel.ButtonStore_Click).gameObject;
        panel.look = Button("look", content, panel.ButtonLook_Click).gameObject;
        panel.lookback = Hidden(Make("lookback", content, typeof(Image)));
        panel.objTips = Make("Tips", content);
        // The tip text fades between white and fully transparent white over 0.5 seconds, with Yoyo
        // looping back and forth.
        TweenColor blink = Label("Text", panel.objTips.transform, "点击屏幕开始").gameObject.AddComponent<TweenColor>();
        blink.beginColor = Color.white;
        blink.endColor = new Color(1, 1, 1, 0);
        blink.duration = 0.5f;
        blink.loop = -1;
        blink.loopType = LoopType.Yoyo;
        // The store title, with its bike image and name, starts hidden.
        Transform store = Hidden(Make("titlestore", content)).transform;
        Picture("bikeimage", store);
        Label("bikename", store);
    }

    static void BuildWin(Transform ui)
    {
        WinPanel panel = Make("WinPanel", ui, typeof(WinPanel)).GetComponent<WinPanel>();
        Transform t = panel.transform;
        Transform frame = Make("ImageFrame", t, typeof(Image)).transform;
        panel.hintText = Label("Text", frame);
        panel.stars = new[] { Picture("Star1", t), Picture("Star2", t), Picture("Star3", t) };
        panel.textTimer = Label("Time", t);
        panel.totalCoins = Label("Coins", t);
        panel.awardCoins = Label("Award", t);
        Button("ButtonNext", t, panel.ButtonNext_Click);
        Button("ButtonRestart", t, panel.ButtonRestart_Click);
        Button("ButtonStore", t, panel.ButtonStore_Click);
        Button("ButtonBack", t, panel.ButtonBack_Click);
        // No panel field holds Rank; it is reached through its "ItemParent" tag.
        Make("Rank", t).tag = "ItemParent";
        NewResult chest = Hidden(Make("NewResult", t, typeof(NewResult))).GetComponent<NewResult>();
        panel.newresult = chest.gameObject;
        // Both boxes call the same ButtonOclick handler.
        chest.boxs = new[] { Button("Box1", chest.transform, chest.ButtonOclick).transform, Button("Box2", chest.transform, chest.ButtonOclick).transform };
        // The award view starts hidden; its adButton has no handler.
        chest.st = Hidden(Make("award", chest.transform));
        Make("jiangli", chest.st.transform, typeof(Image));
        Button("adButton", chest.st.transform, null);
        chest.coinText = Label("Coins", chest.st.transform);
        Button("ButtonClose", chest.st.transform, chest.Close);
    }

    static void BuildFail(Transform ui)
    {
        FailPanel panel = Make("FailPanel", ui, typeof(FailPanel)).GetComponent<FailPanel>();
        Transform frame = Make("ImageFrame", panel.transform, typeof(Image)).transform;
        panel.imageBike = Picture("Bike", frame);
        panel.imageCircle = Picture("Circle", frame);
        panel.fail = Make("Fail", frame, typeof(Image));
        panel.overTime = Make("OverTime", frame, typeof(Image));
        panel.tiptext = Label("Tip", frame);
        panel.overTimeText = Label("OverTimeText", frame);
        Picture("Image", Make("store", frame).transform);
        Button("ButtonHome", frame, panel.ButtonHome_Click);
        Button("ButtonRestart", frame, panel.ButtonRestart_Click);
    }

    static void BuildPause(Transform ui)
    {
        PausePanel panel = Make("PausePanel", ui, typeof(PausePanel)).GetComponent<PausePanel>();
        Button("ButtonContinue", panel.transform, panel.ButtonContinue_Click);
        Button("ButtonRestart", panel.transform, panel.ButtonRestart_Click);
        Button("ButtonHome", panel.transform, panel.ButtonHome_Click);
        Button("ButtonStore", panel.transform, panel.ButtonStore_Click);
    }

    static void BuildStore(Transform ui)
    {
        StorePanel panel = Make("StorePanel", ui, typeof(StorePanel)).GetComponent<StorePanel>();
        Transform t = panel.transform;
        panel.textStar = Label("Star", t);
        panel.totalCoins = Label("Coins", t);
        panel.originCamera = Make("OriginCamera", t).transform;
        panel.btnBack = Button("ButtonBack", t, panel.ButtonBack_Click).gameObject;
        Button("ButtonStage", t, panel.ButtonStage_Click);
        Button("ButtonTopUp", t, panel.ButtonShowTopUp_Click);
        // Content sits inside a Scroll with a ScrollRect, and a layout group and SmartSize are
        // added to it. The cast holds because Make gives every object a RectTransform.
        panel.contentTFM = (RectTransform)Make("Content", Make("Scroll", t, typeof(ScrollRect)).transform, typeof(HorizontalLayoutGroup), typeof(SmartSize)).transform;

        // One BikeBox is built. Its click listener is added by hand, because the Button helper is
        // not used for it, and it shares the store panel's coin label.
        BikeBox box = Make("BikeBox", panel.contentTFM, typeof(Image), typeof(Button), typeof(BikeBox)).GetComponent<BikeBox>();
        Transform b = box.transform;
        box.GetComponent<Button>().onClick.AddListener(box.Button_Click);
        box.TFM = (RectTransform)b;
        box.ContentTFM = (RectTransform)Make("Content", b).transform;
        box.imageBackground = b.GetComponent<Image>();
        box.imageIcon = Picture("Icon", box.ContentTFM);
        box.textName = Label("Name", box.ContentTFM);
        box.objectInfo = Make("Info", box.ContentTFM);
        box.textMaxSpeed = Label("MaxSpeed", box.objectInfo.transform);
        box.textAccSpeed = Label("AccSpeed", box.objectInfo.transform);
        box.textControl = Label("Control", box.objectInfo.transform);
        box.bikeMessage = Label("Message", box.objectInfo.transform);
        box.objectLock = Make("Lock", box.ContentTFM, typeof(Image));
        box.textLock = Label("Text", box.objectLock.transform);
        box.objectButton = Make("Button", box.ContentTFM, typeof(Image));
        box.textButton = Label("Text", box.objectButton.transform);
        box.objectSelected = Make("Selected", box.ContentTFM, typeof(Image));
        box.totalCoins = panel.totalCoins;
        panel.bikeBox = box;

        // The top-up view starts hidden. Its six buttons sit under children named "1" to "6" and
        // have no handlers.
        panel.topup = Hidden(Make("Topup", t, typeof(Topup)));
        Transform bg = Make("bg", panel.topup.transform).transform;
        for (int i = 1; i <= 6; i++)
        {
            Button("Button", Make(i.ToString(), bg).transform, null);
        }
        Button("ButtonClose", panel.topup.transform, panel.CloseTopup);
    }

    static void BuildMessage(Transform ui)
    {
        MessagePanel panel = Make("MessagePanel", ui, typeof(MessagePanel)).GetComponent<MessagePanel>();
        Transform t = panel.transform;
        // The out-of-coins text sits in a hidden Image; no field holds it.
        Label("Text", Hidden(Make("Image", t, typeof(Image))).transform, "金币不足请充值");
        panel.storelockobj = Hidden(Make("StoreLock", t));
        Transform image = Make("Image", panel.storelockobj.transform, typeof(Image)).transform;
        Label("Text", image, "确定解锁？");
        // Neither of the unlock confirmation's two buttons gets a handler here.
        Button("ButtonOk", image, null);
        Button("Button", image, null);
        panel.adlockobj = Hidden(Make("AdLock", t));
        Label("Text", panel.adlockobj.transform, "金币不足，可通过完成关卡获取");
        Button("ButtonAd", panel.adlockobj.transform, panel.AdButton);
        Button("ButtonClose", t, panel.CloseButton);
    }

    // Bike 1's tuning, wheel places and road from the physics' sample stage; the other bikes' power
    // and acceleration follow their store rows in proportion to bike 1's.
    const float MaxPower = 6, MaxAcceleration = 4, MaxBreaking = 6, C = 10;
    /// <summary>
    /// Used as the offset of the bike's circle collider.
    /// </summary>
    static readonly Vector2 ChassisOffset = new Vector2(0, 0.6f);
    /// <summary>
    /// Both wheels' y of 0.25 equals Bike.WHEEL_RADIUS, the case in which Bike has the wheels rest
    /// on a road through the start position.
    /// </summary>
    static readonly Vector3 FrontWheel = new Vector3(0.5f, 0.25f, 0), BackWheel = new Vector3(-0.5f, 0.25f, 0);
    /// <summary>
    /// Five road points: flat to x 10, a 0.4-high bump peaking at x 13, flat again to x 28. The
    /// last point becomes the Flag below.
    /// </summary>
    static readonly Vector2[] Road = { new Vector2(-1, 0), new Vector2(10, 0), new Vector2(13, 0.4f), new Vector2(16, 0), new Vector2(28, 0) };

    /// <summary>The prefabs Resources.Load asks for: a bike per store row, the leaderboard row, a stage per stage id.</summary>
    static void RegisterPrefabs()
    {
        // Row 1 is the reference bike that the other rows' power and acceleration are scaled
        // against.
        StoreRow bike1 = TableManager.StoreTable.GetRow(1);
        foreach (StoreRow row in TableManager.StoreTable.GetRows())
        {
            // Each bike is named after its row's Prefab and registered under "Prefab/" plus that
            // name.
            GameObject bike = new GameObject(row.Prefab);
            Host.Register("Prefab/" + row.Prefab, bike);
            BikeController ctrl = bike.AddComponent<BikeController>();
            // For a row whose MaxSpeed is twice bike 1's, maxPower is 6 × 2 = 12. Bike 1 itself
            // keeps exactly 6 and 4, and every bike gets the same braking and damping.
            ctrl.maxPower = MaxPower * row.MaxSpeed / bike1.MaxSpeed;
            ctrl.maxAcceleration = MaxAcceleration * row.AccSpeed / bike1.AccSpeed;
            ctrl.maxBreaking = MaxBreaking;
            ctrl.c = C;
            ctrl.bodyTFM = bike.transform;
            bike.AddComponent<CircleCollider2D>().offset = ChassisOffset;
            ctrl.frontWheelTFM = new GameObject("FrontWheel").transform;
            ctrl.frontWheelTFM.SetParent(bike.transform, false);
            ctrl.frontWheelTFM.localPosition = FrontWheel;
            ctrl.backWheelTFM = new GameObject("BackWheel").transform;
            ctrl.backWheelTFM.SetParent(bike.transform, false);
            ctrl.backWheelTFM.localPosition = BackWheel;
            GameObject rider = new GameObject("Rider");
            rider.transform.SetParent(bike.transform, false);
            TweenSprite ani = rider.AddComponent<TweenSprite>();
            ani.render = rider.AddComponent<SpriteRenderer>();
            // Two blank sprites for the rider's animation.
            ani.sprites = new[] { new Sprite(), new Sprite() };
        }

        // The leaderboard row is registered as "item", with its five fields pointed at its own
        // children.
        GameObject item = new GameObject("item", typeof(RectTransform));
        Host.Register("item", item);
        Item row0 = item.AddComponent<Item>();
        item.AddComponent<Image>();
        row0.ranking = Picture("Ranking", item.transform);
        row0.rankingText = Label("RankingText", item.transform);
        row0.bike = Picture("Bike", item.transform);
        row0.bikeText = Label("Name", item.transform);
        row0.time = Label("Time", item.transform);

        GameObject stage = new GameObject("Stage");
        // The one Stage object is registered under every stage id, so each id maps to the same
        // stage with the same road.
        foreach (StageRow row in TableManager.StageTable.GetRows())
        {
            Host.Register("Stage/" + row.Id, stage);
        }
        GameController game = stage.AddComponent<GameController>();
        game.openingAni = stage.AddComponent<OpeningAni>();
        game.openingAni.startPoint = new Vector3(-4, -2, 0);
        game.openingAni.startScale = new Vector3(0.5f, 0.5f, 1);
        game.openingAni.endScale = Vector3.one;
        game.startPoint = new GameObject("StartPoint").transform;
        game.startPoint.SetParent(stage.transform, false);
        GameObject road = new GameObject("Road");
        road.transform.SetParent(stage.transform, false);
        road.AddComponent<Road>();
        for (int i = 0; i < Road.Length; i++)
        {
            // The last point is named "Flag" and the others Point0 to Point3; Find("Flag") below
            // depends on that name.
            GameObject point = new GameObject(i == Road.Length - 1 ? "Flag" : "Point" + i);
            point.transform.SetParent(road.transform, false);
            point.transform.localPosition = Road[i];
        }
        // The flag gets a 0.5-wide, 6-tall box collider.
        road.transform.Find("Flag").gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 6);
    }

    /// <summary>A tap on the object at path; refused when it is hidden or takes no taps.</summary>
    public static bool Click(string path)
    {
        Host.Frame();
        GameObject go = Find(path);
        // A hidden or missing object gives an empty handler list, so nothing is called and the
        // result is false. Every IPointerClickHandler on the object gets its own new
        // PointerEventData, and the result is true when there was at least one handler.
        IPointerClickHandler[] handlers = go == null ? new IPointerClickHandler[0] : go.GetComponents<IPointerClickHandler>();
        foreach (IPointerClickHandler handler in handlers)
        {
            handler.OnPointerClick(new PointerEventData());
        }
        return handlers.Length > 0;
    }

    /// <summary>Holds a finger at (x, y) pixels while the game runs for the given seconds.</summary>
    public static void Touch(float x, float y, float seconds)
    {
        Host.touch = new Vector2(x, y);
        Host.Run(seconds);
        // The finger is cleared after the run, so a later wait runs without a touch.
        Host.touch = null;
    }

    /// <summary>The visible panels with their visible texts and images, the bikes, and where the camera looks.</summary>
    public static string Screen()
    {
        Host.Frame();
        StringBuilder s = new StringBuilder();
        Transform ui = GameObject.Find("UI").transform;
        // Only the UI's direct children count as panels. GetComponentsInChildren without
        // includeInactive skips inactive objects, so hidden panels and hidden children are left
        // out, which is what makes this list only what is visible.
        foreach (Transform panel in ui.GetComponentsInChildren<Transform>().Where(p => p.parent == ui))
        {
            s.AppendLine("[" + panel.name + "]");
            // Skip(1) drops the panel itself, which GetComponentsInChildren returns first.
            foreach (Transform t in panel.GetComponentsInChildren<Transform>().Skip(1))
            {
                Text text = t.GetComponent<Text>();
                // Disabled labels and labels with empty text are left out.
                if (text != null && text.enabled && text.text != "")
                {
                    s.AppendLine("  " + Path(t, panel) + ": " + text.text);
                }
            }
            // The shown list holds objects that are not labels and carry either an enabled Image
            // or a click handler.
            string[] shown = panel.GetComponentsInChildren<Transform>().Skip(1)
                .Where(t => t.GetComponent<Text>() == null && (t.GetComponent<Image>() is Image i && i.enabled || t.GetComponent<IPointerClickHandler>() != null))
                .Select(t => Path(t, panel)).ToArray();
            if (shown.Length > 0)
            {
                s.AppendLine("  shown: " + string.Join(", ", shown));
            }
        }
        // AudioManager makes this object on first use, so before any sound or music has been
        // played there is no sound line.
        GameObject audio = GameObject.Find("AudioManager");
        if (audio != null)
        {
            s.AppendLine("sound: " + string.Join(", ", audio.GetComponentsInChildren<AudioSource>().Where(a => a.isPlaying).Select(a => a.name + (a.mute ? " (muted)" : ""))));
        }
        foreach (BikeController bike in UnityEngine.Object.FindObjectsOfType<BikeController>())
        {
            // Each bike's body position.
            s.AppendLine("bike " + bike.name + " at " + bike.bodyTFM.position);
        }
        // Camera.main finds the camera through the MainCamera tag set in Load.
        s.AppendLine("camera at " + Camera.main.transform.position);
        return s.ToString();
    }

    /// <summary>Names from the top; "#i" stands for the i-th child where siblings share a name (clones).</summary>
    static string Path(Transform t, Transform top) => t == top ? "" : (t.parent == top ? "" : Path(t.parent, top) + "/") + Name(t);

    /// <summary>
    /// Gives the child's index in place of its name only when another sibling shares that name. The
    /// index is zero-based and counts all siblings, so the third child among two named "Button"
    /// gives "#2", which is what Find's GetChild expects.
    /// </summary>
    static string Name(Transform t)
    {
        Transform parent = t.parent;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i) != t && parent.GetChild(i).name == t.name)
            {
                return "#" + Enumerable.Range(0, parent.childCount).First(j => parent.GetChild(j) == t);
            }
        }
        return t.name;
    }

    /// <summary>The active object at path, such as "UI/StorePanel/Scroll/Content/#3".</summary>
    public static GameObject Find(string path)
    {
        // The first name goes through GameObject.Find, which only finds active objects. Each later
        // name is looked up by name, or by child index when it starts with "#". Once a step
        // misses, the result stays null, and an object that is inactive in the hierarchy also
        // gives null. A "#" not followed by a number throws FormatException, which Program's catch
        // reports as usage.
        string[] names = path.Split('/');
        Transform t = GameObject.Find(names[0])?.transform;
        foreach (string name in names.Skip(1))
        {
            t = t == null ? null : name.StartsWith("#") ? t.GetChild(int.Parse(name.Substring(1))) : t.Find(name);
        }
        return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
    }
}
