using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The rules the drive rests on: the mode and its car, the gauges' maxima, use and refill, the pit reward roll, the score
// multiplier and the run level, the items bought for a race, the one-time random box guide.
public class RaceDrivingRulesTests : GameTest {
    /// <summary>
    /// A fresh game, entered and counted down to the go.
    /// </summary>
    static void Race(int car = 1, int mode = 0) {
        GameHost.NewGame(RaceScene.Scenes);
        RaceScene.Enter(car, true, mode);
        RaceScene.Go();
    }

    // AG.gameMode 1 opens scene_dalligo_maximum, which races car 4 in its top look with its top-level gauges.
    [Fact]
    public void MaximumModeRacesCarFourInItsTopLook() {
        // Mode 1 is asked with car 1, yet car 4 races.
        Race(1, 1);
        AppGlobal ag = AppGlobal.self;
        Assert.Equal("scene_dalligo_maximum", Application.loadedLevelName);
        Assert.Equal(RunMainLogic.RUSH_MODE.MAXIMUM, Main.RushMode);
        Assert.Equal("car44(Clone)", Car.realCar.name);
        // Top speed is car 4's speed gauge plus its look 4's.
        Assert.Equal(ag.GetCarSpeedGauge(4) + ag.GetCarLookSpeedGauge(4, 4), Car.SpeedMax);
        EngineHost.RunSeconds(1f);
        Assert.InRange(Car.batteryGuageWindowLogic.GaugeValue, 0f, ag.GetCarBatteryGaugeMax(4) + ag.GetCarLookBatteryGauge(4, 4));
        // The motor reads above the battery's ceiling, so each gauge has its own maximum.
        Assert.True(Car.motorGuageWindowLogic.GaugeValue > ag.GetCarBatteryGaugeMax(4) + ag.GetCarLookBatteryGauge(4, 4));
    }

    /// <summary>
    /// Exact equality: each gauge must equal its fill value.
    /// </summary>
    static void AssertGauges(float battery, float motor, float tire) {
        Assert.Equal(battery, Car.batteryGuageWindowLogic.GaugeValue);
        Assert.Equal(motor, Car.motorGuageWindowLogic.GaugeValue);
        Assert.Equal(tire, Car.tireGuageWindowLogic.GaugeValue);
    }

    // A normal race's gauges fill to the car's own battery, motor and tire levels (each its own part's), 5 more each
    // once an enhanced parts is spent at the count-down; maximum mode's to car 4's level-5 columns plus its top look's.
    [Fact]
    public void EachGaugeTakesItsOwnMaximum() {
        GameHost.NewGame(RaceScene.Scenes);
        AppGlobal ag = AppGlobal.self;
        ag.EnhancedParts = 1;
        RaceScene.Enter(1);
        // At the info popup the enhanced parts is not yet spent.
        EngineHost.RunUntil(() => Main.objectPitinRewardInfoWindow.objectGameInfoPopup.activeSelf, 10f);
        AssertGauges(ag.GetCurBatteryGauge(), ag.GetCurMotorGauge(), ag.GetCurTireGauge());
        // The current battery level differs from car 1's maximum plus look 0, so a gauge filled
        // from the maximum column would fail here.
        Assert.NotEqual(ag.GetCarBatteryGaugeMax(1) + ag.GetCarLookBatteryGauge(1, 0), ag.GetCurBatteryGauge());
        // Battery and motor differ, so a swapped maximum would show.
        Assert.NotEqual(Car.batteryGuageWindowLogic.GaugeValue, Car.motorGuageWindowLogic.GaugeValue);
        Main.objectPitinRewardInfoWindow.ButtonGameInfoGameStart();
        EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.SIGNAL, 10f);
        // The parts item is spent by the signal, and each gauge gains 5.
        Assert.Equal(0, (int)ag.EnhancedParts);
        AssertGauges(ag.GetCurBatteryGauge() + 5f, ag.GetCurMotorGauge() + 5f, ag.GetCurTireGauge() + 5f);

