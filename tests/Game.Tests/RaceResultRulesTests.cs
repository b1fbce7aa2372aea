using UnityEngine;
using Xunit;

// The result rules: what AG.CalcDalligoResult and AG.CalcDalligoResultMaximum pay out of a finished race (score, coins,
// exp, level-up, best scores, pit rewards, gem chance).
public class RaceResultRulesTests : GameTest {
    static PitinRewardInfo Reward(PITIN_REWARD_TYPE type, int count, string item = "NONE") {
        PitinRewardInfo info = new PitinRewardInfo();
        info.rewardType = type;
        info.rewardItemCode = item;
        info.rewardCount = count;
        return info;
    }

    /// <summary>
    /// A finished normal race as the result reads it. The gem won and the pit rewards are reset
    /// first, so each call pays only its own race.
    /// </summary>
    static void Finish(AppGlobal ag, int score, int coin, int runLevel, params PitinRewardInfo[] rewards) {
        ag.resultTotalScore = score;
        ag.resultCoin = coin;
        ag.resultGem = 0;
        ag.resultPitinReward.Clear();
        ag.resultPitinReward.AddRange(rewards);
        ag.CalcDalligoResult(RunMainLogic.RUSH_MODE.PITIN, runLevel);
    }

    [Fact]
    public void ResultPaysCoinsExpPitRewardsAndKeepsTheBestScore() {
        GameHost.NewGame();
        AppGlobal ag = AppGlobal.self;
        int level = ag.GetCarLevel();

        Finish(ag, 500000, 120, 3, Reward(PITIN_REWARD_TYPE.GOLD, 100), Reward(PITIN_REWARD_TYPE.GEM, 2),
            Reward(PITIN_REWARD_TYPE.ITEM, 3, "BOOSTER"), Reward(PITIN_REWARD_TYPE.ITEM, 1, "ENHANCED_SPEED"));

        // 500000 at run level 3, with no pit difficulty set, gives 800 exp, all of it going to the
        // car.
        Assert.Equal(800, ag.resultExp);
        Assert.Equal(800, ag.GetCarExpTotal());
        Assert.True(ag.GetCarLevel() > level);
        // 220 is 120 race coins plus 100 pit gold.
        Assert.Equal(220, ag.MyCoin);
        // 2 pit gems plus whatever this race's gem chance won.
        Assert.Equal(2 + ag.resultGem, ag.MyGem);
        Assert.Equal(3, (int)ag.MySBooster);
        Assert.Equal(1, (int)ag.EnhancedSpeed);
        Assert.Equal(500000, ag.resultTotalScoreBest);
        Assert.Equal(1, ag.AccumulatedRun);

        // A lower score keeps the best but still counts a run.
        Finish(ag, 1000, 0, 3);
        Assert.Equal(500000, ag.resultTotalScoreBest);
        Assert.Equal(2, ag.AccumulatedRun);

        // Coins and best score are saved, so both survive a restart.
        GameHost.Restart();
        Assert.Equal(500000, (int)AppGlobal.self.resultTotalScoreBest);
        Assert.Equal(220, (int)AppGlobal.self.MyCoin);
    }

    [Fact]
    public void ImpossibleScoreForTheRunLevelCountsAsZero() {
        GameHost.NewGame();
        AppGlobal ag = AppGlobal.self;
        // 6000000 is too high for run level 4, so score, exp and best all count as 0.
        Finish(ag, 6000000, 0, 4);
        Assert.Equal(0, (int)ag.resultTotalScore);
        Assert.Equal(0, ag.resultExp);
        Assert.Equal(0, ag.resultTotalScoreBest);

        // The same score is allowed at level 5; 12000000 is refused again at level 6.
        Finish(ag, 6000000, 0, 5);
        Assert.Equal(6000000, ag.resultTotalScoreBest);
        Finish(ag, 12000000, 0, 6);
        Assert.Equal(6000000, ag.resultTotalScoreBest);
    }

    [Fact]
    public void PitDifficultyAddsTenPercentExpAndCoinsALevel() {
        GameHost.NewGame();
        AppGlobal ag = AppGlobal.self;
        // Pit difficulty 2 adds 20%: 160 base exp gains 32, and 100 coins become 120.
        PlayerPrefs.SetInt(LOCAL_DATA_KEY.PITIN_DIFFICULT.ToString(), 2);
        Finish(ag, 100000, 100, 5);
        Assert.Equal(160 + 32, ag.resultExp);
        Assert.Equal(120, ag.MyCoin);
    }

    [Fact]
    public void AboutOneRaceInTenWinsAGem() {
        GameHost.NewGame();
        AppGlobal ag = AppGlobal.self;
        int won = 0;
        // 300 scoreless races. At one in ten about 30 gems are expected; 15..50 leaves room for
        // chance.
        for (int i = 0; i < 300; i++) {
            Finish(ag, 0, 0, 1);
            won += ag.resultGem;
        }
        // Every gem won is paid, and a new game starts with none.
        Assert.Equal(won, ag.MyGem);
        Assert.InRange(won, 15, 50);
    }

    [Fact]
    public void MaximumResultKeepsItsOwnBestScoreWithoutTheNormalRulesChecks() {
        GameHost.NewGame();
        AppGlobal ag = AppGlobal.self;
        // The maximum result takes no run level, so 6000000 passes. It keeps only the maximum
        // best; the normal best stays 0.
        PlayerPrefs.SetInt(LOCAL_DATA_KEY.PITIN_DIFFICULT.ToString(), 2);
        ag.resultTotalScore = 6000000;
        ag.resultCoin = 400;
        ag.CalcDalligoResultMaximum();
        Assert.Equal(6000000, ag.resultTotalScoreBestMaximum);
        Assert.Equal(9600, ag.resultExp);
        Assert.Equal(400, ag.MyCoin);
        Assert.Equal(0, ag.resultTotalScoreBest);

        // A lower maximum score keeps the saved maximum best, and each call still counts a run.
        ag.resultTotalScore = 100;
        ag.resultCoin = 0;
        ag.CalcDalligoResultMaximum();
        Assert.Equal(6000000, ag.resultTotalScoreBestMaximum);
        Assert.Equal(6000000, PlayerPrefs.GetInt(LOCAL_DATA_KEY.BEST_SCORE_MAXIMUM.ToString(), 0));
        Assert.Equal(2, ag.AccumulatedRun);
    }
}
