using System;
using UnityEngine;
using static GarageScene;

// Plays the scene files of scene_dalligo and scene_dalligo_maximum: builds the race's object graph, each component with
// the inspector fields its code reads. Built under an inactive root and switched on at the end, so every Awake finds its
// fields wired (as Unity loads a scene). The camera rig rides on the car root (RunCarLogic + PathMove); the pit
// machine sits in front of the main camera, so a touch at the screen centre reaches its button "Object001" (layer 12).
// Prefab fields take the placeholders under Resources/Dalligo (Effect, Item, Track); the car prefabs' CarLogic fields and
// the traps' dust are the prefabs' own inspector fields, set here on the loaded templates.
// Widget fields come from GarageScene.Auto (a child named after the field); game components are wired by hand.
public static class RaceScene
{
    /// <summary>
    /// Set by Build and held on the last race scene built. Find throws while it is null.
    /// </summary>
    public static GameObject Root { get; private set; }

    // The host's scene hook: GameHost.NewGame(RaceScene.Scenes). The garage is GarageScene's.
    public static void Scenes(string name)
    {
        // Both race scenes share one builder; any other name is the garage's.
        if (name == "scene_dalligo" || name == "scene_dalligo_maximum") Build(name == "scene_dalligo_maximum");
        else GarageScene.Scenes(name);
    }

    // The first component of that type in the race scene, inactive objects included (and on an object of that name).
    public static T Find<T>(string name = null) where T : Component
    {
        // Inactive objects and Root itself are searched, depth first. Returns null when nothing
        // matches.
        foreach (T c in Root.transform.GetComponentsInChildren<T>(true))
            if (name == null || c.gameObject.name == name) return c;
        return null;
    }

    // ---- entering the race as the game does ----

    // From the garage: the player owns the car (the free first car), has done the race tutorial and seen the one-time
    // random box guide (unless told otherwise), then the garage's play button loads the race scene (scene_dalligo, or
    // scene_dalligo_maximum when mode is 1) through ChagoMainLogic and TransitionManager.
    public static void Enter(int car = 1, bool tutorialDone = true, int mode = 0, bool guideSeen = true)
    {
        AppGlobal ag = AppGlobal.self;
        // Bought only when not yet owned, so entering again with the same car buys nothing.
        if (!ag.IsPurchasedCar(car)) ag.BuyCarByGem(car, true);
        ag.SetSelectCar(car);
        if (tutorialDone) ag.CompleteTutorial();
        if (guideSeen) ag.SetCompleteGuide(GUIDE_TYPE.RANDOMBOX);
        ag.gameMode = mode;
        // Only mode 1 picks the maximum scene; every other mode loads scene_dalligo.
        string scene = mode == 1 ? "scene_dalligo_maximum" : "scene_dalligo";

        // Uses the garage's play button when the garage is built and the button is active in the
        // hierarchy. Otherwise the scene is loaded straight through TransitionManager.
        ChagoPlayButtonLogic play = GarageScene.Root == null ? null : GarageScene.Get<ChagoPlayButtonLogic>("PlayButton");
        if (play != null && play.gameObject.activeInHierarchy) play.SendMessage("OnClick");
        else TransitionManager.Instance.LoadScene(scene, true);
        // Up to 10 s for the scene to load and RunMainLogic to register itself.
        EngineHost.RunUntil(() => Application.loadedLevelName == scene && RunMainLogic.self != null, 10f);
        // This frame runs the scene's Start methods, RunTrackLogic's clock seeding among them. The
        // fixed seed must come after it, or Start would overwrite it.
        EngineHost.Frame();
        UnityEngine.Random.seed = 7;   // RunTrackLogic.Start seeds Random from the clock: a fixed seed keeps a test's race the same
    }

    // The start of a race: the game-info popup comes up, its start button closes it, then the count-down runs to START.
    public static void Go()
    {
        PitinRewardInfoWindowLogic info = RunMainLogic.self.objectPitinRewardInfoWindow;
        // Each step waits up to 10 s.
        EngineHost.RunUntil(() => info.objectGameInfoPopup.activeSelf, 10f);
        info.ButtonGameInfoGameStart();
        EngineHost.RunUntil(() => RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.START, 10f);
    }

    // A parked item of RunTrackLogic's pool (the last one of that name) put on the road in the car's lane, distance
    // ahead of its forward ray, as the track generator places items.
    public static GameObject PutAhead(string name, float distance)
    {
        Transform pool = RunTrackLogic.self.parentCloneItem;
        GameObject item = null;
        // Searched from the last child back, so the most recently parked clone of that name is
        // taken. With none, item stays null and the reparenting below throws.
        for (int i = pool.childCount - 1; i >= 0 && item == null; i--)
            if (pool.GetChild(i).name == name) item = pool.GetChild(i).gameObject;
        Transform ray = RunCarLogic.self.raycaster;
        Vector3 p = ray.position + ray.forward * distance;
        // 0.2 above the ground, turned the way the ray points, so the item sits in the lane the
        // car drives.
        p.y = 0.2f;
        // Moved out of the inactive pool under the active track, so it can be hit and is updated
        // again.
        item.transform.parent = RunTrackLogic.self.transform;
        item.transform.position = p;
        item.transform.rotation = ray.rotation;
        // Scale back to one, since a clone taken earlier was left at zero.
        item.transform.localScale = Vector3.one;
        return item;
    }

