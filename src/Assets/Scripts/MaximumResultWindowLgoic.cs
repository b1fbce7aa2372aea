/*
 * Runs the maximum mode result screen each time its object is enabled. GameOver saves the current
 * coin total, sets the coin reward from the total score, calls CalcDalligoResultMaximum and starts
 * TaskResultProcess. That coroutine slides the window in, fills the labels, counts the coin reward
 * up in ten steps, then shows the reward and jackpot banners. OnDisable clears the shared result
 * values, so they must be filled again before the next enable.
 */
using UnityEngine;
using System.Collections;

public class MaximumResultWindowLgoic : MonoBehaviour
{
    public UILabel lableDistance;
    public UILabel labelBolt;
    public UILabel labelCoin;
    public UILabel labelMyCoin;
    public UILabel labelExp;
    public UILabel labelTotalScore;
    public UILabel labelTotalScoreBest;
    public GameObject objectBestTag;
    public GameObject objectOffscreen;
    public GameObject objectRetry;
    public GameObject objectHome;
    public GameObject objectRewardCoin;
    public GameObject objectRewardCoinValue;
    public GameObject objectJackpot;

    int oldCoin = 0;

    void OnEnable()
    {
        // OnEnable calls this at once, so AppGlobal's result fields, above all resultTotalScore,
        // must already be set when the object is activated.
        GameOver();
    }

    void OnDisable()
    {
        objectOffscreen.SetActive(false);
        AppGlobal.self.resultDistance = 0;
        AppGlobal.self.resultBolt = 0;
        AppGlobal.self.resultCoin = 0;
        AppGlobal.self.resultExp = 0;
        AppGlobal.self.resultTotalScore = 0;
    }


    //게임오버
    public void GameOver()
    {


        //현재 코인
        oldCoin = AppGlobal.self.MyCoin;

        //코인 리워드
        if (AppGlobal.self.resultTotalScore >= 4000000)
        {
            // Thresholds are checked from the highest down and the first match wins. A score of
            // 1,500,000 fails 4,000,000 and 3,000,000 and gets 600. A negative score matches
            // nothing and leaves resultCoin as it was.
            AppGlobal.self.resultCoin = 1000;
        }
        else if (AppGlobal.self.resultTotalScore >= 3000000)
        {
            AppGlobal.self.resultCoin = 800;
        }
        else if (AppGlobal.self.resultTotalScore >= 1000000)
        {
            AppGlobal.self.resultCoin = 600;
        }
        else if (AppGlobal.self.resultTotalScore >= 500000)
        {
            AppGlobal.self.resultCoin = 400;
        }
        else if (AppGlobal.self.resultTotalScore >= 300000)
        {
            AppGlobal.self.resultCoin = 300;
        }
        else if (AppGlobal.self.resultTotalScore >= 100000)
        {
            AppGlobal.self.resultCoin = 200;
        }
        else if (AppGlobal.self.resultTotalScore >= 0)
        {
            AppGlobal.self.resultCoin = 50;
        }


        AppGlobal.self.CalcDalligoResultMaximum();

        StartCoroutine("TaskResultProcess");
    }

    IEnumerator TaskResultProcess()
    {

        yield return new WaitForSeconds(0.5f);
        GetComponent<TweenPosition>().Play(true);
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, (int)EAudioInGameFx.REWARD);

        yield return new WaitForSeconds(0.5f);
        lableDistance.text = string.Format("{0:#,##0}", AppGlobal.self.resultDistance);
        labelBolt.text = string.Format("{0:#,##0}", AppGlobal.self.resultBolt);
        labelExp.text = string.Format("{0:#,##0}", AppGlobal.self.resultExp);
        labelTotalScore.text = string.Format("{0:#,##0}", AppGlobal.self.resultTotalScore);
        labelTotalScoreBest.text = string.Format("{0:#,##0}", AppGlobal.self.resultTotalScoreBestMaximum);
        labelCoin.text = "0";
        // The wallet label starts from oldCoin, read before CalcDalligoResultMaximum ran, and the
        // count-up below adds the reward on top of it.
        labelMyCoin.text = string.Format("{0:#,##0}", oldCoin);

        yield return new WaitForSeconds(1.0f);
        int unitCoin = AppGlobal.self.resultCoin / 10;
        int totalCoin = 0;

        for (int i = 0; i < 10; ++i)
        {
            //마지막 코인
            if (i == 9)
            {
                // The last step assigns the whole reward, so the /10 truncation never leaves the
                // total short; a reward of 55 counts 5, 10 … 45 and then ends on 55.
                totalCoin = AppGlobal.self.resultCoin;
            }
            else
            {
                totalCoin += unitCoin;
            }

            labelCoin.text = string.Format("{0:#,##0}", totalCoin);
            labelMyCoin.text = string.Format("{0:#,##0}", totalCoin + oldCoin);
            SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCOIN, (int)EAudioCoin.COIN_SE_COIN);
            yield return new WaitForSeconds(0.03f);
        }


        objectRewardCoinValue.GetComponent<UILabel>().text = string.Format("{0:#,##0}", AppGlobal.self.resultCoin);
        objectRewardCoin.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        objectRewardCoin.SetActive(false);

        if (AppGlobal.self.resultGem > 0)
        {
            // resultGem is cleared before the jackpot banner shows, so the banner appears once per
            // result.
            AppGlobal.self.resultGem = 0;
            objectJackpot.SetActive(true);
            yield return new WaitForSeconds(2.0f);
            objectJackpot.SetActive(false);
            yield return new WaitForSeconds(1.5f);
        }
    }

    public void OnFinishedAnimation()
    {
        objectOffscreen.SetActive(true);
    }
}
