/*
 * Drives the assemble-a-car mode end to end through the MandlgoScene helpers. Each test calls
 * Enter, which starts a new game, buys and styles the car, loads scene_mandlgo and runs one second
 * so the first runner is in place. It then sends finger, drag and click messages to the scene's
 * objects and advances the engine with EngineHost. State shared between helpers and asserts lives
 * in statics: Workbench.self, Runner._moving, Time.timeScale and the objects MandlgoScene keeps.
 */
using UnityEngine;
using Xunit;
using static MandlgoScene;

// The assemble-a-car mode (scene_mandlgo) played through the Workbench's FingerGestures messages and its buttons.
public class MandlgoTests : GameTest {
    /// <summary>
    /// Measures local, not world, position, so asserts compare against runnerPosition or a docked
    /// zero offset, with a small tolerance for float drift.
    /// </summary>
    static float Off(Transform t, Vector3 local) {
        return Vector3.Distance(t.localPosition, local);
    }

    [Fact]
    public void SetUpBuildsTheBoughtCarAndLookOnRunnersThroughTheAppFactories() {
        Model m = Enter(3, 1);

        Assert.IsType<AppModel>(m);
        Assert.StartsWith("Car31", m.gameObject.name);
        Assert.Equal(2, m._runners.Count);
        Assert.All(m._runners, r => Assert.IsType<AppRunner>(r));
        // Enter(3, 1) yields three pieces split over two runners; every piece starts still on its
        // runner, under a Runner-tagged parent, and not docked.
        Assert.Equal(3, m._nodes.Count);
        Assert.All(m._nodes, n => {
            Assert.IsType<AppPartNode>(n);
            Assert.Same(m, n._model);
            Assert.IsType<AppPart>(n._part);
            Assert.Equal(n.name, n._part.name);
            Assert.True(n._attached && !n._docked);
            Assert.Equal("Runner", n.transform.parent.tag);
            Assert.NotNull(((AppPartNode)n)._effectRing);
        });
        // After Enter's one second, runner 0 has settled at runnerPosition and nothing is moving.
        Assert.Equal(0, Workbench.self._currentRunner);
        Assert.True(Off(m._runners[0].transform, Workbench.self.runnerPosition) < 0.01f);
        Assert.False(Runner._moving);
    }

    [Fact]
    public void AssembleTwistsAPieceOffDocksItNearItsSlotAndTheEmptyRunnerMovesOn() {
        Model m = Enter();
        PartNode a = m._nodes[0], b = m._nodes[1];

        // A twist of 11 pixels frees the piece and moves it under the working root, but runner 0
        // stays current because b is still on it.
        TwistOff(a);
        Assert.False(a._attached);
        Assert.Same(m._workingRoot.transform, a.transform.parent);
        Assert.Equal(0, Workbench.self._currentRunner);

        // Released 4 world units short of its slot along z, the piece stays loose rather than
        // docking.
        CarryTo(a, a._part.transform.position + new Vector3(0, 0, -4));
        Assert.False(a._docked || a._attached);
        Assert.Same(m._workingRoot.transform, a.transform.parent);

        // Released on its part's own position, it docks and is reparented under that part.
        CarryTo(a, a._part.transform.position);
        Assert.True(a._docked && a._attached);
        Assert.Same(a._part.transform, a.transform.parent);
        Assert.False(m.completedAssemble);

        // b is the last piece left on runner 0, so once it is off, runner 1 becomes current and
        // comes to runnerPosition while runner 0 moves more than 20 units away.
        DriveToSlot(b);
        EngineHost.RunUntil(() => !Runner._moving, 5f);
        Assert.True(b._docked);
        Assert.Equal(1, Workbench.self._currentRunner);
        Assert.True(Off(m._runners[1].transform, Workbench.self.runnerPosition) < 0.01f);
        Assert.True(Off(m._runners[0].transform, Workbench.self.runnerPosition) > 20f);
    }