    // The item put a few units ahead once the road ahead is clear of the track's own items, and frames until the car's
    // forward ray has taken it (its scale set to zero).
    public static GameObject Hit(string name)
    {
        Transform ray = RunCarLogic.self.raycaster;
        // 1 << 10 masks layer 10 only. Waits up to 20 s for 12 units ahead to be clear, so the new
        // item is the first thing the ray meets.
        EngineHost.RunUntil(() => Physics.RaycastAll(ray.position, ray.forward, 12f, 1 << 10).Length == 0, 20f);
        // 3 units ahead, well inside the cleared 12.
        GameObject item = PutAhead(name, 3f);
        // Zero scale is the sign of a take. After 2 s the item is returned, taken or not.
        EngineHost.RunUntil(() => item.transform.localScale == Vector3.zero, 2f);
        return item;
    }

    // Drives on until the car has stopped at the pit and the machine's reels spin (it takes 2.1 s to come up).
    public static bool DriveToPit(float maxSeconds = 120f)
    {
        bool arrived = EngineHost.RunUntil(() => RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.PITIN, maxSeconds);
        // 2.5 s covers the machine's 2.1 s to come up. The return tells whether PITIN came at all
        // within maxSeconds.
        EngineHost.RunSeconds(2.5f);
        return arrived;
    }

    // Stops the reels one tap each, where the spin has brought each one: symbol n shows when the reel's angle is in
    // n*90..n*90+90 degrees.
    public static void StopReels(params int[] symbols)
    {
        for (int i = 0; i < symbols.Length; i++)
        {
            // The angle sits at the middle of the band, n*90+45: symbol 2 sits at 225, 45 degrees
            // from either edge, so a small turn before the tap registers still shows symbol n.
            RunMainLogic.self.pitMachineLogic.slotList[i].transform.localRotation = Quaternion.Euler(symbols[i] * 90f + 45f, 0f, 0f);
            TapScreen();
            // 0.6 s after each tap before the next reel is set.
            EngineHost.RunSeconds(0.6f);
        }
    }

    // A tap at the screen centre, where the pit machine's button sits while it is up.
    public static void TapScreen(TouchPhase phase = TouchPhase.Began)
    {
        // Integer halves: a 1280x720 screen taps (640, 360). The touch is read in the one frame
        // run after it.
        EngineHost.SetTouches(new Touch { phase = phase, position = new Vector2(Screen.width / 2, Screen.height / 2) });
        EngineHost.Frame();
    }

    // A one-finger swipe across the screen: began, moved by dx/dy pixels, ended.
    public static void Swipe(float dx, float dy = 0f)
    {
        // One frame per phase, so each is seen by its own Update.
        Vector2 from = new Vector2(Screen.width / 2, Screen.height / 2), to = new Vector2(from.x + dx, from.y + dy);
        EngineHost.SetTouches(new Touch { phase = TouchPhase.Began, position = from });
        EngineHost.Frame();
        EngineHost.SetTouches(new Touch { phase = TouchPhase.Moved, position = to });
        EngineHost.Frame();
        EngineHost.SetTouches(new Touch { phase = TouchPhase.Ended, position = to });
        EngineHost.Frame();
    }

    // ---- the scene ----

