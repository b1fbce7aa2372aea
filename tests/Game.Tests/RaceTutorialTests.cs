using UnityEngine;
using Xunit;

// The first race is the tutorial: its tracks' triggers show the 28 tooltips of DalligoTooltipWindowLogic in turn,
// each stepping AG.MoveNextTutorial; the last one completes the tutorial for good.
public class RaceTutorialTests : GameTest {
    static DalligoTooltipWindowLogic Tip { get { return DalligoTooltipWindowLogic.self; } }

    // Drives on until that step's tooltip shows (the tutorial step has then moved past it), with that text if given.
    static void Shows(TUTORIAL_STEP step, string key = null) {
        // The step has already moved one past the tooltip on show, so waiting for step + 1
        // confirms this tooltip and no later one; 120 s covers the longest drive between triggers.
        Assert.True(EngineHost.RunUntil(() => AG.TutorialStep == step + 1 && Tip.IsShowTutorial &&
            (key == null || Tip.trComment.gameObject.activeSelf && Tip.labelComment.text == AppGlobal.GetLocalizeStringByKey(key)), 120f), step.ToString());
    }

    // The tooltip's Next button, once it takes touches again (0.8 s after the tooltip opened).
    static void Next() {
        Assert.True(Tip.objectNextBtn.activeSelf);
        // Clicking before these frames are out lands while the button ignores touches, so the step
        // would not move on.
        EngineHost.RunFrames(25);
        Tip.objectNextBtn.SendMessage("OnClick");
    }

    // A tap on the pit machine when its reel has spun round to that symbol.
    static void Tap(int reel, int symbol) {
        // Each symbol covers a quarter turn and +45 puts the reel mid-quarter, e.g. symbol 2 is
        // 225 degrees.
        Main.pitMachineLogic.slotList[reel].transform.localRotation = Quaternion.Euler(symbol * 90f + 45f, 0f, 0f);
        RaceScene.TapScreen();
        // The tap must settle before the next step's tooltip is awaited.
        EngineHost.RunSeconds(0.6f);
    }

    [Fact]
    public void TheFirstRaceWalksThroughTheTutorialsSteps() {
        GameHost.NewGame(RaceScene.Scenes);
        RaceScene.Enter(1, tutorialDone: false);
        EngineHost.RunFrames(2);
        // Tooltip 0 is on screen and the step already points one past it.
        Assert.Equal(TUTORIAL_STEP.BOOSTER_STEP1, AG.TutorialStep);   // 0: the controller choice
        Assert.True(Tip.IsShowTutorial);
        Assert.True(Main.objectAskController.activeSelf);
        Assert.False(Main.objectPauseBtn.objectButton.activeSelf);
        RaceScene.Find<AskControllerOkButtonLogic>().SendMessage("OnClick");
        Assert.False(Tip.IsShowTutorial);
        RaceScene.Go();
        // Read now because the pit's pair later doubles these 5 gems to 10.
        Assert.Equal(PITIN_REWARD_TYPE.GEM, Main.GetPitinReward(0).rewardType);
        Assert.Equal(5, Main.GetPitinReward(0).rewardCount);

        // 1-9: the booster
        Shows(TUTORIAL_STEP.BOOSTER_STEP1, "TutorialBooster1");
        // Booster tooltips stop the clock while they show, and Next starts it again.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Tip.objectTutorialWing.activeSelf);
        Next();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Tip.IsShowTutorial);
        Shows(TUTORIAL_STEP.BOOSTER_STEP2, "TutorialBooster2");
        Next();
        Shows(TUTORIAL_STEP.BOOSTER_STEP3, "TutorialBooster3");
        // Step 3 has no Next button, so the booster press is what moves the tutorial on, from a
        // half-full gauge.
        Assert.False(Tip.objectNextBtn.activeSelf);
        Assert.Equal(0.5f, RunCarLogic.self.boosterGuageWindowLogic.slider.value);
        BoosterButtonLogic.self.SendMessage("OnPress", true);
        Assert.False(Tip.IsShowTutorial);
        Assert.Equal(1, Main.boostStep);
        Shows(TUTORIAL_STEP.BOOSTER_STEP4, "TutorialBooster4");
        Next();
        Shows(TUTORIAL_STEP.BOOSTER_STEP5, "TutorialBooster5");
        Next();
        Shows(TUTORIAL_STEP.BOOSTER_STEP6, "TutorialBooster6");
        Next();
        Assert.Equal(2, Main.boostStep);
        Shows(TUTORIAL_STEP.BOOSTER_STEP7, "TutorialBooster7");
        Next();
        Shows(TUTORIAL_STEP.BOOSTER_STEP8, "TutorialBooster8");
        BoosterButtonLogic.self.SendMessage("OnPress", true);
        Assert.Equal(3, Main.boostStep);
        Shows(TUTORIAL_STEP.BOOSTER_STEP9, "TutorialBooster9");
        Next();

        // 10-11: the energy gauges
        Shows(TUTORIAL_STEP.ENERGY_STEP1, "TutorialEnergy1");
        // While its tooltip shows, the battery gauge is lifted onto the tutorial panel; Next puts
        // it back under the HUD.
        Assert.Equal("TutorialPanel", RunCarLogic.self.batteryGuageWindowLogic.transform.parent.name);
        Next();
        Assert.Equal("HUD", RunCarLogic.self.batteryGuageWindowLogic.transform.parent.name);
        Shows(TUTORIAL_STEP.ENERGY_STEP2, "TutorialEnergy2");
        Assert.True(Tip.objectTutorialEnergy.activeSelf);
        Next();

