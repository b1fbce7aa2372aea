using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// A race entered from the garage as the game does, driven by frames through RunMainLogic.
public class RaceWindowTests : GameTest {
    static void Race() {
        GameHost.NewGame(RaceScene.Scenes);
        RaceScene.Enter(1);
        RaceScene.Go();
    }

    // Drives into the next rush event and plays it: over each tile the forward ray meets, the button its colour asks for
    // (Accel on blue special_tile0, Break on red special_tile1), the other one from the tile rightTiles+1 on.
    // Returns the number of tiles, once the car has driven out of the event.
    static int PlayRushEvent(int rightTiles = int.MaxValue) {
        DalligoEventWindowLogic ev = DalligoEventWindowLogic.self;
        // The first event can be up to 150 s of driving away.
        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.EVENT, 150f));
        int tiles = 0;
        Transform last = null;
        // The event is over only when the race is back in START, and the tiles counted so far are
        // returned.
        while (Main.GameState != RunMainLogic.GAMESTATE.START) {
            Transform tile = null;
            // Only layer 10 within 8 units is probed (mask 1 << 10), and the first special tile
            // among the hits is kept.
            foreach (RaycastHit h in Physics.RaycastAll(Car.raycaster.position, Car.raycaster.forward, 8f, 1 << 10))
                if (tile == null && h.transform.name.StartsWith("special_tile")) tile = h.transform;
            // Each tile gets one press while the ray stays on it; the next tile is the next one it
            // meets.
            if (tile != null && tile != last) {
                bool blue = tile.name == "special_tile0";
                // With rightTiles 1, tile 0 gets its own colour and every later tile the other;
                // the default never flips.
                if (tiles++ >= rightTiles) blue = !blue;
                (blue ? ev.objectAccel : ev.objectBreak).SendMessage("OnPress", true);
                last = tile;
            }
            EngineHost.Frame();
        }
        return tiles;
    }

    // Runs the battery down on the traps ahead until the car stops and the continue window opens.
    static ContinuePlayWindowLogic RunOutOfEnergy() {
        while (Main.GameState == RunMainLogic.GAMESTATE.START) RaceScene.Hit("Trap0");
        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.CONTINUE, 5f));
        return Main.objectContinuePlay.GetComponent<ContinuePlayWindowLogic>();
    }

    // The pause menu's give-up: the menu opens its confirmation, whose button gives up.
    static void GiveUp() {
        Main.objectPauseBtn.ClickPauseButton();
        DalligoGiveupButtonLogic giveup = RaceScene.Find<DalligoGiveupButtonLogic>();
        // The confirmation is shown directly so its give-up button takes the click.
        giveup.parentWindow.SetActive(true);
        giveup.SendMessage("OnClick");
        EngineHost.Frame();
    }

    static float BatteryMax { get { return AG.GetCurBatteryGauge(); } }

    // The rush event shows Accel and Break; each tile passed with its button scores and raises the reward rate,
    // which refills the gauges when the event ends; the event score joins the race score.
    [Fact]
    public void TheRushEventScoresItsTilesAndRefillsTheGauges() {
        Race();
        DalligoEventWindowLogic ev = DalligoEventWindowLogic.self;
        Assert.False(ev.objectAccel.activeSelf);
        Assert.True(EngineHost.RunUntil(() => ev.objectAccel.activeSelf, 150f));
        Assert.True(ev.objectAccel.GetComponent<UIImageButton>().isEnabled);
        Assert.True(ev.objectBreak.GetComponent<UIImageButton>().isEnabled);
        // The L button is hidden during the event and is back once it ends.
        Assert.False(Main.objectLButton.go.activeSelf);
        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.EVENT, 10f));
        float battery = Car.batteryGuageWindowLogic.GaugeValue;

        int tiles = PlayRushEvent();
        Assert.True(tiles >= 2);
        Assert.Equal(tiles, ev.ScoreSuccess);
        Assert.Equal(AG.GetRewardRateBySuccessInRush(tiles), ev.RewardRateSuccess);
        // The gauge is refilled by BatteryMax times the rate, less up to 0.2 for drain while the
        // frames run; e.g. max 100 and rate 0.1 gives a gain between 9.8 and 10.
        Assert.InRange(Car.batteryGuageWindowLogic.GaugeValue, battery + BatteryMax * ev.RewardRateSuccess - 0.2f, battery + BatteryMax * ev.RewardRateSuccess);
        Assert.True(Main.scoreEvent > 0);
        Assert.Equal(1f, Time.timeScale);
        EngineHost.RunSeconds(1f);
        Assert.False(ev.objectAccel.activeSelf);
        Assert.True(Main.objectLButton.go.activeSelf);
        // Leaving the event the car runs over its usual top speed.
        Assert.True(Car.Speed > Car.SpeedMax + 1f);
    }

    // A tile passed with the wrong button wipes the event's score.
    [Fact]
    public void AWrongButtonOnATileLosesTheEventScore() {
        Race();
        // Only the first tile is right: score 1, rate 0.05, and the wrong second tile wipes the
        // event score to 0.
        int tiles = PlayRushEvent(1);
        Assert.True(tiles >= 2);
        Assert.Equal(1, DalligoEventWindowLogic.self.ScoreSuccess);
        Assert.Equal(0.05f, DalligoEventWindowLogic.self.RewardRateSuccess);
        Assert.Equal(0, Main.scoreEvent);
    }

    // The in-race mission board counts its coins or bolts, says when the goal is reached, and the game over adds
    // its bonus (a share of the score or of the coins); the result shows the mission's tag.
    [Fact]
    public void TheInRaceMissionCountsAndPaysItsBonusAtGameOver() {
        Race();
        // Keeps the car from dying while the mission count climbs over several pits.
        AG.nodieForTest = true;
        IngameMissionBoardLogic board = Main.objectIngameMissionBoard;
        bool bolts = board.localizeMission.key == "IngameMissionBolt";
        Func<int> count = () => bolts ? Main.boltCount : Main.coinCount;
        Assert.Matches(@"^\(0/\d+\)$", board.labelMissionResult.text);
        // "(0/30)" gives "30)", then 30.
        int goal = int.Parse(board.labelMissionResult.text.Split('/')[1].TrimEnd(')'));
        Assert.True(EngineHost.RunUntil(() => count() > 0, 60f));
        Assert.Equal(string.Format("({0}/{1})", count(), goal), board.labelMissionResult.text);
        // No bonus is earned before the goal is reached.
        Assert.Equal(0f, Main.GetScoreBonusRate() + Main.GetGoldBonusRate());

        while (count() < goal) {   // on through the pits
            Assert.True(EngineHost.RunUntil(() => count() >= goal || Main.GameState == RunMainLogic.GAMESTATE.PITIN, 200f));
            if (count() < goal) {
                // Each pit stops the driving, so the test plays it through to get back on the
                // track.
                RaceScene.DriveToPit();
                RaceScene.StopReels(0, 1, 2);
            }
        }
        Assert.Equal("IngameMissionComplete", board.localizeMission.key);
        Assert.Equal(AppGlobal.GetLocalizeStringByKey(bolts ? "IngameMissionRewardScore" : "IngameMissionRewardGold"), board.labelMissionResult.text);
        float scoreRate = Main.GetScoreBonusRate(), goldRate = Main.GetGoldBonusRate();
        Assert.True(bolts ? scoreRate > 0f : goldRate > 0f);

        GiveUp();
        // Read before the give-up, which computes the bonuses from them.
        int coins = AG.resultCoin, total = Main.TotalScore;
        Main.objectContinuePlay.GetComponent<ContinuePlayWindowLogic>().OnClickGiveUpPlay();
        // Truncated share, e.g. 12345 at rate 0.1 gives 1234.
        Assert.Equal((int)(total * scoreRate), AG.resultBonusScore);
        Assert.Equal(total + AG.resultBonusScore, (int)AG.resultTotalScore);
        Assert.Equal((int)(coins * goldRate), AG.resultBonusCoin);
        EngineHost.RunSeconds(2f);
        Assert.True(Main.objectDalligoResultWindow.GetComponent<DalligoResultWindowLogic>().objectIngameMissionSuccessTag.activeSelf);
    }

    // The pause button stops the race and opens the menu, Resume goes on; the back key does both; losing the focus
    // pauses; Give up in the menu ends the run (in the normal race the continue offer follows).
    [Fact]
    public void PauseResumeBackKeyFocusAndGiveUp() {
        Race();
        EngineHost.RunSeconds(2f);
        PauseButtonLogic pause = Main.objectPauseBtn;
        pause.ClickPauseButton();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.menuWindow.activeSelf);
        float score = Main.scoreDistance;
        // At time scale 0 the distance score must not move over 30 frames.
        EngineHost.RunFrames(30);
        Assert.Equal(score, Main.scoreDistance);

        RaceScene.Find<DalligoResumeButtonLogic>().SendMessage("OnClick");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.menuWindow.activeSelf);
        EngineHost.RunFrames(10);
        Assert.True(Main.scoreDistance > score);

        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.menuWindow.activeSelf);
        EngineHost.RunFrames(2);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.menuWindow.activeSelf);

        // Losing focus opens the same menu as the pause button.
        AG.SendMessage("OnApplicationFocus", false);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.menuWindow.activeSelf);
        RaceScene.Find<DalligoResumeButtonLogic>().SendMessage("OnClick");

        GiveUp();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.menuWindow.activeSelf);
        Assert.Equal(RunMainLogic.GAMESTATE.CONTINUE, Main.GameState);
        Assert.True(Main.objectContinuePlay.activeSelf);
        // Once the continue offer is up, the pause button no longer stops the clock.
        pause.ClickPauseButton();
        Assert.Equal(1f, Time.timeScale);
    }

    // Out of energy, the continue window offers the run again for gems: paying refills the gauges, counts down
    // and races on.
    [Fact]
    public void ContinueWithGemsRefillsTheGaugesAndRacesOn() {
        Race();
        // 7 gems against a cost of 5 leaves 2 after continuing.
        AG.MyGem = 7;
        ContinuePlayWindowLogic cont = RunOutOfEnergy();
        Assert.Equal("7", cont.labelMyGem.text);
        Assert.Equal("5", cont.labelCostGem.text);
        // The offer still stands after 2 s.
        EngineHost.RunSeconds(2f);
        Assert.Equal(RunMainLogic.GAMESTATE.CONTINUE, Main.GameState);

        cont.OnClickContinuePlay();
        Assert.Equal(2, AG.MyGem);
        Assert.False(cont.gameObject.activeSelf);
        Assert.Equal(RunMainLogic.GAMESTATE.SIGNAL, Main.GameState);
        Assert.Equal(BatteryMax, Car.batteryGuageWindowLogic.GaugeValue);
        // The SIGNAL countdown reaches START within about 3 s.
        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.START, 3.1f));
        EngineHost.RunSeconds(3f);
        Assert.True(Car.Speed > 10f);
    }

    // Without the gems the in-race gem shop opens and stops the clock; a gem pack bought there is billed, the
    // purchase comes back unpaid and the cancel message shows; once closed, the clock runs out into the result.
    [Fact]
    public void WithoutGemsTheShopOpensAndAnUnpaidPurchaseShowsTheCancelMessage() {
        Race();
        ContinuePlayWindowLogic cont = RunOutOfEnergy();
        cont.OnClickContinuePlay();
        DalligoShopWindowLogic shop = Main.shopWindow;
        Assert.True(shop.popupGo.activeSelf);
        // The open shop holds the continue clock, so 6 s later the offer is still up.
        EngineHost.RunSeconds(6f);
        Assert.Equal(RunMainLogic.GAMESTATE.CONTINUE, Main.GameState);

        DalligoShopBuyButtonLogic buy = RaceScene.Find<DalligoShopBuyButtonLogic>();
        PurchaseInfo pack = AG.GetPurchaseItemInfo(SKU_TYPE.gem0);
        Assert.Equal(pack.value.ToString(), buy.labelCount.text);
        buy.SendMessage("OnClick");
        DalligoCommonPopup popup = Main.commonWindow;
        Assert.True(popup.popupGo.activeSelf);
        Assert.Contains(pack.price + AppGlobal.GetLocalizeStringByKey("Currency"), popup.labelComment.text);
        popup.ButtonOK();
        EngineHost.RunFrames(3);
        // The billing call is only recorded by the host; the purchase never comes back paid, so
        // the gems stay 0.
        Assert.Contains("doBilling:", string.Join(",", EngineHost.ActivityCalls));
        Assert.True(popup.popupGo.activeSelf);
        Assert.Equal(AppGlobal.GetLocalizeStringByKey("PayResultCancel"), popup.labelComment.text);
        Assert.Equal(0, AG.MyGem);
        popup.ButtonOK();
        EngineHost.Frame();
        Assert.False(popup.popupGo.activeSelf);

        shop.ClickCloseButton();
        Assert.False(shop.popupGo.activeSelf);
        // With the shop closed, the remaining clock runs out within about 5 s.
        Assert.True(EngineHost.RunUntil(() => Main.GameState == RunMainLogic.GAMESTATE.RESET, 5.1f));
        Assert.False(cont.gameObject.activeSelf);
        Assert.True(Main.objectDalligoResultWindow.activeSelf);
    }

    // When the gem package may open (3 minutes after the start, then 10 minutes after each showing) the lack of
    // gems offers it instead of the shop; its purchase is billed and comes back unpaid; giving up shows the result.
    [Fact]
    public void WithoutGemsTheGemPackageIsOfferedWhenItMayOpen() {
        Race();
        ContinuePlayWindowLogic cont = RunOutOfEnergy();
        // The private field is set by name so the package may open now; renaming it breaks this
        // test.
        typeof(AppGlobal).GetField("packageGemNextOpenTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(AG, DateTime.Now);
        cont.OnClickContinuePlay();
        DalligoPackageGemWindowLogic package = Main.packageGemWindow;
        Assert.True(package.popupGo.activeSelf);
        Assert.False(Main.shopWindow.popupGo.activeSelf);
        // Showing the package pushes its next opening out, so a second continue goes to the shop.
        Assert.False(AG.IsCanOpenPackage(PACKAGE_TYPE.GEM));

        package.ButtonBuy();
        Main.commonWindow.ButtonOK();
        EngineHost.RunFrames(3);
        Assert.Contains("doBilling:", string.Join(",", EngineHost.ActivityCalls));
        Assert.Equal(AppGlobal.GetLocalizeStringByKey("PayResultCancel"), Main.commonWindow.labelComment.text);
        Assert.False(AG.IsPurchasedPackage(PACKAGE_TYPE.GEM));
        Main.commonWindow.ButtonOK();
        package.ButtonCancel();
        Assert.False(package.popupGo.activeSelf);

        cont.OnClickContinuePlay();
        Assert.True(Main.shopWindow.popupGo.activeSelf);
        Main.shopWindow.ClickCloseButton();
        cont.OnClickGiveUpPlay();
        Assert.Equal(RunMainLogic.GAMESTATE.RESET, Main.GameState);
        Assert.True(Main.objectDalligoResultWindow.activeSelf);
    }

    // The game over opens the result: the race's coins, exp and score are paid through AG.CalcDalligoResult, the
    // challenge missions counted in the race move on, the labels count up, a first score is the best; then Retry
    // plays the race again.
    [Fact]
    public void TheResultPaysTheRaceAndRetryRacesAgain() {
        Race();
        for (int i = 0; i < 3; i++) RaceScene.Hit("Coin0");
        RaceScene.Hit("Bolt0");
        int coins = AG.resultCoin, bolts = Main.boltCount;
        Assert.True(coins >= 3);
        GiveUp();
        int total = Main.TotalScore, distance = (int)Main.scoreDistance;
        Main.objectContinuePlay.GetComponent<ContinuePlayWindowLogic>().OnClickGiveUpPlay();
        DalligoResultWindowLogic result = Main.objectDalligoResultWindow.GetComponent<DalligoResultWindowLogic>();
        Assert.True(result.gameObject.activeSelf);
        Assert.Equal(distance, AG.resultDistance);
        Assert.Equal(total, (int)AG.resultTotalScore);
        Assert.Equal(coins, AG.MyCoin);
        // Exp is the total times 0.0016, truncated; e.g. 10000 gives 16.
        Assert.Equal((int)(total * 0.0016f), AG.resultExp);
        Assert.Equal(AG.resultExp, AG.GetCarExpTotal());
        // With no earlier score, this one is the best.
        Assert.Equal(total, AG.resultTotalScoreBest);
        Assert.Equal(1, AG.AccumulatedRun);
        Assert.Equal(bolts, AG.GetCurTotalMissionCount(MISSION_TYPE.GET_BOLT));
        // Home stays disabled while the labels count up.
        Assert.False(result.objectHome.GetComponent<UIButton>().isEnabled);

        Assert.True(EngineHost.RunUntil(() => result.objectHome.GetComponent<UIButton>().isEnabled, 10f));
        // e.g. 12345 shows as "12,345(+0)".
        Assert.Equal(string.Format("{0:#,##0}(+0)", total), result.labelTotalScore.text);
        Assert.Equal(string.Format("{0:#,##0}(+0)", coins), result.labelCoin.text);
        Assert.Equal(string.Format("{0:#,##0}", coins), result.labelMyCoin.text);
        Assert.Equal(string.Format("{0:#,##0}", distance), result.lableDistance.text);
        Assert.True(result.objectBestTag.activeSelf);
        Assert.True(result.objectRetry.GetComponent<UIButton>().isEnabled);

        RunMainLogic first = Main;
        result.objectRetry.SendMessage("OnClick");
        // The click disables Retry so it cannot fire twice during the reload.
        Assert.False(result.objectRetry.GetComponent<UIButton>().isEnabled);
        Assert.True(EngineHost.RunUntil(() => Main != first && Main != null, 5f));
        Assert.Equal("scene_dalligo", Application.loadedLevelName);
        // The reloaded race starts from a zero result, but the paid coins stay.
        Assert.Equal(0, (int)AG.resultTotalScore);
        RaceScene.Go();
        Assert.Equal(RunMainLogic.GAMESTATE.START, Main.GameState);
        Assert.Equal(coins, AG.MyCoin);
    }

    // Home on the result goes back to the garage; the legacy retry button reloads the first scene.
    [Fact]
    public void HomeGoesBackToTheGarageAndTheLegacyRetryToTheTitle() {
        Race();
        GiveUp();
        Main.objectContinuePlay.GetComponent<ContinuePlayWindowLogic>().OnClickGiveUpPlay();
        DalligoResultWindowLogic result = Main.objectDalligoResultWindow.GetComponent<DalligoResultWindowLogic>();
        Assert.True(EngineHost.RunUntil(() => result.objectHome.GetComponent<UIButton>().isEnabled, 10f));
        // Disabled first so the test shows going home turns it back on.
        FingerGestures.Instance.enabled = false;
        result.objectHome.SendMessage("OnClick");
        // Home also disables Retry while the garage loads.
        Assert.False(result.objectRetry.GetComponent<UIButton>().isEnabled);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "scene_chago", 5f));
        Assert.Equal(SCENE.scene_chago, AG.CurScene);
        Assert.True(FingerGestures.Instance.enabled);
        EngineHost.RunSeconds(1f);
        Assert.NotNull(ChagoMainLogic.self);

        RaceScene.Enter(1);
        RaceScene.Go();
        GiveUp();
        Main.objectContinuePlay.GetComponent<ContinuePlayWindowLogic>().OnClickGiveUpPlay();
        RaceScene.Find<RetryButtonLogic>().SendMessage("OnClick");
        EngineHost.Frame();
        Assert.Equal("scene_title", Application.loadedLevelName);
        Assert.Equal(SCENE.scene_title, AG.CurScene);
    }
}