    public static void Build(bool maximum = false)
    {
        // Root stays inactive while fields are wired, so no Awake runs until it is switched on at
        // the end.
        Root = Node(null, maximum ? "scene_dalligo_maximum" : "scene_dalligo");
        Root.SetActive(false);
        Node(null, "FingerGestures").AddComponent<FingerGestures>();   // its own root: it outlives scene loads

        Node(Root, "Main Light").AddComponent<Light>();
        Node(Root, "Lens Light");
        Node(Root, "Snowfall");

        RunMainLogic main = Add<RunMainLogic>(Root, "RunMainLogic");
        RunCarLogic car = BuildCar(Root);
        // While Root is inactive, Camera.main does not see the rig's camera, though it is already
        // tagged. The fallback Find, which includes inactive objects, returns it.
        Camera gameCamera = Camera.main == null ? Find<Camera>("Main Camera") : Camera.main;
        RunTrackLogic track = BuildTrack(Root, car);

        GameObject ui = Node(Root, "UI Root");
        Camera uiCamera = Add<Camera>(ui, "UICamera");
        GameObject hud = Node(ui, "HUD");
        hud.AddComponent<UIPanel>();
        GameObject popups = Node(ui, "Popups");

        // Gauges before the booster, since BuildBooster reads the booster gauge's slider and the
        // tutorial reads the score fly-in's follower.
        BuildGauges(hud, car, gameCamera, uiCamera);
        BoosterButtonLogic booster = BuildBooster(hud, car);
        main.klaxonBtnWindow = Auto(Add<KlaxonButtonLogic>(hud, "KlaxonWindow"), "objectAlert");
        GameObject alert = main.klaxonBtnWindow.objectAlert;
        // Tweens are added disabled so they do not play when the root is switched on.
        alert.AddComponent<TweenPosition>().enabled = false;
        alert.AddComponent<TweenColor>().enabled = false;
        alert.AddComponent<KlaxonAlertLogic>();

        main.objectLButton = Button<DalligoLButtonLogic>(hud, "LButton");
        main.objectLButton.go = main.objectLButton.gameObject;
        main.objectRButton = Button<DalligoRButtonLogic>(hud, "RButton");
        main.objectRButton.go = main.objectRButton.gameObject;

        GameObject steeringPanel = Node(hud, "SteeringPanel");
        steeringPanel.AddComponent<UIPanel>();
        GameObject steering = Add<SteeringWindowLogic>(steeringPanel, "Steering").gameObject;
        steering.AddComponent<TweenPosition>().enabled = false;
        MapWindowLogic map = Auto(Add<MapWindowLogic>(hud, "Map"));
        map.spriteEvent = Children<UISprite>(map.gameObject, "Event", 4);

        main.objectPitinRewardBoard = Auto(Add<PitinRewardBoardLogic>(hud, "PitinRewardBoard"));
        main.objectPitinRewardBoard.objectRewardImage = Children(main.objectPitinRewardBoard.gameObject, "RewardImage", 2, true);
        main.objectIngameMissionBoard = Auto(Add<IngameMissionBoardLogic>(hud, "IngameMissionBoard"));
        main.objectBoostLabel = Add<UILabel>(hud, "BoostLabel", false).gameObject;
        main.objectPauseBtn = Auto(Add<PauseButtonLogic>(hud, "PauseButton"), "menuWindow");
        Button<DalligoResumeButtonLogic>(main.objectPauseBtn.menuWindow, "ResumeButton");
        GameObject giveup = Node(popups, "GiveupWindow", false);   // the give-up confirmation, opened from the pause menu
        Auto(Button<DalligoGiveupButtonLogic>(giveup, "GiveupButton")).parentWindow = giveup;
        Auto(Add<DalligoTipLogic>(hud, "Tip"), "objectPitMachineTipButton");

        // This order is needed. The end windows take the shop, package and mission button made by
        // BuildMissions. The tutorial takes the pit machine, reward effect and event window made
        // by BuildPit and BuildEvent.
        BuildMissions(main, hud, popups);
        // BuildPit puts the info window beside the reward board, which must already exist.
        BuildPit(main, car, gameCamera, steering);
        BuildEvent(main, hud, car);
        BuildTutorial(main, popups, car, booster);
        BuildEndWindows(main, car, popups, maximum);

        main.prefabCount = Prefab("Effect/Count");
        main.eventResultEffect = Auto(Add<EventResultEffectLogic>(hud, "EventResultEffect"), "effectGo");
        main.maximumFinishWindow = Auto(Add<MaximumFinishWindowLogic>(popups, "MaximumFinishWindow"), "go");
        // The challenge window exists only in the maximum scene.
        if (maximum) BuildChallenge(popups);

        InputManager input = Add<InputManager>(Root, "InputManager");
        input.carLogic = car;
        input.boosterButton = booster.gameObject;
        // Needs the pit machine that BuildPit made.
        input.pitMachine = main.pitMachineLogic.gameObject;
        input.shieldButton = Node(hud, "ShieldButton");
        input.klaxonButton = main.klaxonBtnWindow;
        input.UICamera = uiCamera;

        car.transform.localPosition = new Vector3(0f, 0f, -150f);   // the start line, behind the start track's items
        // Switching on last runs every Awake with its fields already set.
        Root.SetActive(true);
    }

    // The car root follows the track path (PathMove); lanes are its pivots, the controller carries the real car,
    // the forward ray and the magnet point; the camera rig rides behind it.
    static RunCarLogic BuildCar(GameObject root)
    {
        RunCarLogic car = Add<RunCarLogic>(root, "DalligoCar");
        car.gameObject.AddComponent<PathMove>();
        // Lanes sit 0.9 either side of the centre. The controller starts on the centre pivot, and
        // a lane change moves it to another pivot.
        car.pivotL = At(car.gameObject, "PivotL", -0.9f, 0f, 0f).transform;
        car.pivotC = At(car.gameObject, "PivotC", 0f, 0f, 0f).transform;
        car.pivotR = At(car.gameObject, "PivotR", 0.9f, 0f, 0f).transform;
        car.controller = At(car.pivotC.gameObject, "Controller", 0f, 0f, 0f).transform;
        car.raycaster = At(car.controller.gameObject, "Raycaster", 0f, 0.3f, 0f).transform;
        At(car.controller.gameObject, "MagneticPoint", 0f, 0.3f, 0f);
        car.normalTracker = At(car.gameObject, "NormalTracker", 0f, 0f, 0f).transform;
        // The camera looks at a point 1 up and 2 ahead of the car root, from 3 up and 3.7 behind.
        car.cameraTargetLogic = At(car.gameObject, "CameraTarget", 0f, 1f, 2f).AddComponent<CameraTargetLogic>();

        car.cameraPosition = At(car.gameObject, "CameraPositionParent", 0f, 0f, 0f);
        // The event window shakes this parent (see BuildEvent).
        car.cameraPosition.AddComponent<ShakeCamera>();
        SmoothFollow follow = At(car.cameraPosition, "CameraPosition", 0f, 3f, -3.7f).AddComponent<SmoothFollow>();
        follow.target = car.cameraTargetLogic.transform;
        GameObject cam = At(follow.gameObject, "Main Camera", 0f, 0f, 0f);
        // Tagged so it becomes Camera.main once the root is active.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        CameraEffectLogic effect = cam.AddComponent<CameraEffectLogic>();
        effect.transformCameraEffect = At(cam, "CameraEffect", 0f, 0f, 0f).transform;
        // One placeholder serves all three effects.
        effect.prefabEruptionCloud = effect.prefabWind = effect.prefabStars = Prefab("Effect/Effect");

        car.prefabTrapBreak = car.prefabEventBreak = car.prefabEventBreak2 = car.prefabEventBreak3 = Prefab("Effect/Effect");
        // Fields are set on the loaded templates, so every clone a race makes of them carries
        // them.
        WireCarPrefabs();
        return car;
    }