        // 12-17: the rush event: Accel, then Break, each keeping the race going only while held
        DalligoEventWindowLogic ev = DalligoEventWindowLogic.self;
        Shows(TUTORIAL_STEP.EVENT_STEP1, "TutorialEvent1");
        Assert.True(ev.objectAccel.activeSelf);
        // Accel shows but is disabled until its own step.
        Assert.False(ev.objectAccel.GetComponent<UIImageButton>().isEnabled);
        Next();
        Shows(TUTORIAL_STEP.EVENT_STEP2);
        Assert.Equal(RunMainLogic.GAMESTATE.EVENT, Main.GameState);
        Assert.True(Tip.objectTutorialEventWindow.objectAccelAlert.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        ev.objectAccel.SendMessage("OnPress", true);
        Assert.Equal(TUTORIAL_STEP.EVENT_STEP4, AG.TutorialStep);   // 14 shows: hold Accel
        Assert.Equal(1f, Time.timeScale);
        // Releasing Accel stops the clock again and pressing resumes it, so the race goes on only
        // while the button is held.
        ev.objectAccel.SendMessage("OnPress", false);
        Assert.Equal(0f, Time.timeScale);
        ev.objectAccel.SendMessage("OnPress", true);
        Assert.Equal(1f, Time.timeScale);
        // Shows waits here until Accel has been held long enough for the Break step.
        Shows(TUTORIAL_STEP.EVENT_STEP4);
        Assert.False(ev.objectAccel.activeSelf);
        Assert.True(Tip.objectTutorialEventWindow.objectBreakAlert.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        ev.objectBreak.SendMessage("OnPress", true);
        Assert.Equal(TUTORIAL_STEP.EVENT_STEP6, AG.TutorialStep);   // 16 shows: hold Break
        Assert.Equal(1f, Time.timeScale);
        Shows(TUTORIAL_STEP.EVENT_STEP6, "TutorialEvent2");
        Assert.False(ev.objectBreak.activeSelf);
        Next();

        // 18-20: the klaxon clears the hurdle ahead
        Shows(TUTORIAL_STEP.HURDLE_KLAXON_STEP1, "TutorialHurdleAndKlaxon1");
        Assert.True(Tip.objectTutorialKlaxon.activeSelf);
        Next();
        Shows(TUTORIAL_STEP.HURDLE_KLAXON_STEP2, "TutorialHurdleAndKlaxon2");
        Assert.True(Main.klaxonBtnWindow.objectklaxonBtn.activeSelf);
        Main.klaxonBtnWindow.ClickButton();
        // The klaxon clears the hurdle, which scores 10000.
        Assert.Equal(10000, Main.scoreBreak);
        Shows(TUTORIAL_STEP.HURDLE_KLAXON_STEP3, "TutorialHurdleAndKlaxon3");
        Next();

        // 21-26: the pit: the machine's three reels, then its reward (5 gems, a pair: x2)
        Shows(TUTORIAL_STEP.PITIN_STEP1, "TutorialPitin1");
        Next();
        Shows(TUTORIAL_STEP.PITIN_STEP2, "TutorialPitin2");
        Assert.Equal(RunMainLogic.GAMESTATE.PITIN, Main.GameState);
        Assert.True(Main.pitMachineLogic.gameObject.activeSelf);
        Next();
        Shows(TUTORIAL_STEP.PITIN_STEP3);
        Assert.True(Tip.trArrowSprite.gameObject.activeSelf);
        // Symbols 2, 2, 1 make a pair, so the reward count is 2 and the 5 gems become 10.
        Tap(0, 2);
        Shows(TUTORIAL_STEP.PITIN_STEP4);
        Tap(1, 2);
        Shows(TUTORIAL_STEP.PITIN_STEP5);
        Tap(2, 1);
        Shows(TUTORIAL_STEP.PITIN_STEP6, "TutorialPitin3");
        Assert.Equal(2, Main.pitMachineLogic.GetRewardCount());
        Assert.Equal(10, AG.resultPitinReward[0].rewardCount);
        Next();
        // The pit hands back to normal driving before the tunnel's end triggers the finish.
        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.START, 20f));

        // 27: the finish, at the tunnel's end: the tutorial is complete, and stays so
        Shows(TUTORIAL_STEP.FINISH, "TutorialFinish");
        Assert.True(Main.objectPauseBtn.objectButton.activeSelf);
        // Until the last Next, the stored step stays unwritten and reads as the -1 default.
        Assert.Equal(-1, PlayerPrefs.GetInt(LOCAL_DATA_KEY.TUTORIAL_STEP.ToString(), -1));
        Next();
        Assert.False(Tip.IsShowTutorial);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AG.IsPlayTutorial());
        Assert.Equal((int)TUTORIAL_STEP.COMPLETE, PlayerPrefs.GetInt(LOCAL_DATA_KEY.TUTORIAL_STEP.ToString(), -1));

        // Restart reads the step back from PlayerPrefs, so the tutorial does not replay.
        GameHost.Restart();
        Assert.Equal(TUTORIAL_STEP.COMPLETE, AppGlobal.self.TutorialStep);
    }
}
