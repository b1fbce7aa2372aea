using System;
using UnityEngine;

// Builds scene_mandlgo's objects as its scene file would hold them, enters the mode with a bought car,
// and plays FingerGestures' part: finger-down, drag and finger-up messages sent to the Workbench object.
public static class MandlgoScene {
    public static GameObject HomeButton, AlertWindow, ResultHome, AutoButton;
    public static MandlgoResultPanelLogic ResultPanel;
    static Camera camera;

    /// <summary>
    /// Names other than these two build nothing.
    /// </summary>
    public static void Scenes(string name) {
        if (name == "scene_mandlgo")
            Build();
        else if (name == "scene_chago")
            GarageScene.Build();
    }

    public static void Build() {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        // The camera sits above the bench looking straight down, so world x and z map onto screen
        // x and y.
        cam.transform.position = new Vector3(0, 23.1f, 0);
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera = cam.AddComponent<Camera>();
        new GameObject("BG Light").AddComponent<Light>();
        new GameObject("Bg0").AddComponent<BoxCollider>();
        // Adds FingerGestures only when no instance exists, so building again never makes a second
        // one.
        if (FingerGestures.Instance == null)
            new GameObject("FingerGestures").AddComponent<FingerGestures>();

        Workbench bench = new GameObject("Workbench").AddComponent<Workbench>();

        // the HUD home button pauses and opens the alert window (resume, give up), which starts hidden
        AlertWindow = new GameObject("AlertWindow");
        AlertWindow.SetActive(false);
        Child(AlertWindow, "Giveup").AddComponent<MandlgoGiveupButtonLogic>();
        Child(AlertWindow, "Resume").AddComponent<MandlgoResumeButtonLogic>().alertWindow = AlertWindow;
        HomeButton = new GameObject("MenuHome");
        HomeButton.AddComponent<UIButton>();
        HomeButton.AddComponent<MenuHomeButtonLogic>().alertWindow = AlertWindow;

        // the result panel opens its window (clip 0 opens it, its close button plays that back), the balloon and the
        // best-score board, all hidden till then, and turns on its own home button
        ResultHome = new GameObject("ResultHome");
        ResultHome.AddComponent<UIButton>();
        ResultHome.AddComponent<MenuHomeButtonLogic>();
        ResultHome.SetActive(false);
        ResultPanel = new GameObject("ResultPanel").AddComponent<MandlgoResultPanelLogic>();
        ResultPanel.objectMenuHomeButton = ResultHome;
        GameObject window = ResultPanel.objectResultWindow = Hidden("ResultWindow");
        window.AddComponent<Animation>();
        window.AddComponent<UIButtonPlayAnimation>().clipNames = new[] { "ResultWindowOpen" };
        Child(window, "Close").AddComponent<MandlgoResultClose>().resultWindow = window;
        GameObject ballon = ResultPanel.objectBallon = Hidden("Ballon");
        MandlgoResultBallonLogic stats = ballon.AddComponent<MandlgoResultBallonLogic>();
        stats.labelBattery = Child(ballon, "Battery").AddComponent<UILabel>();
        stats.labelMotor = Child(ballon, "Motor").AddComponent<UILabel>();
        stats.labelTire = Child(ballon, "Tire").AddComponent<UILabel>();
        GameObject board = ResultPanel.objectBestScoreWindow = Hidden("BestScoreWindow");
        GameObject score = Child(board, "Score");
        score.AddComponent<UILabel>().text = "-";
        board.AddComponent<MandlgoBestScoreLogic>().objectScoreLabel = score;

        AutoButton = new GameObject("AutoButton");
        MandlgoAutoButtonLogic auto = AutoButton.AddComponent<MandlgoAutoButtonLogic>();
        auto.workbench = bench;
        auto.objectAutoBtn = AutoButton;
    }

    static GameObject Hidden(string name) {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name) {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    // A new game that buys car (free) at look grade, then opens the mode and lets the first runner come up.
    public static Model Enter(int car = 1, int grade = 0) {
        GameHost.NewGame(Scenes);
        AppGlobal.self.BuyCarByGem(car, true);
        // Upgrades run in order from 1 up to grade; grade 0 leaves the base look.
        for (int g = 1; g <= grade; g++)
            AppGlobal.self.UpgradeCarLookByGem(car, g, true);
        Application.LoadLevel("scene_mandlgo");
        EngineHost.RunSeconds(1f);
        return Workbench.self.model;
    }

    public static Vector2 Screen(Vector3 world) {
        Vector3 v = camera.WorldToViewportPoint(world);
        // Viewport coordinates run from 0 to 1, so (0.5, 0.5) on a 1024x768 screen gives (512,
        // 384).
        return new Vector2(v.x * UnityEngine.Screen.width, v.y * UnityEngine.Screen.height);
    }

    public static void Down(PartNode n) {
        Workbench.self.gameObject.SendMessage("OnFingerDown", new FingerDownEvent { Position = Screen(n.transform.position), Selection = n.gameObject });
    }

    public static void Drag(PartNode n, Vector2 delta) {
        Workbench.self.gameObject.SendMessage("OnDrag", new DragGesture { DeltaMove = delta, Position = Screen(n.transform.position) });
    }

    // Picks the piece and flicks it hard enough to break it off its runner.
    public static void TwistOff(PartNode n) {
        // Waits at most 5 seconds for Runner._moving to clear, so the screen point is taken where
        // the piece stays and not from a runner still sliding in.
        EngineHost.RunUntil(() => !Runner._moving, 5f);
        Down(n);
        EngineHost.Frame();
        Drag(n, new Vector2(11, 0));
    }

    // Picks the loose piece, carries it to world in five drag steps and lets it go there.
    public static void CarryTo(PartNode n, Vector3 world) {
        // Both screen points are taken once, before finger-down, so the drag path never follows
        // the piece as it moves.
        EngineHost.RunUntil(() => !Runner._moving, 5f);
        Vector2 from = Screen(n.transform.position), to = Screen(world);
        Down(n);
        for (int i = 1; i <= 5; i++) {
            // The step is the same on every pass: from (100, 200) to (350, 100) gives (50, -20),
            // and the fifth position lands on the target.
            Vector2 step = new Vector2((to.x - from.x) / 5f, (to.y - from.y) / 5f);
            Workbench.self.gameObject.SendMessage("OnDrag", new DragGesture { DeltaMove = step, Position = new Vector2(from.x + step.x * i, from.y + step.y * i) });
            EngineHost.Frame();
        }
        // The finger lifts at the target point with the piece still selected, and one more frame
        // lets the drop take effect.
        Workbench.self.gameObject.SendMessage("OnFingerUp", new FingerUpEvent { Position = to, Selection = n.gameObject });
        EngineHost.Frame();
    }

    public static void DriveToSlot(PartNode n) {
        TwistOff(n);
        // The drop point is the position of n._part, the piece's own slot.
        CarryTo(n, n._part.transform.position);
    }
}