    // The car prefabs' own CarLogic fields (Dalligo/Car/car<id><grade>: every car and look a race can load).
    static void WireCarPrefabs()
    {
        GameObject fx = Prefab("Effect/Effect");
        for (int id = 0; id < AppGlobal.MAX_CAR; id++)
            for (int grade = 0; grade < AppGlobal.MAX_GRADE; grade++)
            {
                // Id and grade are joined with no separator: car 4 at grade 4 loads Car/car44.
                GameObject prefab = Prefab("Car/car" + id + grade);
                // A combination with no prefab is skipped.
                if (prefab == null) continue;
                CarLogic c = prefab.GetComponent<CarLogic>();
                c.prefabCoinEffect = c.prefabItemEffect = c.prefabEnergyEffect = c.prefabBoosterRear = c.prefabDust = fx;
                c.prefabDemage = c.prefabWingL = c.prefabWingR = c.prefabCloud = c.prefabCarWind = c.prefabShadow = fx;
                c.prefabShield = c.prefabMagnetic = c.prefabChargeParts = c.prefabPitinBreak = c.prefabPitinAssem = fx;
                c.prefabBoosterStartEffect = new GameObject[] { fx, fx, fx };
                c.prefabBoosterEffect = Prefab("Effect/BoosterEffect");
                c.prefabBoosterWingL = Prefab("Effect/BoosterWingL");
                c.prefabBoosterWingR = Prefab("Effect/BoosterWingR");
                c.prefabTrail = Prefab("Effect/Trail");
            }
    }

    // RunTrackLogic's inspector: the track pieces (the same placeholder for the three looks of a kind), the items, and
    // the two pools it parks its clones in (kept inactive, so parked clones are neither hit nor updated).
    static RunTrackLogic BuildTrack(GameObject root, RunCarLogic car)
    {
        RunTrackLogic t = Add<RunTrackLogic>(root, "RunTrackLogic");
        t.carLogic = car;
        t.parentCloneTrack = Node(root, "TrackPool", false).transform;
        t.parentCloneItem = Node(root, "ItemPool", false).transform;

        // Both look fields get one and the same array of three identical entries, so a change to
        // an element through either shows through the other.
        t.prefabTrackN00 = t.prefabTrackN01 = Three("Track/TrackN0");
        t.prefabTrackN10 = t.prefabTrackN11 = Three("Track/TrackN1");
        t.prefabTrackN20 = t.prefabTrackN21 = Three("Track/TrackN2");
        t.prefabTrackE00 = t.prefabTrackE01 = Three("Track/TrackE0");
        t.prefabTrackW00 = t.prefabTrackW01 = Three("Track/TrackW0");
        t.prefabTrackStart = Three("Track/TrackStart");
        t.prefabTrackPitin = Prefab("Track/TrackPitin");
        t.prefabTrackStartTutorial = Prefab("Track/TrackStartTutorial");
        t.prefabTrackE0Tutorial = Prefab("Track/TrackE0Tutorial");
        t.prefabTrackN0Tutorial = Prefab("Track/TrackN0Tutorial");
        t.prefabTrackN01Tutorial = Prefab("Track/TrackN01Tutorial");

        // Three bolt kinds, in order 0..2.
        t.prefabBolt = new GameObject[] { Prefab("Item/Bolt0"), Prefab("Item/Bolt1"), Prefab("Item/Bolt2") };
        t.prefabCoin0 = Prefab("Item/Coin0");
        t.prefabBattery = t.prefabXBattery2L = t.prefabXBattery2R = Prefab("Item/Battery");
        t.prefabXBatteryMoveC = t.prefabXBatteryMoveL = t.prefabXBatteryMoveR = Prefab("Item/Battery");
        t.prefabTire = Prefab("Item/Tire");
        t.prefabMotor = Prefab("Item/Motor");
        t.prefabWing = Prefab("Item/Wing");
        t.prefabBomb = Prefab("Item/Bomb");
        t.prefabCloud = Prefab("Item/Cloud");
        t.prefabRandomBox = Prefab("Item/RandomBox");
        t.prefabTrap0 = Prefab("Item/Trap0");
        t.prefabTrap1 = Prefab("Item/Trap1");
        t.prefabTrap2 = Prefab("Item/item_signal01a");
        t.prefabTrap3 = Prefab("Item/item_signal01c");
        t.prefabTrap4 = Prefab("Item/item_signal01d");
        t.prefabTrap5 = Prefab("Item/item_signal02a");
        t.prefabTrapTutorial = Prefab("Item/TrapTutorial");
        t.prefabBus = Prefab("Item/Bus");
        t.prefabSpecialTiles = new GameObject[] { Prefab("Item/special_tile0"), Prefab("Item/special_tile1") };

        GameObject dust = Prefab("Effect/Effect");
        // Dust goes onto the loaded trap templates. Traps 3 and 4 keep their logic on a child
        // named Door; if that child is absent, Find returns null and the GetComponent call throws.
        t.prefabTrap2.GetComponent<TrapAILogic>().objectDust = dust;
        t.prefabTrap5.GetComponent<TrapAILogic>().objectDust = dust;
        t.prefabTrap3.transform.Find("Door").GetComponent<TrapDoorLAILogic>().objectDust = dust;
        t.prefabTrap4.transform.Find("Door").GetComponent<TrapDoorRAILogic>().objectDust = dust;
        return t;
    }

