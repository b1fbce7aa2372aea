using System.Linq;
using UnityEngine;
using Xunit;

// The maximum mode, entered from the invitation on the normal race's result, driven by frames through RunMainLogic.
public class RaceMaximumTests : GameTest {
    // A normal race given up at once, on its result window once Home and Retry are enabled.
    static void NormalRaceResult() {
        GameHost.NewGame(RaceScene.Scenes);
        RaceScene.Enter(1);
        RaceScene.Go();
        Main.objectPauseBtn.ClickPauseButton();
        DalligoGiveupButtonLogic giveup = RaceScene.Find<DalligoGiveupButtonLogic>();
        // The give-up window is built inactive. It is switched on here as the pause menu would
        // open it, so the button's click lands on a shown window.
        giveup.parentWindow.SetActive(true);
        giveup.SendMessage("OnClick");
        // One frame between the give-up click and the continue window's give-up, so the click's
        // effects land first.
        EngineHost.Frame();
        Main.objectContinuePlay.GetComponent<ContinuePlayWindowLogic>().OnClickGiveUpPlay();
        DalligoResultWindowLogic result = Main.objectDalligoResultWindow.GetComponent<DalligoResultWindowLogic>();
        // Waits up to 10 s for Home to be enabled. The tests click Home or Retry only after that.
        Assert.True(EngineHost.RunUntil(() => result.objectHome.GetComponent<UIButton>().isEnabled, 10f));
    }

    /// <summary>
    /// Coins by score tier, highest threshold first, and the first threshold the score reaches
    /// wins. 350000 pays 300, exactly 4000000 pays 1000, and 0 pays 50. Only a negative score falls
    /// through to 0.
    /// </summary>
    static int TierCoins(int score) {
        int[] from = { 4000000, 3000000, 1000000, 500000, 300000, 100000, 0 }, coins = { 1000, 800, 600, 400, 300, 200, 50 };
        for (int i = 0; i < from.Length; i++) if (score >= from[i]) return coins[i];
        return 0;
    }

