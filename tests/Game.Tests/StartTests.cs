/*
 * Two tests cover the boot and the save. The first starts a new game, then checks that the garage
 * is open, that the data tables and localization answer lookups, and that the wallet starts empty.
 * The second spends gems and coins on a car and a speed upgrade, restarts, and checks that all of
 * it comes back. It then checks that a new game wipes that progress and that an unreadable save
 * also starts fresh.
 */
using UnityEngine;
using Xunit;

// The title scene boots the game, logs in, restores the save and opens the garage.
public class StartTests : GameTest {
    [Fact]
    public void TitleLoadsTheTablesRestoresANewGameAndOpensTheGarage() {
        GameHost.NewGame();
        AppGlobal ag = AppGlobal.self;

        Assert.Equal("scene_chago", Application.loadedLevelName);
        Assert.Equal(SCENE.scene_chago, ag.CurScene);
        Assert.True(ag.GetCarGemPrice(5) > 0);
        Assert.True(ag.GetCarLookGemPrice(5, 4) > 0);
        Assert.NotNull(ag.GetSkillInfo(SKILL_TYPE.SHIELD, AppGlobal.MAX_SKILL_GRADE));
        Assert.NotNull(ag.GetItemInfo(ITEM_TYPE.BOOSTER));
        Assert.NotNull(ag.GetPurchaseItemInfo(SKU_TYPE.gem4));
        Assert.True(ag.GetTotalExpByLevel(AppGlobal.MAX_CAR_LEVEL) > 0);
        Assert.Equal(1, ag.GetCurMission(MISSION_TYPE.BUY_CAR).step);
        Assert.Equal(0, ag.gameMode);
        Assert.Equal(Localization.instance.Get("Ok"), AppGlobal.GetLocalizeStringByKey("Ok"));
        // The localized "Ok" differs from its key, which shows the localization table loaded and
        // not just the key echoed back.
        Assert.NotEqual("Ok", AppGlobal.GetLocalizeStringByKey("Ok"));
        Assert.Equal(0, ag.MyCoin);
        Assert.False(ag.IsPurchasedCar(0));
    }

    [Fact]
    public void ProgressSurvivesARestart() {
        GameHost.NewGame();
        AppGlobal ag = AppGlobal.self;
        ag.MyGem = 100;
        ag.MyCoin = 5000;
        ag.BuyCarByGem(1);
        ag.UpgradeCarSpeed(ag.GetCurCarUpgradePrice(1, 0));
        // Gems and coins are read after the purchase and upgrade, so the restart is compared
        // against the spent totals and not the 100 and 5000 set above.
        int gems = ag.MyGem, coins = ag.MyCoin;
        // The stored save begins with "000"; the unreadable save below keeps that same prefix.
        Assert.StartsWith("000", PlayerPrefs.GetString("key_local_storage_data", ""));

        GameHost.Restart();
        ag = AppGlobal.self;
        Assert.Equal(gems, ag.MyGem);
        Assert.Equal(coins, ag.MyCoin);
        Assert.True(ag.IsPurchasedCar(1));
        Assert.Equal(1, ag.MyCarID);
        Assert.Equal(1, ag.GetCarSpeedLevel(1));

        // A new game after a saved one resets gems and car ownership, so it does not reuse the
        // stored progress.
        GameHost.NewGame();
        Assert.Equal(0, AppGlobal.self.MyGem);
        Assert.False(AppGlobal.self.IsPurchasedCar(1));

        // a save that can't be read starts a new game in the garage
        PlayerPrefs.SetString("key_local_storage_data", "000garbage!");
        GameHost.Restart();
        Assert.Equal("scene_chago", Application.loadedLevelName);
        Assert.Equal(0, AppGlobal.self.MyGem);
    }
}