    // Speed, score, coins, the three energy gauges with their warnings, the booster gauge and the HUD fly-ins.
    static void BuildGauges(GameObject hud, RunCarLogic car, Camera gameCamera, Camera uiCamera)
    {
        car.speedWindowLogic = Auto(Add<SpeedWindowLogic>(hud, "Speed"));
        car.scoreWindowLogic = Auto(Add<ScoreWindowLogic>(hud, "Score"));
        car.scoreWindowLogic.objectMultipleValue.AddComponent<UILabel>();
        car.coinGuageWindowLogic = Auto(Add<CoinGuageWindowLogic>(hud, "CoinGauge"));
        car.batteryGuageWindowLogic = Auto(Add<BatteryGuageWindowLogic>(hud, "BatteryGauge"), "goRecoveryEffect");
        car.motorGuageWindowLogic = Auto(Add<MotorGuageWindowLogic>(hud, "MotorGauge"), "goRecoveryEffect");
        car.tireGuageWindowLogic = Auto(Add<TireGuageWindowLogic>(hud, "TireGauge"), "goRecoveryEffect");
        car.boosterGuageWindowLogic = Auto(Add<BoosterGuageWindowLogic>(hud, "BoosterGauge"));
        // The count-down fills the energy gauges' bars from empty and empties the booster's from full (half the slider).
        car.batteryGuageWindowLogic.slider.value = car.motorGuageWindowLogic.slider.value = car.tireGuageWindowLogic.slider.value = 0f;
        car.boosterGuageWindowLogic.slider.value = 0.5f;

        car.hudBoosterLogic = Auto(Add<HudBTMLogic>(hud, "HudBooster"), "hudObject");
        car.hudScoreLogic = Auto(Add<HudBTMLogic2>(hud, "HudScore"));
        car.hudScoreLogic.hudObject.AddComponent<UILabel>();
        Follow(car.hudScoreLogic.gameObject, gameCamera, uiCamera);

        WarnningPanelManagerLogic warnings = Add<WarnningPanelManagerLogic>(hud, "Warnings");
        HudBTMLogic4 fly = Auto(Add<HudBTMLogic4>(hud, "HudWarning"));
        // Three fly-ins and three panels, paired by index 0..2. Each panel is given its index and
        // the shared fly-in.
        fly.hudObject = Children(fly.gameObject, "Warning", 3, true);
        Follow(fly.gameObject, gameCamera, uiCamera);
        warnings.objectList = Children(warnings.gameObject, "Warning", 3, false);
        for (int i = 0; i < 3; i++)
        {
            warnings.objectList[i].AddComponent<UIPanel>();
            WarnningPanelLogic panel = warnings.objectList[i].AddComponent<WarnningPanelLogic>();
            panel.hudWarnningLogic = fly;
            panel.index = i;
        }
    }

    static void Follow(GameObject go, Camera gameCamera, Camera uiCamera)
    {
        HudFollowTarget f = go.AddComponent<HudFollowTarget>();
        f.gameCamera = gameCamera;
        f.uiCamera = uiCamera;
    }

    // The booster button: NGUI's slider of the booster gauge tells it of each change (OnValueChange).
    static BoosterButtonLogic BuildBooster(GameObject hud, RunCarLogic car)
    {
        GameObject button = Node(hud, "BoosterButton");
        // NGUI delivers clicks only to objects with a collider.
        button.AddComponent<BoxCollider>();
        BoosterButtonLogic booster = button.AddComponent<BoosterButtonLogic>();
        booster.boosterBtn = button.AddComponent<UIImageButton>();
        booster.slider = car.boosterGuageWindowLogic.slider;
        // The receiver and function name together make NGUI's slider call OnValueChange on this
        // object.
        booster.slider.eventReceiver = button;
        booster.slider.functionName = "OnValueChange";
        return booster;
    }

    // The challenge-mission button and window, the mission success window and the in-race shop and package popups.
    static void BuildMissions(RunMainLogic main, GameObject hud, GameObject popups)
    {
        main.missionWindow = Add<ChallengeMissionContentsLogic>(popups, "ChallengeMissionWindow", false);
        Add<ChallengeMissionWindowLogic>(popups, "ChallengeMission");   // counts the race's challenge missions at the result
        // One item per MISSION_TYPE name. GetValues counts every declared name, so the array grows
        // with the enum.
        main.missionWindow.itemList = new ChallengeMissionItemLogic[Enum.GetValues(typeof(MISSION_TYPE)).Length];
        for (int i = 0; i < main.missionWindow.itemList.Length; i++)
        {
            ChallengeMissionItemLogic item = main.missionWindow.itemList[i] = Add<ChallengeMissionItemLogic>(main.missionWindow.gameObject, "MissionItem" + i);
            // Four reward images and three stars per item.
            item.spriteRewardImage = Children<UISprite>(item.gameObject, "RewardImage", 4);
            item.objectStep = Children(item.gameObject, "Star", 3, false);
            Auto(item, "objectMissionComplete", "objectBtnReward").objectBtnReward.AddComponent<UIButton>();
        }
        main.objectMissionButton = Button<ChallengeMissionButtonLogic>(hud, "ChallengeMissionButton");
        main.objectMissionButton.objectChallengeMissionWindow = main.missionWindow.gameObject;
        main.objectMissionButton.go = main.objectMissionButton.gameObject;
        Auto(main.objectMissionButton, "objectHighLight", "objectDecoMissionClearBoard");

        main.missionSuccessWindow = Auto(Add<ChallengeMissionSucessWindowLogic>(popups, "MissionSuccessWindow"), "baseGo", "popupGo");
        main.missionSuccessWindow.spriteRewardImage = Children<UISprite>(main.missionSuccessWindow.gameObject, "RewardImage", 4);
        main.commonWindow = Auto(Add<DalligoCommonPopup>(popups, "CommonPopup"), "popupGo");
        main.shopWindow = Auto(Add<DalligoShopWindowLogic>(popups, "ShopWindow"), "popupGo");
        for (int i = 0; i < 5; i++)   // gem packs gem0..gem4, each in its own slot
            Auto(Button<DalligoShopBuyButtonLogic>(Node(main.shopWindow.popupGo, "Slot" + i), "BuyButton"), "objectBonus").index = i;
        main.packageNewbieWindow = Auto(Add<DalligoPackageNewbieWindowLogic>(popups, "PackageNewbieWindow"), "popupGo");
        main.packageLuxuryWindow = Auto(Add<DalligoPackageLuxuryWindowLogic>(popups, "PackageLuxuryWindow"), "popupGo");
        main.packageGemWindow = Auto(Add<DalligoPackageGemWindowLogic>(popups, "PackageGemWindow"), "popupGo");
    }