    // Once a car grade has been upgraded, Home on the result invites to the maximum mode; OK loads
    // scene_dalligo_maximum with car 4 at grade 4; after the second pit (the first entered from a side lane) the tunnel's
    // end opens the finish popup, whose touch ends the run: the maximum result pays its score tier's coins and keeps the
    // maximum best score, which a restart finds again.
    [Fact]
    public void TheInvitationOpensTheMaximumModeWhichFinishesAfterTheSecondPit() {
        NormalRaceResult();
        // The normal best before the maximum run; the maximum result must leave it unchanged.
        int normalBest = AG.resultTotalScoreBest;
        // One car-grade upgrade recorded, the condition under which Home opens the invitation.
        AG.UpdateMission(MISSION_TYPE.UPGRADE_CAR_GRADE, 1);
        DalligoResultWindowLogic result = Main.objectDalligoResultWindow.GetComponent<DalligoResultWindowLogic>();
        result.objectHome.SendMessage("OnClick");
        MaximumModeWindowLogic invite = RaceScene.Find<MaximumModeWindowLogic>();
        Assert.True(invite.gameObject.activeSelf);
        Assert.Equal(AppGlobal.GetLocalizeStringByKey(AppGlobal.GetLocalizeKeyCarName(4)), invite.labelCarName.text);
        // The speed label ends in the truncated tenfold sum of car 4's speed gauge at 5 and look
        // gauge at 4. A sum of 12.37 shows as 123.
        Assert.EndsWith(" : " + (int)((AG.GetCarSpeedGauge(4, 5) + AG.GetCarLookSpeedGauge(4, 4)) * 10f), invite.labelSpeed.text);
        // Two seconds on, the scene is still scene_dalligo: the invitation loads nothing until OK.
        EngineHost.RunSeconds(2f);
        Assert.Equal("scene_dalligo", Application.loadedLevelName);

        RaceScene.Find<MaximumModeOKButtonLogic>().SendMessage("OnClick");
        // OK sets the mode and the maximum flag before the scene loads.
        Assert.Equal(1, AG.gameMode);
        Assert.Equal(1, AG.IsPlayMaximumMode);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "scene_dalligo_maximum" && RunMainLogic.self != null, 10f));
        // A frame after the load for the scene's Start methods, as Enter does.
        EngineHost.Frame();
        RaceScene.Go();
        Assert.Equal(RunMainLogic.RUSH_MODE.MAXIMUM, Main.RushMode);
        // The prefab name is car<id><grade>: car 4 at grade 4.
        Assert.Equal("car44(Clone)", Car.realCar.name);

        AG.nodieForTest = true;
        // The balance before the run, so the payout can be checked as tier coins plus pit gold on
        // top.
        int coins = AG.MyCoin;
        Main.objectLButton.SendMessage("OnPress", true);   // pit 1 is entered from the left lane
        Assert.Same(Car.pivotL, Car.controller.parent);
        for (int pit = 0; pit < 2; pit++) {
            Assert.True(RaceScene.DriveToPit(200f));
            Assert.Equal(pit + 1, Main.pitinCount);
            RaceScene.StopReels(0, 1, 2);
            Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.START, 20f));
            // The checks below apply to the first pit only. After the second pit the loop ends and
            // the finish popup is awaited.
            if (pit > 0) continue;
            // The first pit must not end the run: no finish popup within 20 s.
            Assert.False(EngineHost.RunUntil(() => Main.maximumFinishWindow.go.activeSelf, 20f));
            Assert.True(RaceScene.Root.transform.Find("Lens Light").gameObject.activeSelf);   // out of the pit's tunnel
        }
        Assert.True(EngineHost.RunUntil(() => Main.maximumFinishWindow.go.activeSelf, 60f));
        // The finish popup stops time.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(2, Main.pitinCount);

        Main.maximumFinishWindow.ClickTouchButton();
        // Its touch ends the run within a second.
        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.RESET, 1f));
        Assert.False(Main.maximumFinishWindow.go.activeSelf);
        MaximumResultWindowLgoic max = Main.objectDalligoResultWindow.GetComponent<MaximumResultWindowLgoic>();
        Assert.True(max.gameObject.activeSelf);
        int score = AG.resultTotalScore;
        // Pit gold is paid with the result, on top of the tier coins.
        int pitGold = AG.resultPitinReward.Where(r => r.rewardType == PITIN_REWARD_TYPE.GOLD).Sum(r => r.rewardCount);
        Assert.Equal(TierCoins(score), AG.resultCoin);
        Assert.Equal(coins + AG.resultCoin + pitGold, AG.MyCoin);
        Assert.Equal(score, AG.resultTotalScoreBestMaximum);
        Assert.Equal(score, PlayerPrefs.GetInt(LOCAL_DATA_KEY.BEST_SCORE_MAXIMUM.ToString(), 0));
        Assert.Equal(normalBest, AG.resultTotalScoreBest);
        Assert.False(max.objectRewardCoin.activeSelf);
        // The reward coin comes up only after a delay, within 5 s.
        Assert.True(EngineHost.RunUntil(() => max.objectRewardCoin.activeSelf, 5f));
        // Grouped thousands under the current culture: with comma grouping, 1234567 shows as
        // 1,234,567.
        Assert.Equal(string.Format("{0:#,##0}", score), max.labelTotalScoreBest.text);
        Assert.Equal(string.Format("{0:#,##0}", AG.resultCoin), max.objectRewardCoinValue.GetComponent<UILabel>().text);

        // A restart reloads the saved data; the maximum best must survive it.
        GameHost.Restart();
        Assert.Equal(score, AppGlobal.self.resultTotalScoreBestMaximum);
    }

    // The older challenge button of the maximum scene takes a gem for a random car and starts the race; without a
    // gem it bills a gem pack, which comes back unpaid with the cancel message.
    [Fact]
    public void TheChallengeButtonTakesAGemForARandomCar() {
        GameHost.NewGame(RaceScene.Scenes);
        // Mode 1 loads scene_dalligo_maximum directly, without the invitation.
        RaceScene.Enter(1, mode: 1);
        Assert.True(EngineHost.RunUntil(() => Main.objectPitinRewardInfoWindow.objectGameInfoPopup.activeSelf, 10f));
        MaximumChallengeButtonLogic challenge = RaceScene.Find<MaximumChallengeButtonLogic>();
        challenge.SendMessage("OnClick");
        // Three frames for the billing request to go out.
        EngineHost.RunFrames(3);
        Assert.Contains("doBilling:", string.Join(",", EngineHost.ActivityCalls));
        // Without a gem, the request is for gem0, the first gem pack.
        Assert.EndsWith(":gem0", EngineHost.ActivityCalls.Last());
        Assert.True(Main.commonWindow.popupGo.activeSelf);
        // The unpaid result shows the cancel message and leaves the gems at 0.
        Assert.Equal(AppGlobal.GetLocalizeStringByKey("PayResultCancel"), Main.commonWindow.labelComment.text);
        Assert.Equal(0, AG.MyGem);
        Main.commonWindow.ButtonOK();

        // With gems, one is taken: 3 leave 2.
        AG.MyGem = 3;
        challenge.SendMessage("OnClick");
        Assert.Equal(2, AG.MyGem);
        // Disabled once it has spent, so a second tap takes no second gem.
        Assert.False(challenge.GetComponent<UIButton>().isEnabled);
        string sprite = challenge.objectCar.GetComponent<UISprite>().spriteName;
        // The sprite names the loaded car: "car44(Clone)" gives "chago_car44".
        Assert.Equal("chago_car" + Car.realCar.name.Substring(3, 2), sprite);
        // The sprite's last digit is the grade and indexes the five grade marks: '3' - '0' is 3.
        Assert.True(challenge.objectGradeList[sprite[sprite.Length - 1] - '0'].activeSelf);
        // The window closes within 3.1 s, then the race reaches START.
        EngineHost.RunSeconds(3.1f);
        Assert.False(challenge.obectWindow.activeSelf);
        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.START, 5.1f));
    }
}
