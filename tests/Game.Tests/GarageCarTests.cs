/*
 * Drives the garage scene through its start sequence, car browsing, car and look purchases, stat
 * and skill upgrades and the real-money gem purchase, then checks the saved values read through AG
 * and the state of the windows held by CML. Most tests begin with GarageScene.StartReturning(0)
 * and reach components through GarageScene.Get, while the start-sequence tests boot through
 * GameHost.NewGame or GameHost.Restart with GarageScene.Scenes. Frames are stepped by
 * EngineHost.RunFrames, RunSeconds or RunUntil, so an assertion made right after a click checks
 * what the click did at once, and waits are added where a window opens over frames or a scene load
 * follows. GameTest.Dispose fails any test whose code logged an "[engine]" exception, even when
 * all its asserts passed.
 */
using System;
using UnityEngine;
using Xunit;

// The garage's start sequence, its car jobs and the real-money purchase, each triggered as Unity and NGUI would (SendMessage
// "OnClick"/"OnSelect", the EventDelegate targets a button's onClick calls, a drag of the carousel, the back key)
// on the objects GarageScene builds.
public class GarageCarTests : GameTest
{
    /// <summary>
    /// Checks that the shop is listed as the open popup and which tab shows. With gemTab true the
    /// cash content must be active and the coin content hidden, with false the reverse; the item
    /// content is not checked here.
    /// </summary>
    static void AssertShopOpenOn(bool gemTab)
    {
        Assert.True(CML.IsOpenPopup(POPUP_TYPE.SHOP));
        Assert.True(CML.shopWindow.go.activeSelf);
        Assert.Equal(gemTab, CML.shopWindow.objectCashContent.activeSelf);
        Assert.Equal(!gemTab, CML.shopWindow.objectCoinContent.activeSelf);
    }

    // ---- garage start sequence ----