    // The pit machine (in front of the main camera: its button Object001 on layer 12 takes the taps), the reward effect,
    // the reward board's info popups.
    static void BuildPit(RunMainLogic main, RunCarLogic car, Camera gameCamera, GameObject steering)
    {
        // 3 units straight ahead of the game camera, so the screen centre, where TapScreen taps,
        // is on its button.
        GameObject machine = At(gameCamera.gameObject, "PitMachine", 0f, 0f, 3f);
        // Hidden until the pit brings it up.
        machine.SetActive(false);
        // The in-clip lasts 1 s.
        machine.AddComponent<Animation>()["pit_Machine_in"].length = 1f;
        machine.AddComponent<UIButtonPlayAnimation>().clipNames = new string[] { "pit_Machine_in" };
        PitMachineLogic pit = main.pitMachineLogic = machine.AddComponent<PitMachineLogic>();
        pit.steeringWindow = steering;
        pit.prefabRulletEffect = Prefab("Effect/Effect");
        Auto(pit, "objectJackpot").objectBody.AddComponent<Animation>();
        GameObject reels = At(machine, "Reels", 0f, 0f, 0f);
        // Three reels; StopReels sets them by index 0..2.
        pit.slotList = Children(reels, "Slot", 3, true);
        foreach (GameObject slot in pit.slotList) slot.AddComponent<Animation>();
        Node(machine, "PitButton Light").AddComponent<Light>();
        GameObject button = At(machine, "Object001", 0f, 0f, 0f);
        button.layer = 12;
        // A collider so a ray from the tap can hit the button.
        button.AddComponent<BoxCollider>();

        PitinRewardEffectLogic reward = main.pitinRewardEffect = Auto(Add<PitinRewardEffectLogic>(gameCamera.gameObject, "PitinRewardEffect"), "effectGo");
        // Five blank reward textures and three blank count textures.
        reward.txtureRewardList = new Texture[] { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() };
        reward.textureCountList = new Texture[] { new Texture2D(), new Texture2D(), new Texture2D() };

        // The reward board's parent is the HUD. The info window goes beside it, so this must
        // follow the board's creation.
        GameObject ui = main.objectPitinRewardBoard.transform.parent.gameObject;
        PitinRewardInfoWindowLogic info = main.objectPitinRewardInfoWindow = Auto(Add<PitinRewardInfoWindowLogic>(ui, "PitinRewardInfoWindow"), "objectGameInfoPopup", "objectRewardPopup");
        info.spriteGameInfoRewardImage = Children<UISprite>(info.objectGameInfoPopup, "RewardImage", 2);
        info.spriteRewardImage = Children<UISprite>(info.objectRewardPopup, "RewardImage", 2);
        info.tweenPosMoveRewardPopup = info.objectRewardPopup.AddComponent<TweenPosition>();
        info.tweenPosMoveRewardPopup.enabled = false;
        Button<UIButton>(info.objectGameInfoPopup, "GameStartButton");   // its onClick: ButtonGameInfoGameStart
    }

    // The rush event window with its Accel and Break buttons.
    static void BuildEvent(RunMainLogic main, GameObject hud, RunCarLogic car)
    {
        DalligoEventWindowLogic ev = Add<DalligoEventWindowLogic>(hud, "EventWindow");
        // The shake moves the camera rig's parent, which carries ShakeCamera.
        ev.objectCameraShake = car.cameraPosition;
        Auto(ev, "objectBreak", "objectAccel", "objectBestEnter");
        ev.gameObject.AddComponent<TweenPosition>().enabled = false;
        ev.objectBreak.AddComponent<UIImageButton>();
        ev.objectBreak.AddComponent<DalligoEventBreakButtonLogic>();
        ev.objectAccel.AddComponent<UIImageButton>();
        ev.objectAccel.AddComponent<DalligoEventAccelButtonLogic>();
        ev.objectScore.AddComponent<UILabel>();
        ev.objectBestEnterScore.AddComponent<UILabel>();
        ev.objectScoreSuccess = Auto(Add<DalligoEventScoreSuccessLogic>(ev.gameObject, "ScoreSuccess"));
        ev.hudScoreLogic = Auto(Add<HudBTMLogic3>(ev.gameObject, "HudScore"));
        ev.hudBestEnterScoreLogic = Auto(Add<HudBTMLogic3>(ev.gameObject, "HudBestEnterScore"));
    }

