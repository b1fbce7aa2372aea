/*
 * Builds the garage scene for tests as a tree of GameObjects under one Root. Scenes is the hook
 * the host calls with a scene name, and Build creates every part through the Build helpers and the
 * building blocks Node, Add, Button, Window, Children and Auto. Root is the shared state: Get
 * searches under it, and StartReturning and DragCarouselTo drive a running game through it, so
 * Build must have run first. Auto and Make use reflection to fill public fields that are still
 * null, so a field wired by hand before Auto keeps its value, while a field Auto made and later
 * set by hand is replaced.
 */
using System;
using System.Reflection;
using UnityEngine;

// Plays the scene file of scene_chago: builds the garage's object graph, each component with the inspector fields its
// code reads. Built under an inactive root and switched on at the end, so every Awake finds its fields wired (as
// Unity loads a scene); the popups' windows and the main tabs other than the garage tab start inactive.
// Auto fills a component's public widget fields (UILabel, UISprite, UISlider, UIButton, GameObject, Transform...)
// that are still null with a child named after the field; game components are wired by hand.
public static class GarageScene
{
    /// <summary>
    /// Set each time Build runs, and Build itself destroys no earlier tree. It is null until the
    /// first Build, so calling Get before then throws.
    /// </summary>
    public static GameObject Root { get; private set; }

    // The host's scene hook: GameHost.NewGame(GarageScene.Scenes).
    public static void Scenes(string name)
    {
        // Only the exact, case-sensitive name scene_chago builds anything; any other name returns
        // without touching Root.
        if (name == "scene_chago") Build();
    }

    // The first component of that type in the scene, inactive objects included (and on an object of that name).
    public static T Get<T>(string name = null) where T : Component
    {
        // GetComponentsInChildren with true includes Root itself and inactive objects, in
        // hierarchy order. With several matches, the one under the earlier-built branch wins. For
        // example, Get<ChagoPlayButtonLogic>() returns the title window's PlayButton, not the
        // tutorial popup's, because MainWindow is built before Popups. Both objects are named
        // PlayButton, so the name filter cannot tell them apart.
        foreach (T c in Root.transform.GetComponentsInChildren<T>(true))
            if (name == null || c.gameObject.name == name) return c;
        // Null when nothing matches, including when an object has the name but not the type.
        return null;
    }