    [Fact]
    public void FirstRun_PicksAFreeFirstCarThenGoesToMandlgo()
    {
        // A fresh save with nothing owned, so the start sequence shows the first-car choice
        // instead of the garage panel; half a second of frames lets that window open.
        GameHost.NewGame(GarageScene.Scenes);
        EngineHost.RunSeconds(0.5f);
        Assert.True(CML.carFirstSelectWindow.go.activeSelf);
        Assert.False(CML.chagoPanel.activeSelf);

        // Selecting a car is NGUI's OnSelect message with true, and it is sent before the mandlgo
        // button's click so the click confirms car 1. The gem balance of 0 afterwards shows the
        // first car cost nothing.
        GarageScene.Get<ChagoFirstSelectCar1Logic>().gameObject.SendMessage("OnSelect", true);
        Click(GarageScene.Get<ChagoFirstMandlgoButtonLogic>());

        Assert.True(AG.IsPurchasedCar(1));
        Assert.False(AG.IsPurchasedCar(0));
        Assert.Equal(1, AG.MyCarID);
        Assert.Equal(0, AG.MyGem);
        // The scene change happens over frames, so up to 10 seconds of engine time are run until
        // the loaded level name matches, and the flag RunUntil returns must be true.
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "scene_mandlgo", 10f));
    }

    /// <summary>
    /// The start sequence on a new day: the attendance reward is paid first, and the race tutorial
    /// prompt is held back until the attendance window is closed with OK.
    /// </summary>
    [Fact]
    public void NewDay_AttendancePaysThenTutorialPromptOpens()
    {
        GameHost.NewGame(GarageScene.Scenes);
        // Car 0 is bought before the restart and the attendance time set one day back, so the
        // restart counts a new day that keeps the streak going.
        AG.BuyCarByGem(0, true);
        AG.AttendanceTime = DateTime.Now.AddDays(-1);
        AG.MyCoin = 1000;
        GameHost.Restart(GarageScene.Scenes);

        DailyAttendanceWindowLogic attendance = CML.dailyAttendanceWindow;
        Assert.True(EngineHost.RunUntil(() => attendance.objectOkButton.activeSelf, 10f));
        // Worked: the 1000 coins set before the restart plus the day-1 reward of 100 give 1100,
        // and the streak count becomes 1 with its first check shown.
        Assert.Equal(1100, AG.MyCoin);
        Assert.Equal(1, AG.AttendanceCount);
        Assert.True(attendance.objectCheckList[0].activeSelf);
        Assert.False(CML.TutorialPlayGameWindow.popup.activeSelf);

        // Two frames after OK let the attendance window close and the tutorial prompt, with its
        // arrow, open in its place.
        attendance.ClickOKButton();
        EngineHost.RunFrames(2);
        Assert.False(attendance.go.activeSelf);
        Assert.True(CML.TutorialPlayGameWindow.popup.activeSelf);
        Assert.True(CML.TutorialPlayGameWindow.tutorialArrow.activeSelf);
    }

    /// <summary>
    /// A return from a race where the car levelled up: the level-up window pays its coins, closes
    /// by itself, and then the performance guide starts.
    /// </summary>
    [Fact]
    public void BackFromARace_LevelUpPopupPaysThenPerformanceGuideStarts()
    {
        GameHost.NewGame(GarageScene.Scenes);
        AG.BuyCarByGem(0, true);
        // Attendance already taken today and the tutorial completed, so neither the attendance
        // window nor the tutorial prompt opens ahead of the level-up window. Loading scene_chago
        // directly, not through the title, starts the garage as after a race, with gameMode 1 and
        // the new experience in place.
        AG.AttendanceTime = DateTime.Now;
        AG.CompleteTutorial();
        AG.MyCoin = 1000;
        AG.gameMode = 1;
        AG.UpdateExp(0, AG.GetTotalExpByLevel(3));      // as a race result gives it
        Application.LoadLevel("scene_chago");

        EngineHost.RunSeconds(1.5f);
        Assert.Equal(0, AG.gameMode);                   // MODE_TYPE.CHAGO
        Assert.True(CML.carLevelUpWindow.go.activeSelf);
        // Worked: going from level 1 to 3 pays 500 coins per level, 1000, so the 1000 coins set
        // before become 2000 within the first 1.5 seconds.
        Assert.Equal("3", CML.carLevelUpWindow.labelLv.text);
        Assert.Equal("1000", CML.carLevelUpWindow.labelRewardCnt.text);
        Assert.Equal(2000, AG.MyCoin);

        // After 3.5 more seconds the level-up window has closed with no popup left, and 2000 coins
        // meet the performance guide's 1000-coin condition, so its first step shows with its
        // comment.
        EngineHost.RunSeconds(3.5f);
        Assert.False(CML.carLevelUpWindow.go.activeSelf);
        Assert.False(CML.IsOpenPopup());
        Assert.Equal(GUIDE_STEP.UPGRADE_PERFORMANCE_STEP1, ChagoGuideLogic.self.CurShowGuideStep);
        Assert.Equal("来升级你的赛车性能吧！", ChagoGuideLogic.self.labelComment.text);
        Assert.True(ChagoGuideLogic.self.trComment.gameObject.activeSelf);
    }

    // ---- browse cars and looks ----

    [Fact]
    public void DragToTheNextCar_SelectsItAndTheDisplaysFollow()
    {
        // Car 0 is the owned and selected car after this start, as the MyCarID check below
        // confirms; its speed label text is kept to show the label changes when another car is
        // shown.
        GarageScene.StartReturning(0);
        ChagoStatSpeedLogic speed = GarageScene.Get<ChagoStatSpeedLogic>();
        string ownSpeed = speed.labelStat.text;

        // Dragging the carousel to car 1 changes the shown car, and the name, price, stat and
        // experience displays are expected to follow it while the selected car stays 0.
        GarageScene.DragCarouselTo(1);

        Assert.Equal(1, AG.MyCarTempID);
        Assert.Equal(0, AG.MyCarID);                    // car 1 is not owned
        Assert.True(GarageScene.Get<ChagoCarNameWindowLogic>().objectCarLName[1].activeSelf);
        Assert.False(GarageScene.Get<ChagoCarNameWindowLogic>().objectCarLName[0].activeSelf);
        ChagoCollectionCarPriceLogic price = GarageScene.Get<ChagoCollectionCarPriceLogic>();
        Assert.True(price.go.activeSelf);
        // The price label formats the gem price with "#,##0", so a price of 1200 would show as
        // "1,200".
        Assert.Equal(AG.GetCarGemPrice(1).ToString("#,##0"), price.carPriceLabel.text);
        // A car that is not owned gets a disabled upgrade-open button and an experience slider at
        // 0.
        Assert.False(GarageScene.Get<ChagoStatsUpgradeOpenLogic>().upgradeBtn.isEnabled);
        Assert.NotEqual(ownSpeed, speed.labelStat.text);
        Assert.Equal(0f, GarageScene.Get<ChagoCarExpLogic>().GetComponent<UISlider>().value);
    }

    /// <summary>
    /// Moving to the next look of the owned car enables the left arrow and shows that look's grade,
    /// its upgrade button, its tire bonus and its model.
    /// </summary>
    [Fact]
    public void NextLookOfTheOwnedCar_ShowsItsUpgradeButtonAndModel()
    {
        GarageScene.StartReturning(0);
        ChagoModelLeftButtonLogic left = GarageScene.Get<ChagoModelLeftButtonLogic>();
        // The first look is index 0, so the left arrow starts disabled.
        Assert.False(left.leftBtn.isEnabled);

        Click(GarageScene.Get<ChagoModelRightButtonLogic>());
        // Half a second of frames lets the model and the displays update after the right arrow
        // moved to look 1.
        EngineHost.RunSeconds(0.5f);

        Assert.Equal(1, AG.SelectModel);
        Assert.True(left.leftBtn.isEnabled);
        // The grade slider must read 0.4 for look 1, compared to three decimals.
        Assert.Equal(0.4f, GarageScene.Get<ChagoCarGradeLogic>().slider.value, 3);
        ChagoUpgradeButtonLogic upgrade = GarageScene.Get<ChagoUpgradeButtonLogic>();
        Assert.True(upgrade.go.activeSelf);
        Assert.True(upgrade.upgradeBtn.isEnabled);
        // The tire stat label carries a "(+" bonus part for this look, and a child named objectCar
        // must exist under the car root once the model is built.
        Assert.Contains("(+", GarageScene.Get<ChagoStatTireLogic>().labelStat.text);
        Assert.NotNull(GarageScene.Get<ChagoCarRootLogic>().transform.Find("objectCar"));

        // The left arrow goes back to look 0 at once, without any frames.
        Click(left);
        Assert.Equal(0, AG.SelectModel);
    }

    // ---- buy a car with gems ----

    [Fact]
    public void BuyTheShownCarWithGems_OwnsItThenGoesToMandlgo()
    {
        GarageScene.StartReturning(0);
        GarageScene.DragCarouselTo(1);
        // Worked: gems set to the price plus 5, so exactly 5 remain after the purchase; the next
        // test covers one gem short.
        AG.MyGem = AG.GetCarGemPrice(1) + 5;

        // The price panel's buy button spends the gems, marks car 1 owned and selected, counts one
        // BUY_CAR mission and then leaves for scene_mandlgo.
        GarageScene.Get<ChagoCollectionCarPriceLogic>().ClickPurcahseCarButton();

        Assert.True(AG.IsPurchasedCar(1));
        Assert.Equal(1, AG.MyCarID);
        Assert.Equal(5, AG.MyGem);
        Assert.Equal(1, AG.GetCurTotalMissionCount(MISSION_TYPE.BUY_CAR));
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "scene_mandlgo", 10f));
    }

    [Fact]
    public void NotEnoughGems_OpensTheGemShopAndBuysNothing()
    {
        GarageScene.StartReturning(0);
        GarageScene.DragCarouselTo(1);
        // One gem short of the price: the button opens the gem shop instead, no gems are spent,
        // and two seconds of frames show no scene change follows.
        AG.MyGem = AG.GetCarGemPrice(1) - 1;

        GarageScene.Get<ChagoCollectionCarPriceLogic>().ClickPurcahseCarButton();
        EngineHost.RunSeconds(2f);

        Assert.False(AG.IsPurchasedCar(1));
        Assert.Equal(AG.GetCarGemPrice(1) - 1, AG.MyGem);
        AssertShopOpenOn(true);                         // the packages may not open in the first 3 minutes
        Assert.Equal("scene_chago", Application.loadedLevelName);
    }

    [Fact]
    public void Car4_OpensTheLuxuryPackageInstead()
    {
        GarageScene.StartReturning(0);
        // Car 4 is handled apart from the others: its buy button opens the luxury package popup
        // instead of buying, and the 1000 gems stay untouched.
        GarageScene.DragCarouselTo(4);
        Assert.Equal(4, AG.MyCarTempID);
        AG.MyGem = 1000;

        GarageScene.Get<ChagoCollectionCarPriceLogic>().ClickPurcahseCarButton();

        Assert.True(CML.IsOpenPopup(POPUP_TYPE.PACKAGE_LUXURY));
        Assert.True(CML.packageLuxuryWindow.popupGo.activeSelf);
        Assert.False(AG.IsPurchasedCar(4));
        Assert.Equal(1000, AG.MyGem);
    }

    // ---- stat upgrades ----

    [Fact]
    public void UpgradeSpeedWithCoinsThenRapidToMaxWithGems()
    {
        GarageScene.StartReturning(0);
        // The coins are set to exactly the normal price at speed level 0 and the gems to the rapid
        // price counted from level 1, so each purchase leaves 0 and a wrong price would show as a
        // remainder.
        int price = AG.GetCurCarUpgradePrice(0, 0);
        int rapid = AG.GetCurCarRapidUpgradePrice(0, 1);
        AG.MyCoin = price;
        AG.MyGem = rapid;

        // The stat buttons are found by object name; SPEEDOpen opens the performance window on its
        // speed part after two frames, with the price label formatted with "#,##0".
        Click(GarageScene.Get<ChagoStatsUpgradeOpenLogic>("SPEEDOpen"));
        EngineHost.RunFrames(2);
        Assert.True(CML.upgradeCarPerformanceWindow.objectSpeedWindow.activeSelf);
        ChagoStatsUpgradeSpeedLogic speed = GarageScene.Get<ChagoStatsUpgradeSpeedLogic>();
        Assert.Equal(price.ToString("#,##0"), speed.labelUpgradePrice.text);

        speed.ClickUpgradeButton();
        Assert.Equal(1, AG.GetCarSpeedLevel(0));
        Assert.Equal(0, AG.MyCoin);
        // Worked: one level of the top level 5 puts the slider at 1/5 = 0.2, compared to three
        // decimals, and the rapid price label now shows the price from level 1.
        Assert.Equal(0.2f, speed.slider.value, 3);
        Assert.Equal(rapid.ToString("#,##0"), speed.labelRapidUpgradePrice.text);

        // Rapid upgrade takes speed from level 1 straight to 5, replaces the upgrade button with
        // the max mark and counts one UPGRADE_RAPID_CAR mission.
        speed.ClickRapidUpgradeButton();
        Assert.Equal(5, AG.GetCarSpeedLevel(0));
        Assert.Equal(0, AG.MyGem);
        Assert.True(speed.objectMax.activeSelf);
        Assert.False(speed.objectUpgradeBtn.activeSelf);
        Assert.Equal(1, AG.GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_RAPID_CAR));
    }

    [Fact]
    public void AtMaxLevel_NeitherUpgradeSpends()
    {
        GarageScene.StartReturning(0);
        // Gems set to the rapid price from tire level 0 and the rapid upgrade called on CML
        // directly, so the tire is already at level 5 before its window opens.
        AG.MyGem = AG.GetCurCarRapidUpgradePrice(0, 0);
        Assert.True(CML.RapidUpgradeCarPerformance(ChagoMainLogic.CAR_UPGRADE_TYPE.TIRE));
        // Large balances make sure only the max level, not a lack of money, can keep either button
        // from spending.
        AG.MyCoin = 100000;
        AG.MyGem = 1000;

        Click(GarageScene.Get<ChagoStatsUpgradeOpenLogic>("TIREOpen"));
        EngineHost.RunFrames(2);
        ChagoStatsUpgradeTireLogic tire = GarageScene.Get<ChagoStatsUpgradeTireLogic>();
        Assert.True(tire.objectMax.activeSelf);
        // With the tire at max, both buttons leave the level at 5 and both balances unchanged.
        tire.ClickUpgradeButton();
        tire.ClickRapidUpgradeButton();

        Assert.Equal(5, AG.GetCarTireLevel(0));
        Assert.Equal(100000, AG.MyCoin);
        Assert.Equal(1000, AG.MyGem);
    }

    /// <summary>
    /// After this start there are no coins and no gems, so both battery buttons end in the shop.
    /// </summary>
    [Fact]
    public void LackOfCoinsOpensTheCoinShop_LackOfGemsMovesItToTheGemTab()
    {
        GarageScene.StartReturning(0);
        Click(GarageScene.Get<ChagoStatsUpgradeOpenLogic>("BATTERYOpen"));
        EngineHost.RunFrames(2);
        ChagoStatsUpgradeBatteryLogic battery = GarageScene.Get<ChagoStatsUpgradeBatteryLogic>();

        // The normal upgrade lacks coins and opens the shop on the coin tab; the rapid upgrade
        // then lacks gems and moves the same shop to the gem tab, while the performance window
        // stays listed as open underneath.
        battery.ClickUpgradeButton();
        AssertShopOpenOn(false);
        battery.ClickRapidUpgradeButton();
        AssertShopOpenOn(true);

        Assert.Equal(0, AG.GetCarBatteryLevel(0));
        Assert.True(CML.IsOpenPopup(POPUP_TYPE.UPGRADE_CAR_PERFORMANCE));
    }

    // ---- look upgrade, buy car level ----

    [Fact]
    public void LevelTooLow_OpensBuyLevel_BuyingTheLevelPaysTheLevelUpCoins()
    {
        GarageScene.StartReturning(0);
        // 1000 gems are given so the price is not what stops the look upgrade; the car is still
        // level 1, below the level look 1 needs.
        AG.MyGem = 1000;
        Click(GarageScene.Get<ChagoModelRightButtonLogic>());
        EngineHost.RunFrames(2);
        // Look 1's upgrade button opens the look window; its gem button shows "LV." with the
        // needed level, and the coin button is disabled while the level is too low.
        Click(GarageScene.Get<ChagoUpgradeButtonLogic>());
        Assert.True(CML.upgradeCarLookWindow.go.activeSelf);
        int needLevel = AG.GetCarLookNeedLevel(0, 1);
        ChagoUpgradeOkByGemButtonLogic byGem = GarageScene.Get<ChagoUpgradeOkByGemButtonLogic>();
        Assert.Equal("LV." + needLevel, byGem.GetComponentsInChildren<UILabel>(true)[0].text);
        Assert.False(GarageScene.Get<ChagoUpgradeOkByCoinButtonLogic>().GetComponent<UIButton>().isEnabled);

        // With the level too low, the gem button opens the buy-level popup instead of buying the
        // look; it shows "Lv.1  >>  Lv." with the needed level and has spent nothing yet.
        Click(byGem);
        ChagoBuyCarLevelWindowLogic buyLevel = CML.buyCarLevelWindow;
        Assert.True(buyLevel.popupGo.activeSelf);
        Assert.Equal("Lv.1  >>  Lv." + needLevel, buyLevel.labelLevel.text);
        Assert.Equal(0, AG.GetCarPurchasedGrade(0));
        Assert.Equal(1000, AG.MyGem);

        // OK buys the levels: the car reaches the needed level and its level label updates at
        // once, and the level-up window opens within 1.2 seconds. Worked: for a needed level of 3
        // it pays 500 × 2 = 1000 coins, counted from 0.
        buyLevel.ClickOKButton();
        Assert.False(buyLevel.popupGo.activeSelf);
        Assert.Equal(needLevel, AG.GetCarLevel());
        Assert.Equal("Lv." + needLevel, GarageScene.Get<CarLevelLabelLogic>().GetComponent<UILabel>().text);
        EngineHost.RunSeconds(1.2f);
        Assert.True(CML.carLevelUpWindow.go.activeSelf);
        Assert.Equal(500 * (needLevel - 1), AG.MyCoin);
    }

    [Fact]
    public void UpgradeTheLookWithGems_ThenMandlgo()
    {
        GarageScene.StartReturning(0);
        // Experience set to exactly the total for look 1's needed level, so the level gate is met,
        // and gems set to exactly the gem price, so the purchase leaves 0.
        AG.UpdateExp(0, AG.GetTotalExpByLevel(AG.GetCarLookNeedLevel(0, 1)));
        int price = AG.GetCarLookGemPrice(0, 1);
        AG.MyGem = price;
        Click(GarageScene.Get<ChagoModelRightButtonLogic>());
        EngineHost.RunFrames(2);
        Click(GarageScene.Get<ChagoUpgradeButtonLogic>());
        Assert.Equal(price.ToString("#,##0"), GarageScene.Get<ChagoUpgradePriceLabelLogic>().GetComponent<UILabel>().text);

        Click(GarageScene.Get<ChagoUpgradeOkByGemButtonLogic>());

        // The purchased grade of car 0 becomes 1, look 1 is recorded as the last selected look,
        // one UPGRADE_CAR_GRADE mission counts, and the garage then leaves for scene_mandlgo.
        Assert.Equal(1, AG.GetCarPurchasedGrade(0));
        Assert.Equal(1, AG.SelectModelLast);
        Assert.Equal(0, AG.MyGem);
        Assert.Equal(1, AG.GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_CAR_GRADE));
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "scene_mandlgo", 10f));
    }

    [Fact]
    public void UpgradeTheLookWithCoins_ThenMandlgo()
    {
        GarageScene.StartReturning(0);
        AG.UpdateExp(0, AG.GetTotalExpByLevel(AG.GetCarLookNeedLevel(0, 1)));
        // With the level met and 100000 coins the coin button is enabled; only that some coins
        // were spent is checked, not the amount.
        AG.MyCoin = 100000;
        Click(GarageScene.Get<ChagoModelRightButtonLogic>());
        EngineHost.RunFrames(2);
        Click(GarageScene.Get<ChagoUpgradeButtonLogic>());
        ChagoUpgradeOkByCoinButtonLogic byCoin = GarageScene.Get<ChagoUpgradeOkByCoinButtonLogic>();
        Assert.True(byCoin.GetComponent<UIButton>().isEnabled);

        Click(byCoin);

        Assert.Equal(1, AG.GetCarPurchasedGrade(0));
        Assert.True(AG.MyCoin < 100000);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "scene_mandlgo", 10f));
    }

    [Fact]
    public void NotEnoughGemsOrCoins_OpensTheShopAndKeepsTheLook()
    {
        GarageScene.StartReturning(0);
        // Level met but no gems and no coins: the gem button opens the shop on the gem tab and,
        // once that is closed, the coin button opens it on the coin tab.
        AG.UpdateExp(0, AG.GetTotalExpByLevel(AG.GetCarLookNeedLevel(0, 1)));
        Click(GarageScene.Get<ChagoModelRightButtonLogic>());
        EngineHost.RunFrames(2);
        Click(GarageScene.Get<ChagoUpgradeButtonLogic>());

        Click(GarageScene.Get<ChagoUpgradeOkByGemButtonLogic>());
        AssertShopOpenOn(true);
        CML.shopWindow.ClickCloseButton();
        Click(GarageScene.Get<ChagoUpgradeOkByCoinButtonLogic>());
        AssertShopOpenOn(false);

        // The grade stays 0, and two seconds of frames show the garage is not left.
        Assert.Equal(0, AG.GetCarPurchasedGrade(0));
        EngineHost.RunSeconds(2f);
        Assert.Equal("scene_chago", Application.loadedLevelName);
    }

    // ---- enchant skills ----

    [Fact]
    public void EnchantWithCoinsAndWithGems()
    {
        GarageScene.StartReturning(0);
        // Worked: coins set to the COIN_AMOUNT price at grade 0 and gems to the BOLT_AMOUNT price
        // at grade 0, so the coin skill is paid in coins, the bolt skill in gems, and both
        // balances end at 0.
        int coinPrice = AG.GetPriceSkillUpgrade(SKILL_TYPE.COIN_AMOUNT, 0);
        int boltPrice = AG.GetPriceSkillUpgrade(SKILL_TYPE.BOLT_AMOUNT, 0);
        AG.MyCoin = coinPrice;
        AG.MyGem = boltPrice;
        // The skill window opens through the main tab's skill button after two frames.
        Click(CML.mainTabLogic.skillBtnLogic);
        EngineHost.RunFrames(2);
        Assert.True(CML.mainTabLogic.objectSkillWindow.activeSelf);

        EnchantCoin coin = GarageScene.Get<EnchantCoin>();
        coin.ClickButton();
        GarageScene.Get<EnchantBolt>().ClickButton();

        Assert.Equal(1, AG.CoinGrade);
        Assert.Equal(1, AG.BoltGrade);
        Assert.Equal(0, AG.MyCoin);
        Assert.Equal(0, AG.MyGem);
        // At grade 1 the slider reads 0.2 and the label shows the grade-1 price formatted with
        // "#,##0".
        Assert.Equal(0.2f, coin.slider.value, 3);
        Assert.Equal(AG.GetPriceSkillUpgrade(SKILL_TYPE.COIN_AMOUNT, 1).ToString("#,##0"), coin.label.text);
        Assert.Equal(1, AG.GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_SKILL_COIN));
    }

    [Fact]
    public void AtMaxGrade_ShowsMaxAndSpendsNoMore()
    {
        GarageScene.StartReturning(0);
        // Grade 4 with ample coins: the first click buys grade 5, the top, and the coins after it
        // are kept so the second click can be shown to spend nothing.
        AG.ShieldGrade = 4;
        AG.MyCoin = 1000000;
        Click(CML.mainTabLogic.skillBtnLogic);
        EngineHost.RunFrames(2);
        EnchantShieldLogic shield = GarageScene.Get<EnchantShieldLogic>();

        shield.ClickButton();
        int coins = AG.MyCoin;
        shield.ClickButton();

        // At grade 5 the max mark replaces the skill's button.
        Assert.Equal(5, AG.ShieldGrade);
        Assert.Equal(coins, AG.MyCoin);
        Assert.True(shield.objectMax.activeSelf);
        Assert.False(shield.objectBtn.activeSelf);
    }

    [Fact]
    public void LackOfCoinsOrGems_OpensTheShopTab()
    {
        GarageScene.StartReturning(0);
        Click(CML.mainTabLogic.skillBtnLogic);
        EngineHost.RunFrames(2);

        // With no coins and no gems, the klaxon skill opens the shop on the coin tab and the
        // magnetic skill moves it to the gem tab; neither grade moves.
        GarageScene.Get<EnchantKlaxon>().ClickButton();
        AssertShopOpenOn(false);
        GarageScene.Get<EnchantMagneticLogic>().ClickButton();
        AssertShopOpenOn(true);

        Assert.Equal(0, AG.KlaxonGrade);
        Assert.Equal(0, AG.MagneticGrade);
    }

    // ---- real-money purchase, ChagoCommonPopup ----

    static ChagoShopBuyButtonLogic OpenGemShopAndConfirmGem0()
    {
        // Opens the shop on the gem tab through the cash button and clicks the first gem slot,
        // whose confirmation popup shows a cancel button. After OK, three frames give the billing
        // answer time to arrive; the slot is returned to the caller.
        Click(GarageScene.Get<ChagoCashButtonLogic>());
        EngineHost.RunFrames(2);
        ChagoShopBuyButtonLogic gem0 = CML.shopWindow.objectCashContent.transform.GetComponentsInChildren<ChagoShopBuyButtonLogic>()[0];
        Click(gem0);
        EngineHost.RunFrames(2);
        Assert.True(CML.commonMessagePopup.popupGo.activeSelf);
        Assert.True(CML.commonMessagePopup.btnCancelTr.gameObject.activeSelf);
        CML.commonMessagePopup.ButtonOK();
        EngineHost.RunFrames(3);
        return gem0;
    }

    [Fact]
    public void GemPurchaseLeftUnpaid_ShowsTheCancelMessageAndGivesNothing()
    {
        // No billing answer is set, so the purchase ends as cancelled.
        GarageScene.StartReturning(0);

        OpenGemShopAndConfirmGem0();

        // The billing call for gem0 was still made; no gems are given, the wait object is gone,
        // and the popup shows the cancel message with its cancel button hidden.
        Assert.Contains("doBilling:001:gem0", EngineHost.ActivityCalls);
        Assert.Equal(0, AG.MyGem);
        Assert.False(CML.IsActiveWaitObject());
        Assert.True(CML.commonMessagePopup.popupGo.activeSelf);
        Assert.Equal("支付已取消", CML.commonMessagePopup.labelComment.text);
        Assert.False(CML.commonMessagePopup.btnCancelTr.gameObject.activeSelf);
    }

    [Fact]
    public void GemPurchasePaid_GivesThePriceTableGems()
    {
        GarageScene.StartReturning(0);
        // Setting the billing answer before the purchase makes it report success.
        EngineHost.SetBillingAnswer("SUCCESS");

        OpenGemShopAndConfirmGem0();

        // Worked: the gems given are value plus value2 from the price table, so a value of 60 with
        // a value2 of 6 would give 66; the popup is closed afterwards.
        PurchaseInfo gem0 = AG.GetPurchaseItemInfo(SKU_TYPE.gem0);
        Assert.True(gem0.value > 0);
        Assert.Equal(gem0.value + gem0.value2, AG.MyGem);
        Assert.False(CML.commonMessagePopup.popupGo.activeSelf);
    }

    [Fact]
    public void CommonPopup_WaitsForAnAnswer_BackKeyCancelsAndClosesIt()
    {
        GarageScene.StartReturning(0);
        bool done = false;
        // The local coroutine opens the common popup and waits on it; done turns true only once
        // the popup has been answered, so it is still false after a second with no answer.
        System.Collections.IEnumerator Ask()
        {
            yield return CML.StartCoroutine(CML.OpenPopupCommonMessage("sure?", "Yes", 2));
            done = true;
        }
        CML.StartCoroutine(Ask());
        EngineHost.RunSeconds(1f);
        Assert.False(done);
        Assert.Equal("sure?", CML.commonMessagePopup.labelComment.text);
        Assert.Equal("Yes", CML.commonMessagePopup.labelOKButton.text);
        // While the popup is open the shared background panel sits one depth below it and its
        // sprite shows.
        Assert.Equal(CML.commonMessagePopup.GetPanelDepth() - 1, CML.bgPanel.depth);
        Assert.True(CML.bgSprite.activeSelf);

        // Escape answers the popup with CANCEL, and three frames let the waiting coroutine resume.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(3);

        Assert.True(done);
        Assert.Equal(COMMON_POPUP_MESSAGE.CANCEL, CML.GetCommonPopupMessage());
        Assert.False(CML.commonMessagePopup.popupGo.activeSelf);
        // Afterwards no popup is listed, the background is hidden, and PushBackKey returns false
        // once the popup is closed.
        Assert.False(CML.IsOpenPopup());
        Assert.False(CML.bgSprite.activeSelf);
        Assert.False(CML.commonMessagePopup.PushBackKey());
    }
}