    // The tooltip window of the race tutorial (and of the one-time random box guide), and the controller choice window.
    static void BuildTutorial(RunMainLogic main, GameObject popups, RunCarLogic car, BoosterButtonLogic booster)
    {
        DalligoTooltipWindowLogic tip = Add<DalligoTooltipWindowLogic>(popups, "TooltipWindow");
        tip.objectNextBtn = Button<DalligoTooltipButtonLogic>(tip.gameObject, "NextButton", false).gameObject;
        Auto(tip, "trComment", "spriteBG", "trArrowSprite", "objectTutorialWing", "objectTutorialEnergy", "objectTutorialKlaxon", "objectTutorialRandomBox");
        // Disabled so it does not play when the root comes on.
        tip.tweenPosArrowSprite.enabled = false;
        BuildTutorialAnimations(main, tip, car, booster);

        GameObject ask = main.objectAskController = Node(popups, "AskControllerWindow", false);
        AskControllerOkButtonLogic ok = Button<AskControllerOkButtonLogic>(ask, "OkButton");
        ok.parentWindow = ask;
        Auto(ok, "objectPintinReadyWindow");
        ButtonControllButonLogic buttons = Button<ButtonControllButonLogic>(ask, "ButtonControl");
        // Both control choices get the same pair of L and R buttons.
        buttons.objectLButton = main.objectLButton.gameObject;
        buttons.objectRButton = main.objectRButton.gameObject;
        Auto(buttons);
        SwipeControllButtonLogic swipe = Button<SwipeControllButtonLogic>(ask, "SwipeControl");
        swipe.objectLButton = main.objectLButton.gameObject;
        swipe.objectRButton = main.objectRButton.gameObject;
        Auto(swipe);
    }

    // What the tutorial's steps show: the booster (steering) button, the gauges, the rush buttons, the klaxon and the pit
    // machine's button, each lifted onto the tooltip's panel while its step shows and put back after.
    static void BuildTutorialAnimations(RunMainLogic main, DalligoTooltipWindowLogic tip, RunCarLogic car, BoosterButtonLogic booster)
    {
        // oriParent is the HUD and tutorialPanel is the tooltip's panel; each step lifts its
        // objects from the first to the second and puts them back.
        Transform hud = booster.transform.parent, panel = Node(tip.gameObject, "TutorialPanel").transform;
        DalligoTutorialStreeringButton steer = tip.objectTutorialStreeringBtn = Add<DalligoTutorialStreeringButton>(tip.gameObject, "TutorialSteering");
        steer.go = Node(steer.gameObject, "Hand", false);
        steer.trSteeringBtn = Node(Node(hud.gameObject, "TutorialSteeringPanel"), "SteeringButton").transform;
        steer.tweenSacleSteeringBtn = steer.trSteeringBtn.gameObject.AddComponent<TweenScale>();
        steer.tweenSacleSteeringBtn.enabled = false;
        steer.trUIObject = booster.transform;
        steer.trHudSprite = Node(hud.gameObject, "TutorialWingSprite").transform;
        steer.boosterBtn = booster;
        steer.oriParent = hud;
        steer.tutorialPanel = panel;
        // Copies the cameras of the score fly-in's follower, so BuildGauges must have run. The
        // target is the car root.
        HudFollowTarget follow = car.hudScoreLogic.GetComponent<HudFollowTarget>();
        steer.hudfollowTarget = steer.gameObject.AddComponent<HudFollowTarget>();
        steer.hudfollowTarget.gameCamera = follow.gameCamera;
        steer.hudfollowTarget.uiCamera = follow.uiCamera;
        steer.hudfollowTarget.target = car.transform;

        DalligoTutorialEnergyLogic energy = tip.objectTutorialEnergyWindow = Add<DalligoTutorialEnergyLogic>(tip.gameObject, "TutorialEnergy");
        energy.trBattery = car.batteryGuageWindowLogic.transform;
        energy.trMotor = car.motorGuageWindowLogic.transform;
        energy.trTire = car.tireGuageWindowLogic.transform;
        energy.oriParent = hud;
        energy.tutorialPanel = panel;

        // Searches Root, so BuildEvent must already have added the window.
        DalligoEventWindowLogic ev = Find<DalligoEventWindowLogic>();
        DalligoTutorialEventLogic rush = tip.objectTutorialEventWindow = Add<DalligoTutorialEventLogic>(tip.gameObject, "TutorialEvent");
        rush.objectAccelBtn = ev.objectAccel;
        rush.accelBtn = ev.objectAccel.GetComponent<UIImageButton>();
        rush.tweenScaleAccel = ev.objectAccel.AddComponent<TweenScale>();
        rush.objectBreakBtn = ev.objectBreak;
        rush.breakBtn = ev.objectBreak.GetComponent<UIImageButton>();
        rush.tweenScaleBreak = ev.objectBreak.AddComponent<TweenScale>();
        rush.tweenScaleAccel.enabled = rush.tweenScaleBreak.enabled = false;
        Auto(rush, "objectAccelAlert", "objectBreakAlert");

        DalligoTutorialKlaxonButton klaxon = tip.objectTutorialKlaxonBtn = Add<DalligoTutorialKlaxonButton>(tip.gameObject, "TutorialKlaxon");
        klaxon.klaxonBtn = main.klaxonBtnWindow;
        klaxon.trKlaxonBtn = main.klaxonBtnWindow.objectklaxonBtn.transform;
        klaxon.tweenScaleKlaxonBtn = main.klaxonBtnWindow.objectklaxonBtn.AddComponent<TweenScale>();
        klaxon.tweenScaleKlaxonBtn.enabled = false;
        klaxon.oriParent = hud;
        klaxon.tutorialPanel = panel;

        DalligoTutorialPitinLogic pit = tip.objectTutorialPitinWindow = Add<DalligoTutorialPitinLogic>(tip.gameObject, "TutorialPitin");
        pit.pitMachine = main.pitMachineLogic;
        pit.pitinRewardEffect = main.pitinRewardEffect;
        // A direct child of the machine; the name must match the one BuildPit gives.
        pit.trPitMachineBtn = main.pitMachineLogic.transform.Find("Object001");
        Auto(pit, "obejctTutorialPitmachineAlert");
    }

