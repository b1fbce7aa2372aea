using System.Linq;
using UnityEngine;
using Xunit;

// A race entered from the garage as the game does, driven by frames through RunMainLogic.
public class RaceDrivingTests : GameTest {
    /// <summary>
    /// A fresh game, entered from the garage and counted down to START.
    /// </summary>
    static void Race(int car = 1) {
        GameHost.NewGame(RaceScene.Scenes);
        RaceScene.Enter(car);
        RaceScene.Go();
    }

    // The race loads its tables, the track and the car, waits on the game-info popup, then counts down to START.
    [Fact]
    public void StartShowsTheGameInfoThenCountsDownToStart() {
        GameHost.NewGame(RaceScene.Scenes);
        RaceScene.Enter(1);
        PitinRewardInfoWindowLogic info = Main.objectPitinRewardInfoWindow;

        Assert.True(EngineHost.RunUntil(() => info.objectGameInfoPopup.activeSelf, 10f));
        Assert.Equal(RunMainLogic.RUSH_MODE.PITIN, Main.RushMode);
        Assert.Equal(RunMainLogic.GAMESTATE.READY, Main.GameState);
        Assert.Equal("car10(Clone)", Car.realCar.name);
        Assert.NotNull(Main.GetPitinReward(15));
        // Rewards exist for levels 0 to 15 only.
        Assert.Null(Main.GetPitinReward(16));
        PitinRewardInfo first = Main.GetPitinReward(0);
        Assert.Contains(first.rewardCount.ToString(), info.labelGameInfoRewardCnt.text);
        Assert.Contains(first.rewardCount.ToString(), Main.objectPitinRewardBoard.labelRewardCount.text);
        // The mission board starts at zero done.
        Assert.StartsWith("(0/", Main.objectIngameMissionBoard.labelMissionResult.text);

        EngineHost.RunSeconds(5f);
        // Without the start press the race stays in READY, however long it waits.
        Assert.Equal(RunMainLogic.GAMESTATE.READY, Main.GameState);
        info.ButtonGameInfoGameStart();
        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.SIGNAL, 1f));
        Assert.False(info.objectGameInfoPopup.activeSelf);
        float signal = Time.time;
        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.START, 5f));
        // The count-down from SIGNAL to START lasts 3 s, ±0.1.
        Assert.InRange(Time.time - signal, 2.9f, 3.1f);
        // With no enhanced speed, top speed is just the current speed gauge.
        Assert.Equal(AppGlobal.self.GetCurSpeedGauge(), Car.SpeedMax);
        Assert.True(Main.objectPitinRewardBoard.go.activeSelf);
    }

    // The car speeds up to its top speed, follows the track's path through the pieces generated ahead (round the
    // turn of an event piece) and scores its distance.
    [Fact]
    public void DrivingFollowsTheTrackAheadAndScoresTheDistance() {
        Race();
        EngineHost.RunSeconds(10f);
        // After 10 s the car is within 0.1 of top speed and never above it.
        Assert.InRange(Car.Speed, Car.SpeedMax - 0.1f, Car.SpeedMax);
        // The label shows speed × 3600 / 1000 × 2, truncated: speed 20 reads "144".
        Assert.Equal(((int)(3600 * Car.Speed / 1000 * 2)).ToString(), Car.speedWindowLogic.labelVelocity.text);
        // At run level 1 the score equals the distance.
        Assert.InRange(Main.scoreDistance, Car.distance - 0.01f, Car.distance + 0.01f);
        Assert.True(MapWindowLogic.self.TrackIndex >= 1);
        Assert.True(PieceAhead(), "a track piece is laid ahead of the car");

        // Waits up to 120 s for a turn that heads the car along x.
        Assert.True(EngineHost.RunUntil(() => Mathf.Abs(Car.transform.forward.x) > 0.999f, 120f));
        EngineHost.RunSeconds(2f);
        Assert.InRange(Mathf.Abs(Car.transform.forward.x), 0.999f, 1.001f);
        float z = Car.transform.position.z, score = Main.scoreDistance, distance = Car.distance;
        EngineHost.RunSeconds(2f);
        // Heading along x, the car's z stays fixed.
        Assert.InRange(Car.transform.position.z, z - 0.01f, z + 0.01f);
        Assert.InRange(Main.scoreDistance - score, Car.distance - distance - 0.01f, Car.distance - distance + 0.01f);
        // Two seconds at top speed cover more than 1.9 × top speed.
        Assert.True(Car.distance - distance > Car.SpeedMax * 1.9f);
        Assert.True(MapWindowLogic.self.TrackIndex >= 5);
        Assert.True(PieceAhead());
    }

    // A track piece of RunTrackLogic's whose centre lies over 200 units ahead along the car's heading.
    static bool PieceAhead() {
        Transform track = RunTrackLogic.self.transform;
        Vector3 f = Car.transform.forward;
        for (int i = 0; i < track.childCount; i++) {
            Vector3 d = track.GetChild(i).position - Car.transform.position;
            if (track.GetChild(i).name.StartsWith("Track") && d.x * f.x + d.z * f.z > 200f) return true;
        }
        return false;
    }

    // The lane buttons move the car between the three lanes; a cloud reverses them for a while.
    [Fact]
    public void LaneButtonsSteerAndACloudReversesThem() {
        Race();
        GameObject left = Main.objectLButton.gameObject, right = Main.objectRButton.gameObject;
        right.SendMessage("OnPress", true);
        Assert.Same(Car.pivotR, Car.controller.parent);
        // A second right press stays in the right lane.
        right.SendMessage("OnPress", true);
        Assert.Same(Car.pivotR, Car.controller.parent);
        left.SendMessage("OnPress", true);
        left.SendMessage("OnPress", true);
        // Two left presses from the right lane end in the left lane.
        Assert.Same(Car.pivotL, Car.controller.parent);
        EngineHost.RunSeconds(2f);
        // After 2 s the car has slid onto its lane pivot, local x near 0.
        Assert.InRange(Car.controller.localPosition.x, -0.01f, 0.01f);

        RaceScene.Hit("Cloud");
        Assert.True(Main.confuseControl);
        // While confused, left moves the car right: from the left lane to the centre.
        left.SendMessage("OnPress", true);
        Assert.Same(Car.pivotC, Car.controller.parent);
        // The reversal is off by 3.6 s.
        EngineHost.RunSeconds(3.6f);
        Assert.False(Main.confuseControl);
        left.SendMessage("OnPress", true);
        Assert.Same(Car.pivotL, Car.controller.parent);
    }

    // The first race asks for the controller; choosing swipe hides the lane buttons and a swipe steers.
    [Fact]
    public void TheSwipeControllerChosenAtTheFirstRaceSteersBySwipes() {
        GameHost.NewGame(RaceScene.Scenes);
        RaceScene.Enter(1, tutorialDone: false);
        EngineHost.RunFrames(2);
        Assert.True(Main.objectAskController.activeSelf);
        Assert.Equal(RunMainLogic.GAMESTATE.READY, Main.GameState);

        RaceScene.Find<SwipeControllButtonLogic>().SendMessage("OnClick");
        Assert.Equal(0, AppGlobal.self.controllerType);
        // The default of 1 passed to GetInt shows that 0 was actually saved.
        Assert.Equal(0, PlayerPrefs.GetInt(LOCAL_DATA_KEY.OPTION_PLAY_CONTROLLER_TYPE.ToString(), 1));
        Assert.False(Main.objectLButton.gameObject.activeSelf);
        RaceScene.Find<AskControllerOkButtonLogic>().SendMessage("OnClick");
        Assert.False(Main.objectAskController.activeSelf);
        RaceScene.Go();
        Assert.Equal(RunMainLogic.GAMESTATE.START, Main.GameState);

        RaceScene.Swipe(200f);
        Assert.Same(Car.pivotR, Car.controller.parent);
        RaceScene.Swipe(-200f);
        RaceScene.Swipe(-200f);
        Assert.Same(Car.pivotL, Car.controller.parent);
        // A 10-unit swipe and a vertical swipe do not steer.
        RaceScene.Swipe(10f);
        RaceScene.Swipe(0f, 200f);
        Assert.Same(Car.pivotL, Car.controller.parent);
    }

    // A wing fills the booster gauge, which enables the booster button; pressing it boosts until the gauge runs
    // out; a wing taken while boosting steps the boost up.
    [Fact]
    public void AWingChargesTheBoosterAndThePressBoosts() {
        Race();
        BoosterGuageWindowLogic gauge = Car.boosterGuageWindowLogic;
        BoosterButtonLogic button = BoosterButtonLogic.self;
        Assert.False(button.boosterBtn.isEnabled);
        RaceScene.Hit("Wing");
        // One wing fills half the gauge.
        Assert.Equal(0.5f, gauge.slider.value);
        Assert.True(button.boosterBtn.isEnabled);

        button.SendMessage("OnPress", true);
        Assert.Equal(1, Main.boostStep);
        Assert.False(button.boosterBtn.isEnabled);
        EngineHost.RunSeconds(1f);
        // Boost step 1 adds about 5 to top speed; step 2 adds about 7.5.
        Assert.InRange(Car.Speed, Car.SpeedMax + 4.9f, Car.SpeedMax + 5f);
        Assert.Equal("1", Main.objectBoostLabel.GetComponent<UILabel>().text);
        RaceScene.Hit("Wing");
        Assert.Equal(2, Main.boostStep);
        EngineHost.RunSeconds(1f);
        Assert.InRange(Car.Speed, Car.SpeedMax + 7.4f, Car.SpeedMax + 7.5f);

        // The boost ends on its own once the gauge is empty, within 30 s.
        Assert.True(EngineHost.RunUntil(() => Main.boostStep == 0, 30f));
        Assert.False(Main.manualBoost);
        Assert.Equal(0f, gauge.slider.value);
        EngineHost.RunSeconds(3f);
        Assert.InRange(Car.Speed, Car.SpeedMax - 0.5f, Car.SpeedMax + 0.5f);
    }

    // The klaxon (button or swipe up) breaks the traps ahead for 10000 x the multiplier each, then cools down.
    [Fact]
    public void TheKlaxonBreaksTheTrapsAheadThenCoolsDown() {
        Race();
        KlaxonButtonLogic klaxon = Main.klaxonBtnWindow;
        Assert.True(klaxon.objectklaxonBtn.activeSelf);
        // A trap 15 and a bomb 25 ahead are both within the klaxon's reach.
        GameObject trap = RaceScene.PutAhead("Trap0", 15f), bomb = RaceScene.PutAhead("Bomb", 25f);
        klaxon.ClickButton();
        Assert.Equal(Vector3.zero, trap.transform.localScale);
        Assert.Equal(Vector3.zero, bomb.transform.localScale);
        Assert.True(Main.breakTrapCount >= 2);
        // Each broken trap scores 10000 × the multiplier: two at multiplier 1 give 20000.
        Assert.Equal(10000 * Main.breakTrapCount * Main.scoreMultiple, Main.scoreBreak);
        Assert.False(klaxon.btnKlaxon.isEnabled);

        int broken = Main.breakTrapCount;
        GameObject cloud = RaceScene.PutAhead("Cloud", 15f);
        InputManager input = RaceScene.Find<InputManager>();
        SwipeGesture up = new SwipeGesture { Direction = FingerGestures.SwipeDirection.Up, Move = new Vector2(0f, 300f),
            Fingers = new FingerGestures.FingerList(new FingerGestures.Finger(new Vector2(640f, 200f))) };
        // A swipe up during the cool-down breaks nothing.
        input.SendMessage("OnSwipe", up);
        Assert.Equal(broken, Main.breakTrapCount);
        // The cool-down ends within 11 s with the progress bar full.
        Assert.True(EngineHost.RunUntil(() => klaxon.btnKlaxon.isEnabled, 11f));
        Assert.InRange(klaxon.progressBar.value, 0.99f, 1f);
        // A fresh cloud is placed, since the car has moved on from the first one.
        cloud = RaceScene.PutAhead("Cloud", 15f);
        input.SendMessage("OnSwipe", up);
        Assert.Equal(Vector3.zero, cloud.transform.localScale);
        Assert.True(Main.breakTrapCount > broken);
    }

    // The gauges drain while the car runs, warn when low, and an empty one ends the run (continue offer).
    [Fact]
    public void GaugesDrainWarnWhenLowAndAnEmptyOneEndsTheRun() {
        Race();
        BatteryGuageWindowLogic battery = Car.batteryGuageWindowLogic;
        EngineHost.RunSeconds(3f);
        float b = battery.GaugeValue, m = Car.motorGuageWindowLogic.GaugeValue, t = Car.tireGuageWindowLogic.GaugeValue;
        EngineHost.RunSeconds(10f);
        // Over 10 s the battery drains about 5 (0.5 a second); motor and tire about 9.8 each.
        Assert.InRange(b - battery.GaugeValue, 4.9f, 5.1f);
        Assert.InRange(m - Car.motorGuageWindowLogic.GaugeValue, 9.7f, 9.9f);
        Assert.InRange(t - Car.tireGuageWindowLogic.GaugeValue, 9.7f, 9.9f);
        AppGlobal ag = AppGlobal.self;
        // The slider shows the battery as a fraction of the current battery level.
        Assert.Equal(battery.GaugeValue / ag.GetCurBatteryGauge(), battery.slider.value, 3);

        GameObject warning = WarnningPanelManagerLogic.self.objectList[(int)WarnningPanelManagerLogic.WARNING_INDEX.BATTERY_ALERT];
        Assert.False(warning.activeSelf);
        while (battery.GaugeValue > ag.GetCurBatteryGauge() * 0.3f) RaceScene.Hit("Trap0");
        EngineHost.RunSeconds(1f);
        Assert.True(warning.activeSelf);
        // a newer warning above it stays where it is when the older one, or one already hidden, goes off
        WarnningPanelManagerLogic warnings = WarnningPanelManagerLogic.self;
        EngineHost.RunSeconds(2f);
        Assert.True(warnings.ActiveWarnning((int)WarnningPanelManagerLogic.WARNING_INDEX.TIRE_ALERT));
        EngineHost.RunSeconds(2.5f);
        GameObject tire = warnings.objectList[(int)WarnningPanelManagerLogic.WARNING_INDEX.TIRE_ALERT];
        Vector3 tireAt = tire.transform.localPosition;
        Assert.True(warnings.DeactiveWarnning((int)WarnningPanelManagerLogic.WARNING_INDEX.BATTERY_ALERT));
        Assert.True(warnings.DeactiveWarnning((int)WarnningPanelManagerLogic.WARNING_INDEX.FUEL_ALERT));
        Assert.Equal(tireAt, tire.transform.localPosition);

        // An empty gauge goes to PREOVER, then to CONTINUE within 5 s with the car stopped.
        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.PREOVER, 60f));
        Assert.Equal(0f, battery.GaugeValue);
        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.CONTINUE, 5f));
        Assert.Equal(0f, Car.Speed);
        Assert.True(Main.objectContinuePlay.activeSelf);
    }

    // What the forward ray meets is dispatched by its name: coins and bolts count, parts refill, a random box
    // grants an item for a while, a bomb clouds the camera, a trap breaks and hurts the battery.
    [Fact]
    public void PickupsAndTrapsAreTakenByName() {
        Race();
        AppGlobal ag = AppGlobal.self;
        int coins = ag.resultCoin, bolts = ag.resultBolt, boltScore = Main.scoreBolt;
        RaceScene.Hit("Coin0");
        Assert.Equal(coins + 1, ag.resultCoin);
        // The coin label updates on the next frame, not at the pickup.
        EngineHost.RunFrames(1);
        Assert.Equal(ag.resultCoin.ToString(), Car.coinGuageWindowLogic.labelCoin.text);
        RaceScene.Hit("Bolt0");
        Assert.Equal(bolts + 1, ag.resultBolt);
        // Each bolt scores 100.
        Assert.Equal(boltScore + 100, Main.scoreBolt);

        RaceScene.Hit("RandomBox");
        // A random box grants exactly one of shield, magnet or charge parts, and it wears off
        // within 10 s.
        Assert.Equal(1, new[] { Car.ActiveShield, Car.ActiveMagnetic, Car.ActiveChargeParts }.Count(on => on));
        Assert.Equal(1, Main.shieldCount + Main.magneticCount + Main.chargePartsCount);
        Assert.True(EngineHost.RunUntil(() => !(Car.ActiveShield || Car.ActiveMagnetic || Car.ActiveChargeParts), 10f));

        Transform effects = Camera.main.GetComponent<CameraEffectLogic>().transformCameraEffect;
        RaceScene.Hit("Bomb");
        // A bomb adds exactly one effect under the camera.
        Assert.Equal(1, effects.childCount);

        float battery = Car.batteryGuageWindowLogic.GaugeValue;
        RaceScene.Hit("Trap0");
        // At run level 1 a trap costs 10 + 2 × 1 = 12.
        Assert.InRange(battery - Car.batteryGuageWindowLogic.GaugeValue, 12f, 12.1f);
    }

    // A trap with TrapAILogic rises out of the way while the car is far and drops in front of it when it nears.
    [Fact]
    public void APopUpTrapDropsInFrontOfTheCar() {
        Race();
        EngineHost.RunSeconds(3f);
        GameObject trap = RaceScene.PutAhead("item_signal01a", 60f);
        float battery = Car.batteryGuageWindowLogic.GaugeValue;
        EngineHost.RunSeconds(0.5f);
        // Half a second after being placed 60 ahead, the trap is held up at about y 3.
        Assert.InRange(trap.transform.position.y, 2.9f, 3.1f);
        Assert.True(EngineHost.RunUntil(() => trap.transform.localScale == Vector3.zero, 3f));
        Assert.InRange(trap.transform.position.y, -0.1f, 0.5f);
        // It drops to the ground and breaks on the car, costing the 12 of a level-1 trap plus some
        // drain.
        Assert.InRange(battery - Car.batteryGuageWindowLogic.GaugeValue, 12f, 13f);
    }

    // At the pit the car stops, three taps stop the reels; three alike pay the level's reward x8; the pit-out
    // raises the run level, doubles the score multiplier, shows the next reward and the gauges come back full.
    [Fact]
    public void ThePitMachinePaysItsRewardAndRaisesTheRunLevel() {
        Race();
        AppGlobal ag = AppGlobal.self;
        ag.nodieForTest = true;
        PitinRewardInfo reward = Main.GetPitinReward(0);
        int count = reward.rewardCount;
        Assert.True(RaceScene.DriveToPit(150f));
        Assert.Equal(0f, Car.Speed);
        // At the pit the car is back in the centre lane.
        Assert.Same(Car.pivotC, Car.controller.parent);
        Assert.True(Main.pitMachineLogic.gameObject.activeSelf);

        RaceScene.StopReels(1, 1, 1);
        Assert.Equal(8, Main.pitMachineLogic.GetRewardCount());
        Assert.Same(reward, ag.resultPitinReward.Single());
        // The collected reward is the same object as level 0's, with its count multiplied by 8 in
        // place.
        Assert.Equal(count * 8, reward.rewardCount);

        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.START, 20f));
        Assert.Equal(2, Main.runLevel);
        Assert.Equal(2, Main.scoreMultiple);
        Assert.False(Main.pitMachineLogic.gameObject.activeSelf);
        // The pit-out refills the gauges to the current levels.
        Assert.Equal(ag.GetCurBatteryGauge(), Car.batteryGuageWindowLogic.GaugeValue);
        Assert.Equal(ag.GetCurTireGauge(), Car.tireGuageWindowLogic.GaugeValue);
        // The board now shows level 1's reward.
        Assert.Contains(Main.GetPitinReward(1).rewardCount.ToString(), Main.objectPitinRewardBoard.labelRewardCount.text);
        AnimationState machineIn = Main.pitMachineLogic.GetComponent<Animation>()["pit_Machine_in"];
        Assert.Equal(-1f, machineIn.speed);
        Assert.Equal(machineIn.length, machineIn.time);   // the machine leaves: its entry clip plays backwards from its end
        EngineHost.RunSeconds(1f);
        Assert.True(Car.Speed > 10f);

        // The tip label shows the string it is given, as it is.
        DalligoTipLogic.self.ShowLabelTip("PitMachineTip");
        Assert.Equal("PitMachineTip", DalligoTipLogic.self.labelTip.text);
    }
}