    // Half a second after the car is complete, once: the result window opens (clip 0 forward), the balloon shows
    // the built look's battery, motor and tire, the best-score board the car's best score, the light dims and comes
    // back, and the home button comes on, which goes back to the garage.
    [Fact]
    public void CompletingTheCarOpensTheResultOnceAndItsHomeButtonGoesBackToTheGarage() {
        // Enter's loop upgrades the look to grades 1 and then 2, so the balloon is checked against
        // grade 2 gauges.
        Model m = Enter(1, 2);
        AppGlobal ag = AppGlobal.self;
        // Set before assembly finishes so the board reads it; 1234567 is shown with group
        // separators as "1,234,567".
        ag.myCar[1].bestScore = 1234567;
        foreach (PartNode n in m._nodes)
            DriveToSlot(n);
        Assert.True(m.completedAssemble);
        Assert.Equal(1, Workbench.self.assemIndex);
        // Nothing shows at the moment of completion; the one second run below covers the
        // half-second delay.
        Assert.False(ResultHome.activeSelf);
        Assert.False(ResultPanel.objectResultWindow.activeSelf);

        EngineHost.RunSeconds(1f);
        Animation open = ResultPanel.objectResultWindow.GetComponent<Animation>();
        Assert.True(ResultPanel.objectResultWindow.activeSelf && open.isPlaying);
        Assert.Equal(1f, open["ResultWindowOpen"].speed);
        MandlgoResultBallonLogic ballon = ResultPanel.objectBallon.GetComponent<MandlgoResultBallonLogic>();
        Assert.True(ballon.gameObject.activeSelf);
        Assert.Equal(ag.GetCarLookBatteryGauge(1, 2) + " %", ballon.labelBattery.text);
        Assert.Equal(ag.GetCarLookMotorGauge(1, 2) + " %", ballon.labelMotor.text);
        Assert.Equal(ag.GetCarLookTireGauge(1, 2) + " %", ballon.labelTire.text);
        Assert.True(ResultPanel.objectBestScoreWindow.activeSelf);
        Assert.Equal("1,234,567", ResultPanel.objectBestScoreWindow.GetComponent<MandlgoBestScoreLogic>().objectScoreLabel.GetComponent<UILabel>().text);
        Light light = GameObject.Find("BG Light").GetComponent<Light>();
        Assert.True(light.intensity < 0.2f);
        Assert.True(ResultHome.activeSelf);

        // Close plays the open clip backward, which is why its speed reads -1 afterwards and the
        // light returns to 0.6.
        ResultPanel.objectResultWindow.transform.Find("Close").SendMessage("OnClick");
        EngineHost.RunSeconds(3f);
        Assert.Equal(-1f, open["ResultWindowOpen"].speed);
        Assert.Equal(0.6f, light.intensity);
        ResultHome.SendMessage("OnClick");
        // The home button disables itself at once, before the garage has loaded.
        Assert.False(ResultHome.GetComponent<UIButton>().isEnabled);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "scene_chago", 10f));
        Assert.Equal(SCENE.scene_chago, AppGlobal.self.CurScene);
    }

    [Fact]
    public void AutoButtonAssemblesEveryPiece() {
        Model m = Enter();
        // One piece is already loose when auto starts; it is docked at zero local offset just like
        // the attached ones.
        TwistOff(m._nodes[0]);

        AutoButton.SendMessage("OnClick");
        Assert.False(AutoButton.activeSelf);
        EngineHost.RunSeconds(1f);

        Assert.All(m._nodes, n => {
            Assert.True(n._docked);
            Assert.Same(n._part.transform, n.transform.parent);
            Assert.True(Off(n.transform, Vector3.zero) < 0.001f);
        });
        Assert.True(m.completedAssemble);
        Assert.Equal(1, Workbench.self.assemIndex);
    }

    [Fact]
    public void HomePausesAndIgnoresInputResumeGoesOnAndGiveUpReturnsToTheGarage() {
        Model m = Enter();
        PartNode a = m._nodes[0];

        HomeButton.SendMessage("OnClick");
        // Home pauses by setting timeScale to 0, and a finger-down on a piece is not taken while
        // the alert is open.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AlertWindow.activeSelf);
        Down(a);
        Assert.False(a._clicked);

        AlertWindow.transform.Find("Resume").gameObject.SendMessage("OnClick");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AlertWindow.activeSelf);
        Down(a);
        Assert.True(a._clicked);

        HomeButton.SendMessage("OnClick");
        AlertWindow.transform.Find("Giveup").gameObject.SendMessage("OnClick");
        // Giving up restores timeScale to 1 before the garage loads, and the car stays bought.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "scene_chago", 10f));
        Assert.True(AppGlobal.self.IsPurchasedCar(1));
    }

    [Fact]
    public void OnlyAHardTwistBreaksAPieceOffAndOnlyFromTheRaisedRunner() {
        Model m = Enter();
        PartNode a = m._nodes[0], c = m._nodes[2];

        Down(a);
        EngineHost.Frame();
        // A drag of (6, 8) has length 10, below the 11 of TwistOff, so the piece stays on runner
        // 0.
        Drag(a, new Vector2(6, 8));
        Assert.True(a._attached);
        Assert.Same(m._runners[0].transform, a.transform.parent);

        // c sits on runner 1, which is not raised, so even an 11 pixel twist neither selects nor
        // frees it.
        TwistOff(c);
        Assert.False(c._clicked);
        Assert.True(c._attached);
        Assert.Same(m._runners[1].transform, c.transform.parent);
    }

    [Fact]
    public void InputIsIgnoredWhileAPopupIsOpenOrTheRunnersMove() {
        Model m = Enter();
        PartNode a = m._nodes[0], b = m._nodes[1];

        // Merely showing the alert window, without pausing, is enough to block input.
        AlertWindow.SetActive(true);
        Down(a);
        Assert.False(a._clicked);
        AlertWindow.SetActive(false);

        TwistOff(a);
        TwistOff(b);
        // With a and b both off, runner 0 is empty and the runners start moving even though
        // neither piece is docked.
        Assert.True(Runner._moving);
        Down(a);
        Assert.False(a._clicked);
        EngineHost.RunUntil(() => !Runner._moving, 5f);
        Down(a);
        Assert.True(a._clicked);
    }
}