    // The continue window, the result window (the maximum one in scene_dalligo_maximum) and their buttons.
    static void BuildEndWindows(RunMainLogic main, RunCarLogic car, GameObject popups, bool maximum)
    {
        ContinuePlayWindowLogic cont = Auto(Add<ContinuePlayWindowLogic>(popups, "ContinuePlayWindow", false));
        cont.spriteMapEvent = Children<UISprite>(cont.gameObject, "MapEvent", 4);
        // The component's own array fixes the number of slots, and each slot gets its item.
        for (int i = 0; i < cont.curPitinRewardItemList.Length; i++)
            cont.curPitinRewardItemList[i] = PitinItem(cont.gameObject, "CurPitinReward" + i);
        cont.nextPitinRewardItem = PitinItem(cont.gameObject, "NextPitinReward");
        main.objectContinuePlay = cont.gameObject;
        // One continue window shared by the shop and two package popups.
        main.shopWindow.continueWindow = main.packageNewbieWindow.continueWindow = main.packageGemWindow.continueWindow = cont;

        GameObject result;
        if (maximum)
        {
            // Both result windows are named ResultWindow and have objectRetry and objectHome
            // children, so the wiring below serves either scene.
            MaximumResultWindowLgoic w = Auto(Add<MaximumResultWindowLgoic>(popups, "ResultWindow", false), "objectOffscreen", "objectJackpot", "objectBestTag", "objectRewardCoin");
            w.objectRetry.AddComponent<UIButton>();
            w.objectHome.AddComponent<UIButton>();
            w.objectRewardCoinValue.AddComponent<UILabel>();
            result = w.gameObject;
        }
        else
        {
            DalligoResultWindowLogic w = Auto(Add<DalligoResultWindowLogic>(popups, "ResultWindow", false), "objectOffscreen", "objectJackpot", "objectBestTag", "objectIngameMissionSuccessTag");
            w.objectRetry.AddComponent<UIButton>();
            w.objectHome.AddComponent<UIButton>();
            w.objectMissionButton = main.objectMissionButton;
            for (int i = 0; i < w.objectPitinItemList.Length; i++)
                w.objectPitinItemList[i] = PitinItem(w.gameObject, "PitinReward" + i);
            result = w.gameObject;
        }
        result.AddComponent<TweenPosition>().enabled = false;
        GameObject invite = Node(popups, "MaximumModeWindow", false);   // the maximum mode invitation of Retry and Home
        Auto(invite.AddComponent<MaximumModeWindowLogic>());
        Button<MaximumModeOKButtonLogic>(invite, "OkButton");
        // Found by child name, which Auto gives after the field.
        ResultRetryButtonLogic retry = result.transform.Find("objectRetry").gameObject.AddComponent<ResultRetryButtonLogic>();
        retry.objectExit = result.transform.Find("objectHome").gameObject;
        retry.objectMaximumModeWindow = invite;
        // Home and Retry each hold the other and the invitation.
        MenuHomeButtonLogic home = retry.objectExit.AddComponent<MenuHomeButtonLogic>();
        home.objectRetry = retry.gameObject;
        home.objectMaximumModeWindow = invite;
        Button<RetryButtonLogic>(result, "RetryLegacyButton");
        // The same window for the race logic and the car.
        main.objectDalligoResultWindow = car.objectDalligoResultWindow = result;
    }

    // The maximum scene's older challenge window: a random car for a gem (MaximumChallengeButtonLogic).
    static void BuildChallenge(GameObject popups)
    {
        GameObject window = Node(popups, "MaximumChallengeWindow");
        MaximumChallengeButtonLogic c = Button<MaximumChallengeButtonLogic>(window, "ChallengeButton");
        c.obectWindow = window;
        Auto(c);
        c.objectGiveup.AddComponent<UIButton>();
        c.objectCarBox.AddComponent<MeshRenderer>();
        c.objectCarBox.AddComponent<MaximumCarDesolve>();
        c.objectCar.AddComponent<UISprite>();
        c.objectCamera.AddComponent<TweenRotation>().enabled = false;
        c.objectLight.AddComponent<Light>();
        // Five grade marks, indexed by the grade digit of the chosen car's sprite.
        c.objectGradeList = Children(window, "Grade", 5, false);
    }

    static ResultPitinItemLogic PitinItem(GameObject parent, string name)
    {
        ResultPitinItemLogic item = Auto(Add<ResultPitinItemLogic>(parent, name));
        item.spriteRewardImage = Children<UISprite>(item.gameObject, "RewardImage", 2);
        return item;
    }

    // ---- building blocks ----

    // A child at that local position (Node keeps the new object's world position, as Unity's parent setter does).
    static GameObject At(GameObject parent, string name, float x, float y, float z)
    {
        GameObject go = Node(parent, name);
        // Local values are set after parenting. Node keeps the world position, so without these
        // the child would stay where it was made instead of sitting at x, y, z under the parent.
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localRotation = Quaternion.identity;
        return go;
    }

    static GameObject Prefab(string path)
    {
        // Null when nothing is at the path or it is not a GameObject. WireCarPrefabs relies on the
        // null to skip.
        return Resources.Load("Dalligo/" + path) as GameObject;
    }

    static GameObject[] Three(string path)
    {
        // One load, with the same template in all three slots.
        GameObject p = Prefab(path);
        return new GameObject[] { p, p, p };
    }
}
