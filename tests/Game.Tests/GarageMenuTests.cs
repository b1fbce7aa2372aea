/*
 * Drives the garage's shop, packages, daily attendance, challenge missions, collection, guides,
 * back key, exit window, play button, goods order sheet and options, then checks the values read
 * through AG, the popups CML lists as open and the platform calls EngineHost records. The helpers
 * at the top wrap the common moves: the back key with its frames, a restart after a change to the
 * saved game, a start before any guide has played, moving the package timers to now by reflection,
 * and a package purchase with its confirmation. Without EngineHost.SetBillingAnswer("SUCCESS")
 * before it, a purchase ends with the cancel message and gives nothing, as the unpaid tests show.
 * Tests of persistence restart through GameHost.Restart and read the values again after the new
 * boot.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The garage's menus, windows and options, each triggered as Unity and NGUI would (SendMessage "OnClick", the
// EventDelegate targets a button's onClick or a control's onChange calls, the back key, frames) on the objects
// GarageScene builds; then the rules they rest on.
public class GarageMenuTests : GameTest
{
    /// <summary>
    /// The shop window held by CML, read anew on each use so it follows a restart.
    /// </summary>
    static ShopWindowLogic Shop { get { return CML.shopWindow; } }

    /// <summary>
    /// Escape followed by two frames, enough for whatever handles the key to close its window.
    /// </summary>
    static void Back()
    {
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(2);
    }

    // The saved game changed as the test says, then the next start into the garage.
    static void RestartWith(Action change)
    {
        // The changed values are saved before the restart, and one second of frames then lets the
        // start sequence open what it opens.
        change();
        AG.SaveDataToStorage();
        GameHost.Restart(GarageScene.Scenes);
        EngineHost.RunSeconds(1f);
    }

    // A garage start where no guide has been played yet (the start sequence checks which to open).
    static void StartBeforeTheGuides(int coins)
    {
        // Car 0 bought, the race tutorial completed and attendance set to today, so neither the
        // tutorial prompt nor the attendance reward comes first; the coins are set in the saved
        // game before the restart that runs the guide check.
        GameHost.NewGame(GarageScene.Scenes);
        AG.BuyCarByGem(0, true);
        AG.CompleteTutorial();
        AG.AttendanceTime = DateTime.Now;
        RestartWith(() => AG.MyCoin = coins);
    }

    // The packages' next open times (3 minutes after the start, 10 after each opening) reached now.
    static void PackageTimesPass()
    {
        // The three names must match AppGlobal's private instance fields exactly: GetField returns
        // null for a wrong name and SetValue then throws NullReferenceException.
        foreach (string f in new[] { "packageNewbieNextOpenTime", "packageLuxuryNextOpenTime", "packageGemNextOpenTime" })
            typeof(AppGlobal).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(AG, DateTime.Now);
    }

    static ChagoShopBuyButtonLogic Slot(GameObject content, int i)
    {
        // The i-th child of a shop content, searched with inactive objects included, and the first
        // buy button found in it; a slot with no button throws IndexOutOfRangeException.
        return content.transform.GetChild(i).GetComponentsInChildren<ChagoShopBuyButtonLogic>(true)[0];
    }

    // The package window's buy button, then OK on the confirmation popup; the billing answers the next frame.
    static void BuyAndConfirm(Action buttonBuy)
    {
        buttonBuy();
        EngineHost.RunFrames(2);
        // The popup check fails if the buy button did not ask for confirmation; the three frames
        // after OK cover the billing answer and the reward or cancel message.
        Assert.True(CML.commonMessagePopup.popupGo.activeSelf);
        CML.commonMessagePopup.ButtonOK();
        EngineHost.RunFrames(3);
    }

    /// <summary>
    /// Exactly one of the three contents shows: the named tab's content active and the other two
    /// hidden.
    /// </summary>
    static void AssertShopTab(ShopWindowLogic.SHOP_TYPE tab)
    {
        Assert.True(CML.IsOpenPopup(POPUP_TYPE.SHOP));
        Assert.Equal(tab == ShopWindowLogic.SHOP_TYPE.GEM, Shop.objectCashContent.activeSelf);
        Assert.Equal(tab == ShopWindowLogic.SHOP_TYPE.GOLD, Shop.objectCoinContent.activeSelf);
        Assert.Equal(tab == ShopWindowLogic.SHOP_TYPE.ITEM, Shop.objectItemContent.activeSelf);
    }

    // ---- shop ----

    [Fact]
    public void ShopOpensOnEachButtonsTab_TabButtonsSwitchIt_CloseHidesIt()
    {
        GarageScene.StartReturning(0);

        // Worked: the coin button opens on GOLD with edge marker 1 lit and the coin title, and the
        // background panel sits one depth below the shop.
        Click(GarageScene.Get<ChagoCoinButtonLogic>());
        EngineHost.RunFrames(1);
        AssertShopTab(ShopWindowLogic.SHOP_TYPE.GOLD);
        Assert.True(Shop.objectSelectEdgeList[1].activeSelf);
        Assert.Equal(AppGlobal.GetLocalizeStringByKey("ShopCoinTitle"), Shop.localizeShopTitle.GetComponent<UILabel>().text);
        Assert.True(CML.bgSprite.activeSelf);
        Assert.Equal(Shop.GetPanelDepth() - 1, CML.bgPanel.depth);

        // The item tab button switches at once: the edge marker moves from index 1 to 2 and the
        // title becomes the general shop title.
        Click(GarageScene.Get<ChagoShopItemContentButtonLogic>());
        AssertShopTab(ShopWindowLogic.SHOP_TYPE.ITEM);
        Assert.False(Shop.objectSelectEdgeList[1].activeSelf);
        Assert.True(Shop.objectSelectEdgeList[2].activeSelf);
        Assert.Equal(AppGlobal.GetLocalizeStringByKey("ShopTitle"), Shop.localizeShopTitle.GetComponent<UILabel>().text);

        Click(GarageScene.Get<ChagoShopCashContentButtonLogic>());
        EngineHost.RunFrames(1);
        AssertShopTab(ShopWindowLogic.SHOP_TYPE.GEM);
        PurchaseInfo gem1 = AG.GetPurchaseItemInfo(SKU_TYPE.gem1);
        // A gem slot's price label is the price followed by the localized currency text, and its
        // bonus label is "+" with value2.
        Assert.Equal(gem1.price + AppGlobal.GetLocalizeStringByKey("Currency"), Slot(Shop.objectCashContent, 1).labelPrice.text);
        Assert.Equal("+" + gem1.value2, Slot(Shop.objectCashContent, 1).labelBonus.text);
        Assert.False(Shop.objectCashContent.transform.GetChild(4).gameObject.activeSelf);   // gem4 is not on sale

        Click(GarageScene.Get<ChagoShopCoinContentButtonLogic>());
        AssertShopTab(ShopWindowLogic.SHOP_TYPE.GOLD);

        // Close hides the shop, empties the popup list and hides the background.
        Shop.ClickCloseButton();
        Assert.False(Shop.go.activeSelf);
        Assert.False(CML.IsOpenPopup());
        Assert.False(CML.bgSprite.activeSelf);

        // The cash button reopens the shop on the gem tab, though the coin tab was the last shown.
        Click(GarageScene.Get<ChagoCashButtonLogic>());
        AssertShopTab(ShopWindowLogic.SHOP_TYPE.GEM);
    }

    [Fact]
    public void BuyTheRaceItemsWithCoins()
    {
        GarageScene.StartReturning(0);
        // Worked: 2500 coins pay for the booster (500), enhanced parts (800) and enhanced speed
        // (1000), leaving 200.
        AG.MyCoin = 2500;
        Click(GarageScene.Get<ChagoCoinButtonLogic>());
        Click(GarageScene.Get<ChagoShopItemContentButtonLogic>());
        EngineHost.RunFrames(1);
        ChagoBoosterBuyButtonLogic booster = GarageScene.Get<ChagoBoosterBuyButtonLogic>();
        Assert.Equal("500", booster.itemPrice.text);
        Assert.Equal("x0", booster.itemCount.text);

        booster.BuyBooster();
        GarageScene.Get<ChagoEnhancedPartsBuyButtonLogic>().BuyEnhancedParts();
        GarageScene.Get<ChagoEnhancedSpeedButtonLogic>().BuyEnhancedSpeed();

        Assert.Equal(2500 - 500 - 800 - 1000, AG.MyCoin);
        // Each count goes from 0 to 1, and the item labels follow as "x1".
        Assert.Equal(1, AG.MySBooster);
        Assert.Equal(1, AG.EnhancedParts);
        Assert.Equal(1, AG.EnhancedSpeed);
        Assert.Equal("x1", booster.itemCount.text);
        Assert.Equal("x1", GarageScene.Get<ChagoEnhancedSpeedButtonLogic>().itemCount.text);
    }

    [Fact]
    public void BuyACoinPackWithGems()
    {
        GarageScene.StartReturning(0);
        // Worked: 35 gems buy coin slot 1 for 30 gems, leaving 5 and giving 3300 coins, which the
        // count label shows as "3,300".
        AG.MyGem = 35;
        Click(GarageScene.Get<ChagoCoinButtonLogic>());
        EngineHost.RunFrames(1);
        ChagoShopBuyButtonLogic coin1 = Slot(Shop.objectCoinContent, 1);
        Assert.Equal("30", coin1.labelPrice.text);
        Assert.Equal("3,300", coin1.labelCount.text);

        Click(coin1);

        Assert.Equal(5, AG.MyGem);
        Assert.Equal(3300, AG.MyCoin);
    }

    [Fact]
    public void NotEnoughCoinsForAnItem_MovesTheShopToTheCoinTabAndBuysNothing()
    {
        GarageScene.StartReturning(0);
        // One coin short of the 500-coin booster: the shop moves to the gold tab and neither the
        // booster count nor the coins change.
        AG.MyCoin = 499;
        Click(GarageScene.Get<ChagoCoinButtonLogic>());
        Click(GarageScene.Get<ChagoShopItemContentButtonLogic>());
        EngineHost.RunFrames(1);

        GarageScene.Get<ChagoBoosterBuyButtonLogic>().BuyBooster();

        AssertShopTab(ShopWindowLogic.SHOP_TYPE.GOLD);
        Assert.Equal(0, AG.MySBooster);
        Assert.Equal(499, AG.MyCoin);
    }

    // ---- packages ----

    [Fact]
    public void NewbiePackagePaid_GivesItsRewardsClosesAndGreysItsButtonForGood()
    {
        GarageScene.StartReturning(0);
        // The newbie button opens its window, whose buy label is "6 " and the currency text;
        // success is set before buying.
        ChagoPackageNewbieButtonLogic button = GarageScene.Get<ChagoPackageNewbieButtonLogic>();
        Click(button);
        Assert.True(CML.packageNewbieWindow.popupGo.activeSelf);
        Assert.Equal("6 " + AppGlobal.GetLocalizeStringByKey("Currency"), CML.packageNewbieWindow.labelBuyButton.text);
        EngineHost.SetBillingAnswer("SUCCESS");

        BuyAndConfirm(CML.packageNewbieWindow.ButtonBuy);

        // Worked: from zero balances the package gives 60 gems, 3000 coins and 3 boosters, marks
        // NEWBIE purchased, closes its window, and deactivates the button along with its collider.
        Assert.Contains("doBilling:005:newbiePackage", EngineHost.ActivityCalls);
        Assert.Equal(60, AG.MyGem);
        Assert.Equal(3000, AG.MyCoin);
        Assert.Equal(3, AG.MySBooster);
        Assert.True(AG.IsPurchasedPackage(PACKAGE_TYPE.NEWBIE));
        Assert.False(CML.packageNewbieWindow.popupGo.activeSelf);
        Assert.False(CML.IsOpenPopup());
        Assert.False(button.isActive);
        Assert.False(button.btnCollider.enabled);

        // After a restart the rebuilt button is still inactive and the 60 gems are still there.
        GameHost.Restart(GarageScene.Scenes);
        EngineHost.RunFrames(2);
        Assert.False(GarageScene.Get<ChagoPackageNewbieButtonLogic>().isActive);
        Assert.Equal(60, AppGlobal.self.MyGem);
    }

    [Fact]
    public void LuxuryPackagePaid_GivesTheCarGemsAndSpeedItems()
    {
        // The luxury package gives car RHINO, 100 gems and 3 enhanced-speed items and closes; its
        // button is then inactive.
        GarageScene.StartReturning(0);
        Click(GarageScene.Get<ChagoPackageLuxuryButtonLogic>());
        EngineHost.SetBillingAnswer("SUCCESS");

        BuyAndConfirm(CML.packageLuxuryWindow.ButtonBuy);

        Assert.Contains("doBilling:006:luxuryPackage", EngineHost.ActivityCalls);
        Assert.True(AG.IsPurchasedCar((int)CAR_TYPE.RHINO));
        Assert.Equal(100, AG.MyGem);
        Assert.Equal(3, AG.EnhancedSpeed);
        Assert.False(CML.IsOpenPopup(POPUP_TYPE.PACKAGE_LUXURY));
        Assert.False(GarageScene.Get<ChagoPackageLuxuryButtonLogic>().isActive);
    }

    [Fact]
    public void PackageLeftUnpaid_GivesNothingAndStaysOpen()
    {
        // No billing answer is set, so the billing call is made but the purchase ends cancelled.
        GarageScene.StartReturning(0);
        Click(GarageScene.Get<ChagoPackageLuxuryButtonLogic>());

        BuyAndConfirm(CML.packageLuxuryWindow.ButtonBuy);

        Assert.Contains("doBilling:006:luxuryPackage", EngineHost.ActivityCalls);
        Assert.False(AG.IsPurchasedCar((int)CAR_TYPE.RHINO));
        Assert.Equal(0, AG.MyGem);
        Assert.False(AG.IsPurchasedPackage(PACKAGE_TYPE.LUXURY));
        // After OK on the cancel message the package window is still open with its button active,
        // and only Cancel closes it and empties the popup list.
        Assert.Equal(AppGlobal.GetLocalizeStringByKey("PayResultCancel"), CML.commonMessagePopup.labelComment.text);
        CML.commonMessagePopup.ButtonOK();
        EngineHost.RunFrames(2);
        Assert.True(CML.packageLuxuryWindow.popupGo.activeSelf);
        Assert.True(GarageScene.Get<ChagoPackageLuxuryButtonLogic>().isActive);

        CML.packageLuxuryWindow.ButtonCancel();
        Assert.False(CML.packageLuxuryWindow.popupGo.activeSelf);
        Assert.False(CML.IsOpenPopup());
    }

    // A lack of gems offers, in turn: the newbie package (only 3 minutes after the start, not in its 10-minute
    // cooldown, if its gems would cover the lack), else the gem package (same times), else the gem shop.
    [Fact]
    public void LackOfGemsOffersThePackagesOnlyWhenTheirTimesHaveCome()
    {
        GarageScene.StartReturning(0);
        Click(GarageScene.Get<ChagoCoinButtonLogic>());
        EngineHost.RunFrames(1);
        // Coin slot 0 is paid in gems the player lacks, so each click below takes the lack-of-gems
        // path.
        ChagoShopBuyButtonLogic coin0 = Slot(Shop.objectCoinContent, 0);

        // Before the timers pass, neither package opens and the shop moves to the gem tab.
        Click(coin0);
        AssertShopTab(ShopWindowLogic.SHOP_TYPE.GEM);
        Assert.False(CML.IsOpenPopup(POPUP_TYPE.PACKAGE_NEWBIE));
        Assert.False(CML.IsOpenPopup(POPUP_TYPE.PACKAGE_GEM));

        // With the timers at now, the next click offers the newbie package, and opening it starts
        // its cooldown at once, so IsCanOpenPackage turns false.
        PackageTimesPass();
        Click(GarageScene.Get<ChagoShopCoinContentButtonLogic>());
        Click(coin0);
        Assert.True(CML.packageNewbieWindow.popupGo.activeSelf);
        Assert.False(AG.IsCanOpenPackage(PACKAGE_TYPE.NEWBIE));
        CML.packageNewbieWindow.ButtonCancel();

        // With the newbie package cooling down the next lack offers the gem package; after that
        // both are cooling down and the click only moves to the gem tab, and no coins are bought
        // along the way.
        Click(coin0);
        Assert.True(CML.packageGemWindow.popupGo.activeSelf);
        CML.packageGemWindow.ButtonCancel();

        Click(coin0);
        Assert.False(CML.IsOpenPopup(POPUP_TYPE.PACKAGE_NEWBIE) || CML.IsOpenPopup(POPUP_TYPE.PACKAGE_GEM));
        AssertShopTab(ShopWindowLogic.SHOP_TYPE.GEM);
        Assert.Equal(0, AG.MyCoin);
    }

    [Fact]
    public void BoughtNewbiePackage_IsNotSoldAgain_TheGemPackageIs()
    {
        GarageScene.StartReturning(0);
        // The newbie package is bought first, then the activity log is cleared so later checks see
        // only new calls.
        EngineHost.SetBillingAnswer("SUCCESS");
        Click(GarageScene.Get<ChagoPackageNewbieButtonLogic>());
        BuyAndConfirm(CML.packageNewbieWindow.ButtonBuy);
        EngineHost.ActivityCalls.Clear();

        // A second PurchasePackage for NEWBIE returns 0, makes no billing call and leaves the 60
        // gems.
        Assert.Equal(0, CML.PurchasePackage(AG.GetPackageInfo(PACKAGE_TYPE.NEWBIE)));
        Assert.Empty(EngineHost.ActivityCalls);
        Assert.Equal(60, AG.MyGem);

        PackageTimesPass();
        Click(GarageScene.Get<ChagoCoinButtonLogic>());
        EngineHost.RunFrames(1);
        Click(Slot(Shop.objectCoinContent, 3));   // 100 gems: a lack the newbie package's 60 would cover
        Assert.False(CML.IsOpenPopup(POPUP_TYPE.PACKAGE_NEWBIE));
        // With the newbie package owned, the gem package is offered instead. Worked: each gem
        // package gives 240 gems, 60 + 240 = 300, and a second one opened through
        // OpenPopupPackageGem brings 540.
        Assert.True(CML.packageGemWindow.popupGo.activeSelf);
        BuyAndConfirm(CML.packageGemWindow.ButtonBuy);
        Assert.Equal(60 + 240, AG.MyGem);
        Assert.False(CML.IsOpenPopup(POPUP_TYPE.PACKAGE_GEM));

        CML.OpenPopupPackageGem();
        BuyAndConfirm(CML.packageGemWindow.ButtonBuy);
        Assert.Equal(60 + 480, AG.MyGem);
    }

    // ---- daily attendance ----

    [Fact]
    public void FifthDayInARow_Pays1000CoinsAnd5GemsThenOkCloses()
    {
        GarageScene.StartReturning(0);
        // Worked: 4 days counted with the last one yesterday make today the fifth in a row, paying
        // 1000 coins and 5 gems; the count wraps to 0, all checks show, and ElapsedDay is 0.
        RestartWith(() => { AG.AttendanceCount = 4; AG.AttendanceTime = DateTime.Now.AddDays(-1); });

        DailyAttendanceWindowLogic window = CML.dailyAttendanceWindow;
        Assert.True(EngineHost.RunUntil(() => window.objectOkButton.activeSelf, 10f));
        Assert.Equal(1000, AG.MyCoin);
        Assert.Equal(5, AG.MyGem);
        Assert.Equal(0, AG.AttendanceCount);
        Assert.All(window.objectCheckList, check => Assert.True(check.activeSelf));
        Assert.Equal(0, AG.ElapsedDay);

        // OK closes the window, leaves no popup listed and clears the checks for the next round.
        window.ClickOKButton();
        EngineHost.RunFrames(2);
        Assert.False(window.go.activeSelf);
        Assert.False(CML.IsOpenPopup());
        Assert.False(window.objectCheckList[0].activeSelf);
    }

    [Fact]
    public void StreakBroken_StartsAgainAtDay1With100Coins()
    {
        GarageScene.StartReturning(0);
        // A last attendance two days back breaks the streak: the count restarts at 1, pays the
        // day-1 100 coins, and lights only the first check.
        RestartWith(() => { AG.AttendanceCount = 3; AG.AttendanceTime = DateTime.Now.AddDays(-2); });

        DailyAttendanceWindowLogic window = CML.dailyAttendanceWindow;
        Assert.True(EngineHost.RunUntil(() => window.objectOkButton.activeSelf, 10f));
        Assert.Equal(100, AG.MyCoin);
        Assert.Equal(1, AG.AttendanceCount);
        Assert.True(window.objectCheckList[0].activeSelf);
        Assert.False(window.objectCheckList[1].activeSelf);
    }

    [Fact]
    public void AttendanceButton_ShowsTheStreakWithoutPaying_BackKeyCloses()
    {
        GarageScene.StartReturning(0);
        // The attendance button shows the current streak without paying: a count of 2 lights
        // checks 0 and 1 only, the coins stay 0, and the back key closes the window.
        AG.AttendanceCount = 2;

        Click(GarageScene.Get<DailyAttendanceButtonLogic>());
        DailyAttendanceWindowLogic window = CML.dailyAttendanceWindow;
        Assert.True(EngineHost.RunUntil(() => window.objectOkButton.activeSelf, 10f));
        Assert.True(window.objectCheckList[1].activeSelf);
        Assert.False(window.objectCheckList[2].activeSelf);
        Assert.Equal(0, AG.MyCoin);
        Assert.Equal(2, AG.AttendanceCount);

        Back();
        Assert.False(window.go.activeSelf);
        Assert.False(CML.IsOpenPopup());
    }

    // ---- challenge missions ----

    [Fact]
    public void UpgradeClearsAMission_TheListOffersItsReward_ClaimPaysAndShowsTheSuccessWindow()
    {
        GarageScene.StartReturning(0);
        // 10000 coins cover one speed upgrade, which clears the UPGRADE_CAR_SPEED mission; the
        // coins left are kept so the claim can be checked as +200, and the mission button's
        // decoration marks the waiting reward.
        AG.MyCoin = 10000;
        Click(GarageScene.Get<ChagoStatsUpgradeOpenLogic>("SPEEDOpen"));
        GarageScene.Get<ChagoStatsUpgradeSpeedLogic>().ClickUpgradeButton();
        CML.upgradeCarPerformanceWindow.ClickCancelButton();
        int coins = AG.MyCoin;
        Assert.True(AG.IsClearMission(MISSION_TYPE.UPGRADE_CAR_SPEED));
        Assert.True(CML.mainTabLogic.missionBtnLogic.objectDeco.activeSelf);

        Click(CML.mainTabLogic.missionBtnLogic);
        EngineHost.RunFrames(1);
        // The list's first item is that mission, shown cleared as "(1/1)" with a reward button for
        // 200.
        ChallengeMissionItemLogic item = GarageScene.Get<ChagoMissionContentsLogic>().itemList[0];
        Assert.Equal(MISSION_TYPE.UPGRADE_CAR_SPEED, item.missionType);
        Assert.True(item.objectBtnReward.activeSelf);
        Assert.Equal("(1/1)", item.labelMissionCnt.text);
        Assert.Equal("200", item.labelRewardCnt.text);

        // Claiming pays 200 coins and opens the success window within half a second; the
        // decoration goes, and the mission moves to step 2, whose title ends in " 2" and which has
        // no reward button yet.
        item.ButtonGetReward();
        EngineHost.RunSeconds(0.5f);

        Assert.Equal(coins + 200, AG.MyCoin);
        Assert.True(CML.missionSuccessWindow.popupGo.activeSelf);
        Assert.StartsWith("200 ", CML.missionSuccessWindow.labelRewardCnt.text);
        Assert.False(CML.mainTabLogic.missionBtnLogic.objectDeco.activeSelf);
        Assert.Equal(2, AG.GetCurMission(MISSION_TYPE.UPGRADE_CAR_SPEED).step);
        ChallengeMissionItemLogic speed = Array.Find(GarageScene.Get<ChagoMissionContentsLogic>().itemList, i => i.missionType == MISSION_TYPE.UPGRADE_CAR_SPEED);
        Assert.False(speed.objectBtnReward.activeSelf);
        Assert.EndsWith(" 2", speed.labelTitle.text);

        // OK on the success window closes it and leaves no popup listed.
        CML.missionSuccessWindow.ClickOKButton();
        EngineHost.RunFrames(2);
        Assert.False(CML.missionSuccessWindow.popupGo.activeSelf);
        Assert.False(CML.IsOpenPopup());
    }

    [Fact]
    public void ClaimingAMissionNotYetCleared_GivesNothing()
    {
        GarageScene.StartReturning(0);
        // With no mission cleared the first item has no reward button; calling its claim anyway
        // pays nothing, keeps step 1 and opens no popup.
        Click(CML.mainTabLogic.missionBtnLogic);
        EngineHost.RunFrames(1);
        ChallengeMissionItemLogic item = GarageScene.Get<ChagoMissionContentsLogic>().itemList[0];
        Assert.False(item.objectBtnReward.activeSelf);

        item.ButtonGetReward();
        EngineHost.RunSeconds(0.5f);

        Assert.Equal(0, AG.MyCoin + AG.MyGem);
        Assert.Equal(1, AG.GetCurMission(item.missionType).step);
        Assert.False(CML.IsOpenPopup());
    }

    [Fact]
    public void ASingleRaceMissionsListCount_StartsEachStepFromNothing()
    {
        GarageScene.StartReturning(0);
        // Worked: scores of 10000 and 30000 each clear a step and are claimed, so GET_SCORE
        // reaches step 3, and its count reads "(0/60000)" because earlier progress is not carried
        // into the new step.
        AG.UpdateMission(MISSION_TYPE.GET_SCORE, 10000);
        AG.GettingRewardMission(MISSION_TYPE.GET_SCORE);
        AG.UpdateMission(MISSION_TYPE.GET_SCORE, 30000);
        AG.GettingRewardMission(MISSION_TYPE.GET_SCORE);
        Click(CML.mainTabLogic.missionBtnLogic);
        EngineHost.RunFrames(1);

        ChallengeMissionItemLogic item = Array.Find(GarageScene.Get<ChagoMissionContentsLogic>().itemList, i => i.missionType == MISSION_TYPE.GET_SCORE);
        Assert.Equal(3, AG.GetCurMission(MISSION_TYPE.GET_SCORE).step);
        Assert.Equal("(0/60000)", item.labelMissionCnt.text);
    }

    // ---- collection ----

    [Fact]
    public void CollectionButton_ShowsTheCarsOwnedAndLocked_TheViewsFollowTheLook()
    {
        GarageScene.StartReturning(0);
        ChagoCollectionButtonLogic button = GarageScene.Get<ChagoCollectionButtonLogic>();

        // The collection button hides itself and shows the collection window with its second title
        // and the mandlgo button.
        Click(button);
        EngineHost.RunFrames(1);

        Assert.True(button.objectCollectionWindow.activeSelf);
        Assert.True(button.objectTitleLabel1.activeSelf);
        Assert.False(button.objectTitleLabel0.activeSelf);
        Assert.True(button.objectMandlgoButton.activeSelf);
        Assert.False(button.gameObject.activeSelf);
        ChagoCollectionCarLogic[] cars = button.objectCollectionWindow.transform.GetComponentsInChildren<ChagoCollectionCarLogic>();
        ChagoCollectionLockLogic[] locks = button.objectCollectionWindow.transform.GetComponentsInChildren<ChagoCollectionLockLogic>();
        // Sprite names follow car then look: car 0 at look 0 is "chago_car00" and car 3 is
        // "chago_car30". Car 0 is unlocked, and car 3 is locked with its background shown.
        Assert.Equal("chago_car00", cars[0].carSprite.spriteName);
        Assert.Equal("chago_car30", cars[3].carSprite.spriteName);
        Assert.False(locks[0].objectLock.activeSelf);
        Assert.True(locks[3].objectLock.activeSelf);
        Assert.True(locks[3].spriteBG.enabled);

        // The next look updates the views at once: car 0 shows "chago_car01" and is locked, since
        // look 1 is not purchased.
        Click(GarageScene.Get<ChagoModelRightButtonLogic>());

        Assert.Equal("chago_car01", cars[0].carSprite.spriteName);
        Assert.True(locks[0].objectLock.activeSelf);
    }

    // ---- guides and the tutorial prompt ----

    [Fact]
    public void PerformanceGuide_StepsOnByItsButtonAndTheSpeedButton_ThenIsDone()
    {
        // 1000 coins with nothing upgraded start the performance guide at step 1, with its next
        // button shown.
        StartBeforeTheGuides(1000);
        ChagoGuideLogic guide = ChagoGuideLogic.self;
        ChagoGuideButtonLogic next = GarageScene.Get<ChagoGuideButtonLogic>();
        Assert.Equal(GUIDE_STEP.UPGRADE_PERFORMANCE_STEP1, guide.CurShowGuideStep);
        Assert.Equal(AppGlobal.GetLocalizeStringByKey("GuideUpgradePerformance1"), guide.labelComment.text);
        Assert.True(guide.objectNextBtn.activeSelf);

        Back();   // the back key waits while a guide plays
        Assert.DoesNotContain("exitGame", EngineHost.ActivityCalls);

        // A second of frames after each step passes the 0.8 s wait, so steps 2 to 4 each advance
        // on one click.
        EngineHost.RunSeconds(1f);
        for (int step = 2; step <= 4; step++)
        {
            Click(next);
            Click(next);   // a second touch within 0.8 s of a step is ignored
            Assert.Equal(AppGlobal.GetLocalizeStringByKey("GuideUpgradePerformance" + step), guide.labelComment.text);
            EngineHost.RunSeconds(1f);
        }
        // After step 4 the next button hides and the arrow shows; opening the speed window moves
        // the guide to step 5.
        Assert.False(guide.objectNextBtn.activeSelf);
        Assert.True(guide.trArrowSprite.gameObject.activeSelf);

        Click(GarageScene.Get<ChagoStatsUpgradeOpenLogic>("SPEEDOpen"));
        Assert.True(CML.IsOpenPopup(POPUP_TYPE.UPGRADE_CAR_PERFORMANCE));
        Assert.Equal(AppGlobal.GetLocalizeStringByKey("GuideUpgradePerformance5"), guide.labelComment.text);
        // Steps 6 to 9 advance on the next button one second apart, after which the guide is
        // recorded complete, its step is NONE and its comment hidden.
        for (int step = 6; step <= 9; step++)
        {
            EngineHost.RunSeconds(1f);
            Click(next);
        }

        Assert.True(AG.IsCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE));
        Assert.Equal(GUIDE_STEP.NONE, guide.CurGuideStep);
        Assert.False(guide.trComment.gameObject.activeSelf);
    }

    // Performance first (1000 coins, nothing upgraded), then the car look (a car at level 3), then skills (500
    // coins or 20 gems, no skill upgraded).
    [Fact]
    public void WhichGuideOpens_FollowsTheirOrderAndConditions()
    {
        // Worked: 999 coins fall one short of the performance guide, so no guide step plays and
        // none is offered; 1000 coins offer it.
        StartBeforeTheGuides(999);
        Assert.Equal(GUIDE_STEP.NONE, ChagoGuideLogic.self.CurGuideStep);
        Assert.Equal(GUIDE_TYPE.NONE, CML.CheckOpenGuide());
        AG.MyCoin = 1000;
        Assert.Equal(GUIDE_TYPE.UPGRADE_PERFORMANCE, CML.CheckOpenGuide());

        AG.SetCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE);
        Assert.Equal(GUIDE_TYPE.NONE, CML.CheckOpenGuide());
        // With performance done, a car at level 3 offers the look guide.
        AG.UpdateExp(0, AG.GetTotalExpByLevel(3));
        Assert.Equal(GUIDE_TYPE.UPGRADE_CARLOOK, CML.CheckOpenGuide());

        AG.SetCompleteGuide(GUIDE_TYPE.UPGRADE_CARLOOK);
        // With the look guide done, 499 coins and 19 gems are each one short of the skill guide,
        // and 20 gems meet it.
        AG.MyCoin = 499;
        AG.MyGem = 19;
        Assert.Equal(GUIDE_TYPE.NONE, CML.CheckOpenGuide());
        AG.MyGem = 20;
        Assert.Equal(GUIDE_TYPE.UPGRADE_SKILL, CML.CheckOpenGuide());

        // A restart with these values saved starts the skill guide at its first step.
        RestartWith(() => { });
        Assert.Equal(GUIDE_STEP.UPGRADE_SKILL_STEP1, ChagoGuideLogic.self.CurShowGuideStep);
    }

    [Fact]
    public void RaceTutorialNotDone_ThePlayPromptHoldsTheGarageUntilItsPlayButton()
    {
        // The tutorial is left incomplete, so the play prompt opens with its arrow; the back key
        // neither closes it nor exits, and its play button loads scene_dalligo.
        GameHost.NewGame(GarageScene.Scenes);
        AG.BuyCarByGem(0, true);
        AG.AttendanceTime = DateTime.Now;
        RestartWith(() => { });

        Assert.True(CML.IsOpenPopup(POPUP_TYPE.TUTORIAL_PLAY_GAME));
        Assert.True(CML.TutorialPlayGameWindow.popup.activeSelf);
        Assert.True(CML.TutorialPlayGameWindow.tutorialArrow.activeSelf);
        Back();
        Assert.True(CML.TutorialPlayGameWindow.popup.activeSelf);
        Assert.DoesNotContain("exitGame", EngineHost.ActivityCalls);

        Click(CML.TutorialPlayGameWindow.tutorialPlayBtn);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "scene_dalligo", 10f));
    }

    // ---- back key and exit ----

    // The shop's back key closes only the shop: the popup under it stays open and listed.
    [Fact]
    public void BackKey_ClosesThePopupsTopFirst_ThenAsksThePlatformToExit()
    {
        GarageScene.StartReturning(0);
        // The speed upgrade without coins opens the shop over the performance window.
        Click(GarageScene.Get<ChagoStatsUpgradeOpenLogic>("SPEEDOpen"));
        GarageScene.Get<ChagoStatsUpgradeSpeedLogic>().ClickUpgradeButton();   // no coins: the shop opens on top
        Assert.True(Shop.go.activeSelf);

        // The first back key closes the shop, and the background panel drops back to one below the
        // performance window.
        Back();
        Assert.False(Shop.go.activeSelf);
        Assert.True(CML.IsOpenPopup(POPUP_TYPE.UPGRADE_CAR_PERFORMANCE));
        Assert.Equal(CML.upgradeCarPerformanceWindow.GetPanelDepth() - 1, CML.bgPanel.depth);

        // The second closes the performance window, empties the list and hides the background
        // without exiting.
        Back();
        Assert.False(CML.upgradeCarPerformanceWindow.go.activeSelf);
        Assert.False(CML.IsOpenPopup());
        Assert.False(CML.bgSprite.activeSelf);
        Assert.DoesNotContain("exitGame", EngineHost.ActivityCalls);

        // The third, with nothing open, asks the platform to exit: an exitGame call and a quit
        // request.
        Back();
        Assert.Contains("exitGame", EngineHost.ActivityCalls);
        Assert.True(EngineHost.QuitRequested);
    }

    // The shop alone: the back key leaves the popup list empty (no second removal from it).
    [Fact]
    public void BackKeyInTheShopAlone_ClosesIt()
    {
        GarageScene.StartReturning(0);
        // The shop is opened from the coin button with no popup under it.
        Click(GarageScene.Get<ChagoCoinButtonLogic>());

        Back();

        Assert.False(Shop.go.activeSelf);
        Assert.False(CML.IsOpenPopup());
        Assert.False(CML.bgSprite.activeSelf);
        Assert.DoesNotContain("exitGame", EngineHost.ActivityCalls);
    }

    // The exit window's buttons: each runs its script (OnClick) and the window's method wired to its onClick.
    [Fact]
    public void ExitWindow_CancelClosesIt_OkQuits()
    {
        GarageScene.StartReturning(0);
        CML.OpenPopupExitApp();
        Assert.True(CML.exitAppWindow.go.activeSelf);

        // Cancel's own script hides the window; the window's ClickCanceButton then clears the
        // popup list and the background, with no quit.
        Click(GarageScene.Get<ChagoExitCancel>());
        Assert.False(CML.exitAppWindow.go.activeSelf);
        CML.exitAppWindow.ClickCanceButton();
        Assert.False(CML.IsOpenPopup());
        Assert.False(CML.bgSprite.activeSelf);
        Assert.False(EngineHost.QuitRequested);

        CML.OpenPopupExitApp();
        // OK disables its button and requests quit; the flag is reset to show the window's
        // ClickOkButton requests it as well.
        Click(GarageScene.Get<ChagoExitOk>());
        Assert.False(GarageScene.Get<ChagoExitOk>().GetComponent<UIButton>().isEnabled);
        Assert.True(EngineHost.QuitRequested);
        EngineHost.QuitRequested = false;
        CML.exitAppWindow.ClickOkButton();
        Assert.True(EngineHost.QuitRequested);
    }

    // ---- go to the race ----

    [Theory]
    [InlineData(0, "scene_dalligo")]
    [InlineData(1, "scene_dalligo_maximum")]
    public void PlayButton_LoadsTheRaceOfTheGameMode(int gameMode, string scene)
    {
        // Worked: game mode 0 loads scene_dalligo and mode 1 scene_dalligo_maximum. The play
        // button disables itself and shows its offscreen cover and the wait object before the
        // load, and CurScene then matches the loaded name.
        GarageScene.StartReturning(0);
        AG.gameMode = gameMode;
        ChagoPlayButtonLogic play = GarageScene.Get<ChagoPlayButtonLogic>("PlayButton");

        Click(play);

        Assert.False(play.GetComponent<UIButton>().isEnabled);
        Assert.True(play.objectOffscreen.activeSelf);
        Assert.True(CML.IsActiveWaitObject());
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == scene, 10f));
        Assert.Equal(scene, AG.CurScene.ToString());
    }

    // ---- goods order sheet ----

    [Fact]
    public void OrderSheetOk_SendsTheOrderHidesTheSheetAndTheAnswerEndsTheWait()
    {
        GarageScene.StartReturning(0);
        // Orders are cleared so the single-order check counts only this click; the sheet is the OK
        // button's parent and is shown by hand, then its name, phone and address labels are
        // filled.
        GoodsOrderServer.Orders.Clear();
        ShopOrderSheetOkButtonLogic ok = GarageScene.Get<ShopOrderSheetOkButtonLogic>();
        GameObject sheet = ok.transform.parent.gameObject;
        sheet.SetActive(true);
        ok.objectName.GetComponent<UILabel>().text = "Li Wei";
        ok.objectPhone.GetComponent<UILabel>().text = "13800000000";
        ok.objectAddress.GetComponent<UILabel>().text = "1 Chang'an Ave, Beijing";

        // The click sends one order with the three fields and the current sku, disables the button
        // and shows the wait object.
        Click(ok);

        GoodsOrderServer.Order order = Assert.Single(GoodsOrderServer.Orders);
        Assert.Equal("Li Wei", order.name);
        Assert.Equal("13800000000", order.phone);
        Assert.Equal("1 Chang'an Ave, Beijing", order.address);
        Assert.Equal(AG.sku.ToString(), order.sku);
        Assert.False(ok.GetComponent<UIButton>().isEnabled);
        Assert.True(CML.IsActiveWaitObject());
        // After 0.6 s the answer hides the sheet, its offscreen cover and the wait, and the back
        // key then exits because no popup is left.
        EngineHost.RunSeconds(0.6f);
        Assert.False(sheet.activeSelf);
        Assert.False(ok.objectOffScreen.activeSelf);
        Assert.False(CML.IsActiveWaitObject());
        Back();
        Assert.Contains("exitGame", EngineHost.ActivityCalls);
    }

    // ---- options ----

    [Fact]
    public void OptionsSetByTheirControls_AreAppliedSavedAndShownAfterARestart_MoreGamesAsksThePlatform()
    {
        GarageScene.StartReturning(0);
        // The options tab opens after one frame, with the BGM toggle on.
        Click(CML.mainTabLogic.optionBtnLogic);
        EngineHost.RunFrames(1);
        ChagoOptionSoundBGM bgm = GarageScene.Get<ChagoOptionSoundBGM>();
        ChagoOptionSoundFX_Slider fx = GarageScene.Get<ChagoOptionSoundFX_Slider>();
        ChagoOptionVibration vibration = GarageScene.Get<ChagoOptionVibration>();
        ChagoOptionSensitivity_Slider sensitivity = GarageScene.Get<ChagoOptionSensitivity_Slider>();
        Assert.True(bgm.toggleBtn.value);

        // Each control is changed and then its OnValueChange called directly, as its onChange
        // would be: BGM off gives volume 0, the FX slider 0.25, vibration off 0, and sensitivity
        // 0.75.
        Click(bgm.toggleBtn);
        bgm.OnValueChange();
        fx.objectSlider.GetComponent<UISlider>().value = 0.25f;
        fx.OnValueChange();
        Click(vibration.objectToogle.GetComponent<UIToggle>());
        vibration.OnValueChange();
        sensitivity.GetComponent<UISlider>().value = 0.75f;
        sensitivity.OnValueChange();

        Assert.Equal(0f, AG.SoundBGM);
        Assert.Equal(0f, SoundLogic.self.VolumeBGM);
        Assert.Equal(0.25f, AG.SoundFX);
        Assert.Equal(0.25f, SoundLogic.self.VolumeFX);
        Assert.Equal(0, AG.VibrateActive);
        Assert.Equal(0.75f, AG.SwipeSensitivity);

        // More games makes only a viewMoreGames platform call.
        Click(GarageScene.Get<ChagoOptionViewMoreGame>());
        Assert.Contains("viewMoreGames", EngineHost.ActivityCalls);

        // After a restart the saved values are applied to the sound volumes again, and the
        // reopened controls show them, with both sound toggles off.
        GameHost.Restart(GarageScene.Scenes);
        EngineHost.RunFrames(2);
        Assert.Equal(0f, AppGlobal.self.SoundBGM);
        Assert.Equal(0f, SoundLogic.self.VolumeBGM);
        Assert.Equal(0.25f, SoundLogic.self.VolumeFX);
        Assert.Equal(0, AppGlobal.self.VibrateActive);
        Assert.Equal(0.75f, AppGlobal.self.SwipeSensitivity);
        Click(ChagoMainLogic.self.mainTabLogic.optionBtnLogic);
        EngineHost.RunFrames(1);
        Assert.False(GarageScene.Get<ChagoOptionSoundBGM>().toggleBtn.value);
        Assert.False(GarageScene.Get<ChagoOptionSoundFX>().toggleBtn.value);
        Assert.Equal(0.25f, GarageScene.Get<ChagoOptionSoundFX_Slider>().objectSlider.GetComponent<UISlider>().value);
        Assert.False(GarageScene.Get<ChagoOptionVibration>().objectToogle.GetComponent<UIToggle>().value);
        Assert.Equal(0.75f, GarageScene.Get<ChagoOptionSensitivity_Slider>().GetComponent<UISlider>().value);
    }
}