    // A returning player's garage, where the tests of the garage's jobs start: a save owning that car, today's
    // attendance taken, the race tutorial and the three garage guides done (so the start sequence opens nothing);
    // then a start through the title into this scene, and its first second.
    public static void StartReturning(int car = 0)
    {
        // The save edits below go through AppGlobal.self after NewGame and are stored by
        // SaveDataToStorage before Restart. As a result, the second start, the one the tests use,
        // begins from this save.
        GameHost.NewGame(Scenes);
        AppGlobal ag = AppGlobal.self;
        ag.BuyCarByGem(car, true);
        ag.CompleteTutorial();
        ag.SetCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE);
        ag.SetCompleteGuide(GUIDE_TYPE.UPGRADE_CARLOOK);
        ag.SetCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL);
        ag.AttendanceTime = DateTime.Now;
        ag.SaveDataToStorage();
        GameHost.Restart(Scenes);
        // One second of engine time after the restart, so Awake, Start and the first updates have
        // run before a test's first step.
        EngineHost.RunSeconds(1f);
    }

    // What a drag of the car carousel does: NGUI moves the scroll view's panel, one car at a time to the right,
    // until that car is centred (CarScrollItemLogic then selects it in FixedUpdate).
    public static void DragCarouselTo(int car)
    {
        // Get with no name finds the single scroll view BuildCarousel made, whose child items sit
        // 192 apart in local x.
        Transform view = Get<ChagoCarScrollViewLogic>().transform;
        // Starts one past the currently selected car, so a target equal to or below MyCarTempID
        // makes no step, and the view only ever moves right. For example, with car 0 selected and
        // car 2 asked for, the view goes to x -192, then to -384.
        for (int i = AppGlobal.self.MyCarTempID + 1; i <= car; i++)
        {
            // Setting x to -192*i puts item i, built at local x 192*i, at the view's origin; for
            // car 2, -384 cancels item 2's +384. Each position is absolute, so steps never
            // accumulate.
            view.localPosition = new Vector3(-192f * i, 0f, 0f);
            // Three frames per step, so each intermediate car stays centred for more than one
            // update before the view moves on.
            EngineHost.RunFrames(3);
        }
    }

    public static void Build()
    {
        // A null parent leaves Root at the top level of the scene.
        Root = Node(null, "scene_chago");
        // Every object created below inherits this inactive state, even those created active,
        // until the last step of Build.
        Root.SetActive(false);
        // ChagoMainLogic, the input manager and the car root hang directly from Root, outside UI
        // Root and its scale.
        ChagoMainLogic cml = Add<ChagoMainLogic>(Root, "ChagoMainLogic");
        Add<ChagoInputManager>(Root, "ChagoInputManager");
        Add<ChagoCarRootLogic>(Root, "ChagoCarRoot");
        GameObject ui = Node(Root, "UI Root");
        ui.transform.localScale = Vector3.one * 0.0015625f;   // 1 unit = 640 px: CarScrollItemLogic reads world x

        // Main panel
        GameObject panel = cml.chagoPanel = Node(ui, "ChagoPanel");
        // The camera sits on Root, not under the UI. Its Camera component is added by hand, since
        // Add attaches only the script, and it renders into the CarTexture widget on the main
        // panel.
        ChagoCameraLogic camera = Add<ChagoCameraLogic>(Root, "ChagoCamera");
        camera.gameObject.AddComponent<Camera>();
        camera.targetTexture = Add<UITexture>(panel, "CarTexture");
        BuildCarousel(panel);
        // Auto fills CarName's own widget fields first. objectCarLName is then set to six inactive
        // children, Name0 to Name5; the Find fetches back the CarName object Add just made.
        Auto(Add<ChagoCarNameWindowLogic>(panel, "CarName")).objectCarLName = Children(panel.transform.Find("CarName").gameObject, "Name", 6, false);
        // For a plain widget, the script goes on the same object, because Add returns the widget,
        // not a new child.
        Add<UILabel>(panel, "CarLevel").gameObject.AddComponent<CarLevelLabelLogic>();
        Add<UISlider>(panel, "CarExp").gameObject.AddComponent<ChagoCarExpLogic>();
        Auto(Add<ChagoCarGradeLogic>(panel, "CarGrade"));
        Add<UILabel>(panel, "BestScore").gameObject.AddComponent<ChagoBestScoreLogic>();
        // objectTimeLable is made by Auto as a bare active child named after the field and only
        // then given its UILabel.
        Auto(Add<DailyMissionWindowLogic>(panel, "DailyMission")).objectTimeLable.AddComponent<UILabel>();
        BuildTopBar(panel);

        ChagoMainWindowLogic main = cml.mainTabLogic = Add<ChagoMainWindowLogic>(panel, "MainWindow");
        GameObject tabs = Node(main.gameObject, "Tabs");
        ChagoMainButtonLogic[] tabButtons = new ChagoMainButtonLogic[4];
        // Tab i follows MAIN_WINDOW_TYPE order, and the assignments below treat indices 0 to 3 as
        // title, skill, mission and option. The object name is the enum value's name plus Tab, and
        // its sprite is chago_tab plus i plus _Show, for example chago_tab1_Show for index 1.
        for (int i = 0; i < 4; i++)
        {
            ChagoMainButtonLogic b = tabButtons[i] = Button<ChagoMainButtonLogic>(tabs, ((ChagoMainWindowLogic.MAIN_WINDOW_TYPE)i) + "Tab");
            b.windowType = (ChagoMainWindowLogic.MAIN_WINDOW_TYPE)i;
            // Button already put a UIButton and a UISprite on the object, so these lookups return
            // those instead of adding more.
            b.titleBtn = b.GetComponent<UIButton>();
            b.spriteBtn = b.GetComponent<UISprite>();
            b.spriteBtn.spriteName = "chago_tab" + i + "_Show";
            b.mainWindow = main;
            b.objectDeco = Node(b.gameObject, "Deco", false);
        }
        main.titleBtnLogic = tabButtons[0];
        main.skillBtnLogic = tabButtons[1];
        main.missionBtnLogic = tabButtons[2];
        main.optionBtnLogic = tabButtons[3];
        main.objectTitleWindow = Node(main.gameObject, "TitleWindow");
        main.objectSkillWindow = Node(main.gameObject, "SkillWindow", false);
        main.objectMissionWindow = Node(main.gameObject, "MissionWindow", false);
        main.objectOptionWindow = Node(main.gameObject, "OptionWindow", false);
        // The windows are filled only after all four exist. BuildTitleWindow also takes the UI
        // root, because the upgrade button's panel field points at it.
        BuildTitleWindow(main.objectTitleWindow, ui);
        BuildSkillWindow(main.objectSkillWindow);
        BuildMissionWindow(main.objectMissionWindow);
        BuildOptionWindow(main.objectOptionWindow);

        // Popups, each on its own panel depth
        GameObject popups = Node(ui, "Popups");
        // Popup depths run 10 for the first select, 20 for attendance and on up by 10 to the exit
        // window at 100. The packages take 110 to 130, and the common message is highest at 150.
        cml.carFirstSelectWindow = BuildFirstSelect(popups);
        // Auto makes the animator, effect and OK button inactive. Check0 to Check4 are added
        // inactive afterwards, and the animator is moved 1000 units left of the window.
        cml.dailyAttendanceWindow = Auto(Window<DailyAttendanceWindowLogic>(popups, "DailyAttendanceWindow", 20, true), "objectAnimator", "objectEffect", "objectOkButton");
        cml.dailyAttendanceWindow.objectCheckList = Children(cml.dailyAttendanceWindow.gameObject, "Check", 5, false);
        cml.dailyAttendanceWindow.objectAnimator.transform.localPosition = new Vector3(-1000f, 0f, 0f);
        cml.TutorialPlayGameWindow = BuildTutorialPlay(popups);
        cml.upgradeCarLookWindow = BuildUpgradeCarLook(popups);
        cml.upgradeCarPerformanceWindow = BuildUpgradeCarPerformance(popups);
        cml.buyCarLevelWindow = Window<ChagoBuyCarLevelWindowLogic>(popups, "BuyCarLevelWindow", 60, false);
        // ScaleAni sets popupGo and scaleAni before Auto runs, so Auto finds both already set and
        // makes no second child for either. The mission success window below keeps the same order.
        cml.buyCarLevelWindow.scaleAni = ScaleAni(cml.buyCarLevelWindow.popupGo = Node(cml.buyCarLevelWindow.gameObject, "Popup", false));
        Auto(cml.buyCarLevelWindow);
        cml.shopWindow = BuildShop(popups);
        cml.carLevelUpWindow = Auto(Window<ChagoLevelUpLogic>(popups, "CarLevelUpWindow", 80, true));
        cml.missionSuccessWindow = Window<ChagoMissionSuccessWindowLogic>(popups, "MissionSuccessWindow", 90, false);
        cml.missionSuccessWindow.scaleAni = ScaleAni(cml.missionSuccessWindow.popupGo = Node(cml.missionSuccessWindow.gameObject, "Popup", false));
        // The three reward images go under popupGo, not the window's own object.
        cml.missionSuccessWindow.spriteRewardImage = Children<UISprite>(cml.missionSuccessWindow.popupGo, "RewardImage", 3);
        Auto(cml.missionSuccessWindow);
        // Auto makes go inactive, and both exit buttons are created inside it afterwards.
        cml.exitAppWindow = Auto(Window<ChagoExitWindowLogic>(popups, "ExitAppWindow", 100, false), "go");
        Button<ChagoExitOk>(cml.exitAppWindow.go, "OkButton");
        // Cancel's objectExitPanel is that same go, which holds both buttons.
        Button<ChagoExitCancel>(cml.exitAppWindow.go, "CancelButton").objectExitPanel = cml.exitAppWindow.go;
        cml.commonMessagePopup = Auto(Window<ChagoCommonPopup>(popups, "CommonMessagePopup", 150, false), "popupGo");
        // btnOkTr and btnCancelTr come from Auto as plain Transform children. Each gets a UIButton
        // here but no collider, unlike objects made through Button.
        cml.commonMessagePopup.btnOkTr.gameObject.AddComponent<UIButton>();
        cml.commonMessagePopup.btnCancelTr.gameObject.AddComponent<UIButton>();
        cml.packageNewbieWindow = Auto(Window<ChagoPackageNewbieWindowLogic>(popups, "PackageNewbieWindow", 110, false), "popupGo");
        cml.packageLuxuryWindow = Auto(Window<ChagoPackageLuxuryWindowLogic>(popups, "PackageLuxuryWindow", 120, false), "popupGo");
        cml.packageGemWindow = Auto(Window<ChagoPackageGemWindowLogic>(popups, "PackageGemWindow", 130, false), "popupGo");

        // ScrollPopup sits directly on the UI root, outside Popups, and has no panel of its own.
        ScrollPopup scroll = cml.scrollPopup = Add<ScrollPopup>(ui, "ScrollPopup");
        scroll.labelComment = Add<UILabel>(scroll.gameObject, "Comment");
        scroll.localizeComment = scroll.labelComment.gameObject.AddComponent<UILocalize>();
        scroll.trComment = scroll.labelComment.transform;

        // The popup background starts inactive, carrying its sprite and the panel kept in bgPanel;
        // Waiting also starts inactive.
        cml.bgSprite = Node(ui, "PopupBG", false);
        cml.bgSprite.AddComponent<UISprite>();
        cml.bgPanel = cml.bgSprite.AddComponent<UIPanel>();
        cml.objectWaiting = Node(ui, "Waiting", false);
        // Built last, because the guide finds objects by path in the title window and in
        // UpgradeCarPerformanceWindow, which must already exist.
        BuildGuide(ui, main);

        // Once the root is active, Awake runs on every active object. Objects created inactive
        // wait until something activates them.
        Root.SetActive(true);
    }

    static void BuildCarousel(GameObject panel)
    {
        ChagoCarScrollViewLogic view = Add<ChagoCarScrollViewLogic>(panel, "CarScrollView");
        // Always six items; item i sits at local x 192*i (0, 192, up to 960), the spacing that
        // DragCarouselTo undoes.
        view.itemList = new CarScrollItemLogic[6];
        for (int i = 0; i < 6; i++)
        {
            CarScrollItemLogic item = view.itemList[i] = Add<CarScrollItemLogic>(view.gameObject, "CarItem" + i);
            item.index = i;
            item.tr = item.transform;
            item.tr.localPosition = new Vector3(i * 192f, 0f, 0f);
            item.boxCollider = item.gameObject.AddComponent<BoxCollider>();
            item.scrollLogic = view;
            // Car is a child of its own, separate from item.tr, and carries the Glow sprite.
            item.childTr = Node(item.gameObject, "Car").transform;
            item.spriteGlow = Add<UISprite>(item.childTr.gameObject, "Glow");
        }
    }

    static void BuildTopBar(GameObject panel)
    {
        GameObject bar = Node(panel, "TopBar");
        // objectEventPopup starts inactive on both currency buttons.
        Auto(Button<ChagoCoinButtonLogic>(bar, "CoinButton"), "objectEventPopup");
        Auto(Button<ChagoCashButtonLogic>(bar, "CashButton"), "objectEventPopup");
        Auto(Button<ChagoItemButtonLogic>(bar, "ItemButton"));
        Button<DailyAttendanceButtonLogic>(bar, "DailyAttendanceButton");
        ChagoPackageNewbieButtonLogic newbie = Button<ChagoPackageNewbieButtonLogic>(bar, "PackageNewbieButton");
        // These fetch the UIButton and BoxCollider that Button added, before Auto runs, so Auto
        // leaves them as they are. The luxury button below is wired the same way.
        newbie.button = newbie.GetComponent<UIButton>();
        newbie.btnCollider = newbie.GetComponent<Collider>();
        Auto(newbie);
        ChagoPackageLuxuryButtonLogic luxury = Button<ChagoPackageLuxuryButtonLogic>(bar, "PackageLuxuryButton");
        luxury.button = luxury.GetComponent<UIButton>();
        luxury.btnCollider = luxury.GetComponent<Collider>();
        Auto(luxury);
    }

    static void BuildTitleWindow(GameObject window, GameObject ui)
    {
        GameObject stats = Node(window, "Stats");
        // All four bars share the Stats parent, which the performance guide later records as their
        // original parent.
        Stat<ChagoStatSpeedLogic>(stats, "Speed");
        Stat<ChagoStatBatteryLogic>(stats, "Battery");
        Stat<ChagoStatMotorLogic>(stats, "Motor");
        Stat<ChagoStatTireLogic>(stats, "Tire");
        GameObject opens = Node(window, "StatsOpen");
        // Open buttons follow CAR_UPGRADE_TYPE order and are named after the enum value plus Open.
        // The guide later looks up StatsOpen/SPEEDOpen, so that name has to come out of this loop.
        for (int i = 0; i < 4; i++)
        {
            ChagoStatsUpgradeOpenLogic open = Button<ChagoStatsUpgradeOpenLogic>(opens, (ChagoMainLogic.CAR_UPGRADE_TYPE)i + "Open");
            open.upgradeType = (ChagoMainLogic.CAR_UPGRADE_TYPE)i;
            open.upgradeBtn = open.GetComponent<UIButton>();
        }

        ChagoCollectionWindowLogic collection = Add<ChagoCollectionWindowLogic>(window, "Collection");
        GameObject c = collection.gameObject;
        // Button adds the UIButton; the Find on the same name fetches it back for the field.
        Button<ChagoModelLeftButtonLogic>(c, "ModelLeft").leftBtn = c.transform.Find("ModelLeft").GetComponent<UIButton>();
        Button<ChagoModelRightButtonLogic>(c, "ModelRight").rightBtn = c.transform.Find("ModelRight").GetComponent<UIButton>();
        // The upgrade button starts inactive, and its objectUpgradePanel is the whole UI root.
        ChagoUpgradeButtonLogic upgrade = collection.objectUpgradeButton = Button<ChagoUpgradeButtonLogic>(c, "UpgradeButton", false);
        upgrade.upgradeBtn = upgrade.GetComponent<UIButton>();
        upgrade.go = upgrade.gameObject;
        upgrade.objectUpgradePanel = ui;
        ChagoCollectionCarPriceLogic price = collection.objectCarPrice = Add<ChagoCollectionCarPriceLogic>(c, "CarPrice");
        price.go = Button<UIButton>(price.gameObject, "Button", false).gameObject;   // its onClick: ClickPurcahseCarButton
        Auto(price, "objectOffscreen");
        ChagoMandlgoButtonLogic mandlgo = Auto(Button<ChagoMandlgoButtonLogic>(c, "MandlgoButton"), "objectOffscreen");
        collection.objectMandlgoButton = mandlgo.gameObject;
        // The slot parent starts inactive. Each Car i carries its sprite on itself and has a Lock
        // child whose index is set to i after Auto.
        GameObject slots = Node(c, "CollectionWindow", false);
        for (int i = 0; i < 6; i++)
        {
            ChagoCollectionCarLogic car = Add<ChagoCollectionCarLogic>(slots, "Car" + i);
            car.slotIndex = i;
            car.carSprite = car.gameObject.AddComponent<UISprite>();
            Auto(Add<ChagoCollectionLockLogic>(car.gameObject, "Lock")).index = i;
        }
        // The collection button is given the same mandlgo, upgrade and slot objects the collection
        // window holds, so both refer to one set.
        ChagoCollectionButtonLogic open2 = Button<ChagoCollectionButtonLogic>(window, "CollectionButton");
        open2.objectMandlgoButton = mandlgo.gameObject;
        open2.objectUpgradeButton = upgrade.gameObject;
        open2.objectCollectionWindow = slots;
        Auto(open2, "objectTitleLabel1");

        // This is the PlayButton that Get<ChagoPlayButtonLogic>() returns, ahead of the tutorial
        // popup's.
        Auto(Button<ChagoPlayButtonLogic>(window, "PlayButton"), "objectOffscreen");
    }

    static void BuildSkillWindow(GameObject window)
    {
        // Seven enchant panels, each with an inactive objectMax child made by Auto.
        Auto(Add<EnchantCoin>(window, "EnchantCoin"), "objectMax");
        Auto(Add<EnchantBolt>(window, "EnchantBolt"), "objectMax");
        Auto(Add<EnchantBooster>(window, "EnchantBooster"), "objectMax");
        Auto(Add<EnchantKlaxon>(window, "EnchantKlaxon"), "objectMax");
        Auto(Add<EnchantChargeParts>(window, "EnchantChargeParts"), "objectMax");
        Auto(Add<EnchantMagneticLogic>(window, "EnchantMagneticLogic"), "objectMax");
        Auto(Add<EnchantShieldLogic>(window, "EnchantShieldLogic"), "objectMax");
        // Every child of the skill window must have an objectBtn child, made by Auto from a field
        // of that name. Find is chained without a check, so a child without one makes this loop
        // throw.
        for (int i = 0; i < window.transform.childCount; i++)
            window.transform.GetChild(i).Find("objectBtn").gameObject.AddComponent<UIButton>();
    }

    static void BuildMissionWindow(GameObject window)
    {
        ChagoMissionContentsLogic contents = Add<ChagoMissionContentsLogic>(window, "MissionContents");
        contents.go = contents.gameObject;
        // One mission item per MISSION_TYPE value, however many there are.
        contents.itemList = new ChallengeMissionItemLogic[Enum.GetValues(typeof(MISSION_TYPE)).Length];
        for (int i = 0; i < contents.itemList.Length; i++)
        {
            ChallengeMissionItemLogic item = contents.itemList[i] = Add<ChallengeMissionItemLogic>(contents.gameObject, "MissionItem" + i);
            // Four reward images and three inactive stars per item. Because these arrays are
            // already full, Auto leaves them alone.
            item.spriteRewardImage = Children<UISprite>(item.gameObject, "RewardImage", 4);
            item.objectStep = Children(item.gameObject, "Star", 3, false);
            // Auto makes objectBtnReward an inactive child, and it then gets a UIButton with no
            // collider.
            Auto(item, "objectMissionComplete", "objectBtnReward").objectBtnReward.AddComponent<UIButton>();
        }
    }

    static void BuildOptionWindow(GameObject window)
    {
        // The object Add just made is found back by name to hold its Toggle child; the SoundFX
        // line repeats the pattern.
        Add<ChagoOptionSoundBGM>(window, "SoundBGM").toggleBtn = Add<UIToggle>(window.transform.Find("SoundBGM").gameObject, "Toggle");
        Add<ChagoOptionSoundFX>(window, "SoundFX").toggleBtn = Add<UIToggle>(window.transform.Find("SoundFX").gameObject, "Toggle");
        Auto(Add<ChagoOptionSoundBGM_Slider>(window, "SoundBGMSlider")).objectSlider.AddComponent<UISlider>();
        Auto(Add<ChagoOptionSoundFX_Slider>(window, "SoundFXSlider")).objectSlider.AddComponent<UISlider>();
        Auto(Add<ChagoOptionVibration>(window, "Vibration")).objectToogle.AddComponent<UIToggle>();
        // The sensitivity script sits on the slider's own object.
        Add<UISlider>(window, "Sensitivity").gameObject.AddComponent<ChagoOptionSensitivity_Slider>();
        Button<ChagoOptionViewMoreGame>(window, "ViewMoreGame");
    }

    static ChagoFirstSelectLogic BuildFirstSelect(GameObject popups)
    {
        // Auto makes go inactive, and the three starter cars and the mandlgo button are created
        // inside it.
        ChagoFirstSelectLogic w = Auto(Window<ChagoFirstSelectLogic>(popups, "CarFirstSelectWindow", 10, false), "go");
        Button<ChagoFirstSelectCar0Logic>(w.go, "Car0");
        Button<ChagoFirstSelectCar1Logic>(w.go, "Car1");
        Button<ChagoFirstSelectCar2Logic>(w.go, "Car2");
        Button<ChagoFirstMandlgoButtonLogic>(w.go, "MandlgoButton");
        return w;
    }

    static ChagoTutorialPlayWindowLogic BuildTutorialPlay(GameObject popups)
    {
        // popup and tutorialArrow start inactive, and the tutorial's play button is created inside
        // popup.
        ChagoTutorialPlayWindowLogic w = Auto(Window<ChagoTutorialPlayWindowLogic>(popups, "TutorialPlayWindow", 30, false), "popup", "tutorialArrow");
        w.tutorialPlayBtn = Auto(Button<ChagoPlayButtonLogic>(w.popup, "PlayButton"), "objectOffscreen");
        return w;
    }

    static ChagoUpgradeCarLookLogic BuildUpgradeCarLook(GameObject popups)
    {
        ChagoUpgradeCarLookLogic w = Auto(Window<ChagoUpgradeCarLookLogic>(popups, "UpgradeCarLookWindow", 40, false), "go");
        Auto(Add<ChagoUpgradeNowCarSpriteLogic>(w.go, "NowCar"));
        Auto(Add<ChagoUpgradeNextCarSpriteLogic>(w.go, "NextCar"));
        Add<UILabel>(w.go, "Price").gameObject.AddComponent<ChagoUpgradePriceLabelLogic>();
        Auto(Add<ChagoUpgradeStatSpeedLogic>(w.go, "StatSpeed"));
        Auto(Add<ChagoUpgradeStatBatteryLogic>(w.go, "StatBattery"));
        Auto(Add<ChagoUpgradeStatMotorLogic>(w.go, "StatMotor"));
        Auto(Add<ChagoUpgradeStatTireLogic>(w.go, "StatTire"));
        ChagoUpgradeOkByGemButtonLogic byGem = Button<ChagoUpgradeOkByGemButtonLogic>(w.go, "OkByGem");
        Children<UILabel>(byGem.gameObject, "Label", 3);   // [0] needed level, [2] gem price (read by index)
        Button<ChagoUpgradeOkByCoinButtonLogic>(w.go, "OkByCoin");
        return w;
    }

    static ChagoStatsUpgradeWindowLogic BuildUpgradeCarPerformance(GameObject popups)
    {
        // With selfIsWindow true, Window sets go to the window itself and deactivates it, so the
        // four stat windows hang straight under it.
        ChagoStatsUpgradeWindowLogic w = Window<ChagoStatsUpgradeWindowLogic>(popups, "UpgradeCarPerformanceWindow", 50, true);
        w.objectSpeedWindow = StatUpgrade<ChagoStatsUpgradeSpeedLogic>(w.go, "SpeedWindow");
        w.objectBatteryWindow = StatUpgrade<ChagoStatsUpgradeBatteryLogic>(w.go, "BatteryWindow");
        w.objectMotorWindow = StatUpgrade<ChagoStatsUpgradeMotorLogic>(w.go, "MotorWindow");
        w.objectTireWindow = StatUpgrade<ChagoStatsUpgradeTireLogic>(w.go, "TireWindow");
        return w;
    }

    // A main-screen stat bar: its own transform is the one the performance guide lifts, its scale tween stopped.
    static void Stat<T>(GameObject stats, string name) where T : MonoBehaviour
    {
        // Writes the public fields tr and tweenScale by name. If T lacks either field, GetField
        // returns null and SetValue throws. Auto runs last, so these two values survive, and the
        // tween stays disabled until something enables it.
        T stat = Add<T>(stats, name);
        typeof(T).GetField("tr").SetValue(stat, stat.transform);
        TweenScale tween = stat.gameObject.AddComponent<TweenScale>();
        tween.enabled = false;
        typeof(T).GetField("tweenScale").SetValue(stat, tween);
        Auto(stat);
    }

    static GameObject StatUpgrade<T>(GameObject window, string name) where T : MonoBehaviour
    {
        // Both the window and its objectMax start inactive. The two buttons must come from Auto
        // through fields with exactly these names, since Find is chained without a check. The
        // guide later finds the speed window's pair by the same names.
        T stat = Auto(Add<T>(window, name, false), "objectMax");
        foreach (string button in new[] { "objectUpgradeBtn", "objectRapidUpgradeBtn" })
            stat.transform.Find(button).gameObject.AddComponent<UIButton>();
        return stat.gameObject;
    }

    static ShopWindowLogic BuildShop(GameObject popups)
    {
        ShopWindowLogic shop = Window<ShopWindowLogic>(popups, "ShopWindow", 70, true);
        shop.localizeShopTitle = Add<UILabel>(shop.go, "Title").gameObject.AddComponent<UILocalize>();
        // localizeShopTitle is set before Auto, so it is kept, and the four content objects start
        // inactive. Auto has to run before the slot loop, because the slots are created under
        // objectCashContent and objectCoinContent.
        Auto(shop, "objectCashContent", "objectCoinContent", "objectItemContent", "objectSelectEdgeList");
        Button<ChagoShopCashContentButtonLogic>(shop.go, "CashTab");
        Button<ChagoShopCoinContentButtonLogic>(shop.go, "CoinTab");
        Button<ChagoShopItemContentButtonLogic>(shop.go, "ItemTab");
        Button<UIButton>(shop.go, "CloseButton");
        for (int i = 0; i < 5; i++)
        {
            ChagoShopBuyButtonLogic gem = Auto(Button<ChagoShopBuyButtonLogic>(Node(shop.objectCashContent, "GemSlot" + i), "BuyButton"));
            gem.index = i;
            gem.isGem = true;
            ChagoShopBuyButtonLogic coin = Auto(Button<ChagoShopBuyButtonLogic>(Node(shop.objectCoinContent, "CoinSlot" + i), "BuyButton"));
            // Gem slots use indices 0 to 4 directly, while coin slots count on from
            // ITEM_TYPE.COIN0; slot 3, for example, is COIN0 + 3.
            coin.index = (int)ITEM_TYPE.COIN0 + i;
            coin.isCoin = true;
        }
        Auto(Button<ChagoBoosterBuyButtonLogic>(shop.objectItemContent, "BoosterBuyButton"));
        Auto(Button<ChagoEnhancedPartsBuyButtonLogic>(shop.objectItemContent, "EnhancedPartsBuyButton"));
        Auto(Button<ChagoEnhancedSpeedButtonLogic>(shop.objectItemContent, "EnhancedSpeedBuyButton"));

        // The goods order sheet (left over; nothing in the code opens it): its labels and the OK button on a scaled sheet.
        GameObject sheet = Node(popups, "OrderSheet", false);
        ScaleAni(sheet);
        ShopOrderSheetOkButtonLogic order = Button<ShopOrderSheetOkButtonLogic>(sheet, "OkButton");
        order.objectName = Add<UILabel>(sheet, "Name").gameObject;
        order.objectPhone = Add<UILabel>(sheet, "Phone").gameObject;
        order.objectAddress = Add<UILabel>(sheet, "Address").gameObject;
        order.objectOffScreen = Node(popups, "OrderSheetOffScreen", false);
        return shop;
    }

    static void BuildGuide(GameObject ui, ChagoMainWindowLogic main)
    {
        ChagoGuideLogic guide = Add<ChagoGuideLogic>(ui, "Guide");
        GameObject layer = Node(guide.gameObject, "GuideLayer");
        guide.trComment = Node(guide.gameObject, "Comment", false).transform;
        guide.spriteCommentBG = guide.trComment.gameObject.AddComponent<UISprite>();
        guide.labelComment = Add<UILabel>(guide.trComment.gameObject, "Label");
        guide.objectNextBtn = Button<ChagoGuideButtonLogic>(guide.gameObject, "NextButton").gameObject;
        // Created active through Button and then switched off, and its label child is added
        // afterwards.
        guide.objectNextBtn.SetActive(false);
        guide.trNextBtnLabel = Add<UILabel>(guide.objectNextBtn, "Label").transform;
        guide.spriteBG = Add<UISprite>(guide.gameObject, "GuideBG", false);
        guide.tweenPosArrowSprite = Add<TweenPosition>(guide.gameObject, "Arrow", false);
        guide.trArrowSprite = guide.tweenPosArrowSprite.transform;
        guide.trArrowSprite.gameObject.AddComponent<UISprite>();

        Transform title = main.objectTitleWindow.transform;
        ChagoGuideUpgradePerformanceLogic perf = guide.guideUpgradePerformance = Add<ChagoGuideUpgradePerformanceLogic>(guide.gameObject, "GuidePerformance");
        // Each lookup takes element 0, the single bar Stat made for that type; if there were none,
        // the index would throw.
        perf.speedLogic = title.GetComponentsInChildren<ChagoStatSpeedLogic>(true)[0];
        perf.batteryLogic = title.GetComponentsInChildren<ChagoStatBatteryLogic>(true)[0];
        perf.motorLogic = title.GetComponentsInChildren<ChagoStatMotorLogic>(true)[0];
        perf.tireLogic = title.GetComponentsInChildren<ChagoStatTireLogic>(true)[0];
        // The bars' parent and the guide layer are the two parents stored for the performance
        // guide.
        perf.trOriParent = title.Find("Stats");
        perf.trGuideParent = layer.transform;
        perf.trSpeedOpenButton = title.Find("StatsOpen/SPEEDOpen");
        // Transform.Find also searches inactive children, so the inactive popup and the inactive
        // speed window are both found by the names Window and StatUpgrade gave them.
        Transform speedWindow = ui.transform.Find("Popups/UpgradeCarPerformanceWindow/SpeedWindow");
        perf.trSpeedUpgradeButton = speedWindow.Find("objectUpgradeBtn");
        perf.trSpeedRapidUpgradeButton = speedWindow.Find("objectRapidUpgradeBtn");

        ChagoGuideUpgradeSkillLogic skill = guide.guideUpgradeSkill = Add<ChagoGuideUpgradeSkillLogic>(guide.gameObject, "GuideSkill");
        // The skill tab's original parent is Tabs, where the tab loop put it.
        skill.trSkillTab = main.skillBtnLogic.transform;
        skill.trSkillTabOriParent = main.skillBtnLogic.transform.parent;
        skill.trSkillUpgradeButton = main.objectSkillWindow.transform.Find("EnchantCoin/objectBtn");
        skill.trGuideParent = layer.transform;

        ChagoGuideUpgradeCarLookLogic look = guide.guideUpgradeCarLook = Add<ChagoGuideUpgradeCarLookLogic>(guide.gameObject, "GuideCarLook");
        // Paths into Collection, using the names BuildTitleWindow gave.
        look.trRightArrowBtn = title.Find("Collection/ModelRight");
        look.trUpgradeBtn = title.Find("Collection/UpgradeButton");
        look.trOriParent = title.Find("Collection");
        look.trGuideParent = layer.transform;
    }

    // ---- building blocks ----

    public static GameObject Node(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        // With a null parent, the object stays at the top level of the scene, as Root does.
        if (parent != null) go.transform.parent = parent.transform;
        // Deactivated after parenting, so the object is inactive in itself and not only through
        // its parent.
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Node(parent, name, active).AddComponent<T>();
    }

    // A clickable object: a collider (which UIButton.isEnabled switches), its sprite, the UIButton and the script.
    public static T Button<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        GameObject go = Node(parent, name, active);
        go.AddComponent<BoxCollider>();
        go.AddComponent<UISprite>();
        UIButton button = go.AddComponent<UIButton>();
        // When T is UIButton itself, the UIButton just added is returned instead of a second one.
        // The cast goes through Component because C# will not convert a UIButton straight to a
        // type parameter.
        return typeof(T) == typeof(UIButton) ? (T)(Component)button : go.AddComponent<T>();
    }

    // A popup: the script with its panel at that depth; the part it switches on is the script's own object when
    // selfIsWindow (it then starts inactive), else a child that Auto makes.
    static T Window<T>(GameObject popups, string name, int depth, bool selfIsWindow) where T : Component
    {
        T w = Add<T>(popups, name);
        // The panel goes on the script's own object, and its depth orders the popups.
        UIPanel p = w.gameObject.AddComponent<UIPanel>();
        p.depth = depth;
        // uiPanel and go are looked up as public fields by name; a type without them just skips
        // that step.
        FieldInfo panel = typeof(T).GetField("uiPanel");
        if (panel != null) panel.SetValue(w, p);
        FieldInfo go = typeof(T).GetField("go");
        // When selfIsWindow is false, go stays null here, and a later Auto naming go makes it as
        // an inactive child, as BuildFirstSelect does.
        if (selfIsWindow && go != null)
        {
            go.SetValue(w, w.gameObject);
            w.gameObject.SetActive(false);
        }
        return w;
    }

    static TweenScale ScaleAni(GameObject target)
    {
        TweenScale t = target.AddComponent<TweenScale>();
        // Starts at 0.1 in x and y, with z kept at 1, and disabled, so nothing plays until it is
        // enabled.
        t.from = new Vector3(0.1f, 0.1f, 1f);
        t.enabled = false;
        return t;
    }

    public static GameObject[] Children(GameObject parent, string name, int n, bool active)
    {
        GameObject[] list = new GameObject[n];
        // Names are the given name plus index: Children(x, "Check", 5, false) makes Check0 to
        // Check4, all inactive.
        for (int i = 0; i < n; i++) list[i] = Node(parent, name + i, active);
        return list;
    }

    public static T[] Children<T>(GameObject parent, string name, int n) where T : Component
    {
        T[] list = new T[n];
        // Unlike the GameObject version, these components are always created active.
        for (int i = 0; i < n; i++) list[i] = Add<T>(parent, name + i);
        return list;
    }

    // Fills the component's public fields still null whose type is an engine or NGUI one: a child named after the
    // field carrying it (GameObjects and Transforms as plain children, inactive when named in inactive; a UIPanel or
    // Collider on the component's own object; a UIButton with its collider; a UILocalize with its label; tweens
    // stopped). Arrays already made get their empty slots filled the same way.
    public static T Auto<T>(T c, params string[] inactive) where T : Component
    {
        // Public instance fields only, inherited public ones included; private and static fields
        // are never filled.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // A field is made inactive only when its exact name appears in inactive; names there
            // that match no field are ignored.
            bool active = Array.IndexOf(inactive, f.Name) < 0;
            // A null array is skipped, so only an array allocated earlier is filled. Empty slot i
            // gets a child named after the field plus i, for example spriteRewardImage2 for index
            // 2.
            if (f.FieldType.IsArray)
            {
                Array list = f.GetValue(c) as Array;
                if (list == null) continue;
                for (int i = 0; i < list.Length; i++)
                    if (list.GetValue(i) == null) list.SetValue(Make(c, f.FieldType.GetElementType(), f.Name + i, active), i);
            }
            else if (f.GetValue(c) == null || f.GetValue(c).Equals(null))
            {
                // The test above also counts a destroyed Unity object as empty, since
                // UnityEngine.Object equality reports it equal to null. Value-type fields box to a
                // non-null value and are left alone.
                object made = Make(c, f.FieldType, f.Name, active);
                // Make returns null for types it does not build, and the field is then left
                // untouched.
                if (made != null) f.SetValue(c, made);
            }
        }
        return c;
    }

    static object Make(Component c, Type type, string name, bool active)
    {
        if (type == typeof(GameObject)) return Node(c.gameObject, name, active);
        if (type == typeof(Transform)) return Node(c.gameObject, name, active).transform;
        // Types from any assembly other than UnityEngine's core one or the one holding UIWidget
        // return null here.
        if (type.Assembly != typeof(GameObject).Assembly && type.Assembly != typeof(UIWidget).Assembly) return null;
        // Non-component types from those assemblies, such as a Material field, also return null.
        if (!typeof(Component).IsAssignableFrom(type)) return null;
        // UIPanel and collider fields use the component's own object, reusing a component already
        // there, so several such fields share it.
        if (type == typeof(UIPanel) || typeof(Collider).IsAssignableFrom(type))
            return c.gameObject.GetComponent(type) ?? AddTo(c.gameObject, type);
        GameObject go = Node(c.gameObject, name, active);
        // A UIButton gets a BoxCollider first and a UILocalize gets a UILabel first, so each is
        // made next to the component it works on.
        if (type == typeof(UIButton)) go.AddComponent<BoxCollider>();
        if (type == typeof(UILocalize)) go.AddComponent<UILabel>();
        Component made = AddTo(go, type);
        UITweener tween = made as UITweener;
        // Tweens are disabled right after creation, so activating the scene does not start them.
        if (tween != null) tween.enabled = false;
        return made;
    }

    /// <summary>
    /// Finds the parameterless generic AddComponent&lt;T&gt;() once; MakeGenericMethod then binds
    /// it to a Type known only at run time.
    /// </summary>
    static readonly MethodInfo addComponent = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes);

    static Component AddTo(GameObject go, Type type)
    {
        // Invoking the bound method adds the component to go, and the result is cast back to
        // Component.
        return (Component)addComponent.MakeGenericMethod(type).Invoke(go, null);
    }
}