        GameHost.NewGame(RaceScene.Scenes);
        ag = AppGlobal.self;
        // Car 1 is asked again, and the gauges still fill to car 4's values.
        RaceScene.Enter(1, mode: 1);
        EngineHost.RunUntil(() => Main.objectPitinRewardInfoWindow.objectGameInfoPopup.activeSelf, 10f);
        AssertGauges(ag.GetCarBatteryGaugeMax(4) + ag.GetCarLookBatteryGauge(4, 4), ag.GetCarMotorGaugeMax(4) + ag.GetCarLookMotorGauge(4, 4),
            ag.GetCarTireGaugeMax(4) + ag.GetCarLookTireGauge(4, 4));
    }

    // Parts refill their own gauge (battery +1, tire and motor +2); with charge parts on, any part refills the lowest
    // gauge instead, by that gauge's amount plus the skill's.
    [Fact]
    public void PartsRefillTheirGaugeAndChargePartsTheLowest() {
        Race();
        AppGlobal ag = AppGlobal.self;
        BatteryGuageWindowLogic battery = Car.batteryGuageWindowLogic;
        TireGuageWindowLogic tire = Car.tireGuageWindowLogic;
        MotorGuageWindowLogic motor = Car.motorGuageWindowLogic;
        EngineHost.RunSeconds(10f);
        // Ten seconds of drain leave room below each maximum for the refills to show.
        ag.nodieForTest = true;

        float b = battery.GaugeValue, t = tire.GaugeValue, m = motor.GaugeValue;
        RaceScene.Hit("Battery");
        RaceScene.Hit("Tire");
        RaceScene.Hit("Motor");
        Assert.Equal(b + 1f, battery.GaugeValue, 3);
        Assert.Equal(t + 2f, tire.GaugeValue, 3);
        Assert.Equal(m + 2f, motor.GaugeValue, 3);

        // The battery is the lowest gauge here, so a tire refills the battery by 1 plus the
        // skill's value and leaves the tire alone.
        Car.SetActiveChargeParts(true);
        b = battery.GaugeValue; t = tire.GaugeValue;
        RaceScene.Hit("Tire");
        Assert.Equal(t, tire.GaugeValue);
        Assert.Equal(b + 1f + Car.SkillChargePartsRecoveryValue, battery.GaugeValue, 3);
    }

    // Each level's pit reward is drawn from its rows of PitinRewardTable: the first row whose rate the roll reaches
    // (rows go down from 9500: 5% gem, 5% each item, 80% gold).
    [Fact]
    public void PitRewardRollFollowsTheTableRates() {
        Race();
        XElement[] levels = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources/AppGlobal/Data/PitinRewardTable.xml"))
            .Root.Elements("pitin").ToArray();
        int rolls = 400, gold = 0, gem = 0;
        for (int seed = 1; seed <= rolls; seed++) {
            // Seeding each roll makes the 400 draws reproducible.
            UnityEngine.Random.seed = seed;
            // One call draws a reward for every level.
            Main.SetPitinReward();
            for (int level = 0; level < levels.Length; level++) {
                PitinRewardInfo r = Main.GetPitinReward(level);
                // Each drawn reward must match one row of its level in type, item code, count and
                // rate.
                Assert.Contains(levels[level].Elements("reward"), row => (string)row.Element("rewardtype") == r.rewardType.ToString()
                    && (string)row.Element("rewarditemcode") == r.rewardItemCode && (int)row.Element("rewardcount") == r.rewardCount
                    && (int)row.Element("rewardrate") == r.rewardRate);
            }
            if (Main.GetPitinReward(0).rewardType == PITIN_REWARD_TYPE.GOLD) gold++;
            if (Main.GetPitinReward(0).rewardType == PITIN_REWARD_TYPE.GEM) gem++;
        }
        // At 80% gold, 400 rolls expect 320; the band allows 288 to 352. At 5% gems they expect
        // 20; the band allows 4 to 40.
        Assert.InRange(gold / (float)rolls, 0.72f, 0.88f);
        Assert.InRange(gem / (float)rolls, 0.01f, 0.10f);
    }

    // Each reel stops on the symbol its angle shows (a quarter turn each); three alike pay x8, a pair x2, else x1.
    [Fact]
    public void ThePitRewardIsTimesEightTwoOrOneByTheReels() {
        Race();
        PitMachineLogic pit = Main.pitMachineLogic;
        pit.gameObject.SetActive(true);
        EngineHost.RunFrames(1);
        // A reel reads the quarter its angle falls in: 190, 269 and 181 all lie in 180 to 270, so
        // x8. In 280, 10, 359, two lie in 270 to 360, so x2. In 10, 100, 190 all three differ, so
        // x1.
        float[][] angles = { new[] { 190f, 269f, 181f }, new[] { 280f, 10f, 359f }, new[] { 10f, 100f, 190f } };
        int[] times = { 8, 2, 1 };
        for (int i = 0; i < 3; i++) {
            pit.StartCoroutine(pit.ReplayPitMachine());
            for (int k = 0; k < 3; k++) {
                // Each reel spins 0.6 s, then is set to its angle just before it stops, so the
                // stop reads that angle.
                EngineHost.RunSeconds(0.6f);
                pit.slotList[k].transform.localRotation = Quaternion.Euler(angles[i][k], 0f, 0f);
                pit.StopRullet();
            }
            Assert.Equal(times[i], pit.GetRewardCount());
        }
    }

    // Each pit-out raises the run level (up to 15) and doubles the score multiplier (up to 32); the distance scores
    // times the multiplier and a trap costs 10 + 2 x the run level of battery.
    [Fact]
    public void PitOutRaisesTheRunLevelAndDoublesTheMultiplierUpToTheirCaps() {
        GameHost.NewGame(RaceScene.Scenes);
        AppGlobal.self.BuyCarByGem(1, true);
        AppGlobal.self.RapidUpgradeCarBattery(0);   // a level-5 battery holds more than the 40 a trap costs at level 15
        RaceScene.Enter(1);
        RaceScene.Go();
        // Sixteen pit-outs run past both caps.
        int[] multiples = new int[16], levels = new int[16];
        for (int i = 0; i < 16; i++) {
            Main.Pitout();
            EngineHost.RunSeconds(0.8f);
            multiples[i] = Main.scoreMultiple;
            levels[i] = Main.runLevel;
        }
        // The multiplier doubles 2, 4, 8, 16, 32 and then stays at 32.
        Assert.Equal(new[] { 2, 4, 8, 16, 32, 32 }, multiples.Take(6));
        Assert.Equal(32, multiples[15]);
        // Range(2, 14) is 2 to 15, so the level reaches 15 at the 14th pit-out and stays.
        Assert.Equal(Enumerable.Range(2, 14), levels.Take(14));
        Assert.Equal(15, levels[15]);
        Assert.Equal(RunMainLogic.GAMESTATE.START, Main.GameState);

        float score = Main.scoreDistance, distance = Car.distance;
        EngineHost.RunSeconds(2f);
        // Two seconds of distance score times 32, within ±0.1 of the multiplier.
        Assert.InRange(Main.scoreDistance - score, (Car.distance - distance) * 31.9f, (Car.distance - distance) * 32.1f);

        float battery = Car.batteryGuageWindowLogic.GaugeValue;
        RaceScene.Hit("Trap0");
        // At run level 15 a trap costs 10 + 2 × 15 = 40.
        Assert.InRange(battery - Car.batteryGuageWindowLogic.GaugeValue, 40f, 40.5f);
    }

    // A start booster, an enhanced speed and an enhanced parts bought in the garage are spent by the next race: the
    // speed item at the start (+5 top speed), the parts at the count-down, the booster at the go (first boost step).
    [Fact]
    public void BoughtItemsAreSpentByTheNextRace() {
        GameHost.NewGame(RaceScene.Scenes);
        AppGlobal ag = AppGlobal.self;
        // Two boosters are bought and only one is spent.
        ag.MySBooster = 2;
        ag.EnhancedSpeed = 1;
        ag.EnhancedParts = 1;
        RaceScene.Enter(1);
        RaceScene.Go();

        Assert.Equal(1, (int)ag.MySBooster);
        Assert.Equal(0, (int)ag.EnhancedSpeed);
        Assert.Equal(0, (int)ag.EnhancedParts);
        Assert.Equal(ag.GetCurSpeedGauge() + 5f, Car.SpeedMax);
        Assert.Equal(1, Main.boostStep);
        Assert.True(Main.isUseStartBooster && Main.isUseEnhancedSpeed && Main.isUseEnhancedParts);
        EngineHost.RunSeconds(1f);
        // Top speed is the current speed gauge plus 5 for the item, and boost step 1 adds about 5
        // more, so about current + 10.
        Assert.InRange(Car.Speed, ag.GetCurSpeedGauge() + 9f, ag.GetCurSpeedGauge() + 10f);
    }

    // The first random box of a player who has not seen its guide pauses the race on the guide until its next button
    // (live after 0.8 s) is pressed; the guide is then done for good.
    [Fact]
    public void TheFirstRandomBoxPausesOnItsGuideOnce() {
        GameHost.NewGame(RaceScene.Scenes);
        RaceScene.Enter(1, guideSeen: false);
        RaceScene.Go();
        DalligoTooltipWindowLogic tip = DalligoTooltipWindowLogic.self;
        RaceScene.Hit("RandomBox");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(tip.objectTutorialRandomBox.activeSelf);
        Assert.Equal(AppGlobal.GetLocalizeStringByKey("TutorialRandomBox"), tip.labelComment.text);

        // The first press comes before the button is live and leaves the race paused.
        tip.objectNextBtn.SendMessage("OnClick");
        Assert.Equal(0f, Time.timeScale);
        EngineHost.RunFrames(30);
        tip.objectNextBtn.SendMessage("OnClick");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(tip.objectTutorialRandomBox.activeSelf);
        Assert.True(AppGlobal.self.IsCompleteGuide(GUIDE_TYPE.RANDOMBOX));

        // With the guide done, a second box does not pause.
        RaceScene.Hit("RandomBox");
        Assert.Equal(1f, Time.timeScale);
    }
}
