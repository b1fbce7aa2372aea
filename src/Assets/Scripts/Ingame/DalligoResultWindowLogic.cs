/*
 * Shows the end-of-run result panel. Enabling it snapshots the coin total and best score, has
 * AppGlobal compute this run's results, and starts a coroutine. The coroutine fills the labels,
 * slides the panel in and plays the mission, best-record and voice cues. It then counts the earned
 * coins up, shows a gem jackpot and may open the luxury package popup, and only then re-enables
 * Home and Retry. The result fields on AppGlobal are shared state: CalcDalligoResult writes them
 * and OnDisable zeroes them.
 */
using UnityEngine;
using System.Collections;

public class DalligoResultWindowLogic : MonoBehaviour
{
	public UILabel lableDistance;
	public UILabel labelBolt;
	public UILabel labelCoin;
	public UILabel labelMyCoin;
	public UILabel labelExp;
	public UILabel labelTotalScore;
	public UILabel labelTotalScoreBest;
	public GameObject objectBestTag;
	public GameObject objectIngameMissionSuccessTag;

	public GameObject objectOffscreen;
	public GameObject objectRetry;
	public GameObject objectHome;
	public GameObject objectJackpot;

	public ChallengeMissionButtonLogic objectMissionButton;

	/// <summary>
	/// Five display slots. SetPitinReward fills or hides indices 0 to 4, so the array needs at
	/// least five entries.
	/// </summary>
	public ResultPitinItemLogic[] objectPitinItemList = new ResultPitinItemLogic[5];
	public UIScrollView scrollPitinItem;

	/// <summary>
	/// These values are captured before CalcDalligoResult runs. The coin count-up adds onto the
	/// pre-run total, and the best tag shows only if the new best exceeds this old one.
	/// </summary>
	int oldCoin = 0;
	int oldBestScore = 0;

	void OnEnable( )
	{
		GameOver( );
	}
	
	void OnDisable( )
	{
		objectOffscreen.SetActive( false );
		// Clearing the results on disable keeps the next showing from reusing this run's numbers.
		// resultGem is not cleared here; the jackpot step clears it.
		AppGlobal.self.resultDistance = 0;
		AppGlobal.self.resultBolt = 0;
		AppGlobal.self.resultCoin = 0;
		AppGlobal.self.resultExp = 0;
		AppGlobal.self.resultTotalScore = 0;
	}

	public void GameOver()
	{
		// disable Home/Retry Button until the result is shown
		objectHome.GetComponent<UIButton>().isEnabled = false;
		if( objectRetry != null )
		{
			objectRetry.GetComponent<UIButton>().isEnabled = false;
		}

		// These must be read before CalcDalligoResult so they still hold the values from before
		// the run.
		oldCoin = AppGlobal.self.MyCoin;
		oldBestScore = AppGlobal.self.resultTotalScoreBest;
		AppGlobal.self.CalcDalligoResult( RunMainLogic.self.RushMode, RunMainLogic.self.runLevel );
		StartCoroutine( "TaskResultProcess" );
	}

	IEnumerator TaskResultProcess()
	{
		// The mission check runs only in PITIN mode, and it runs before the rewards and labels are
		// filled.
		if( RunMainLogic.self.RushMode == RunMainLogic.RUSH_MODE.PITIN )
		{
			ChallengeMissionWindowLogic.self.CheckMission();
		}
		SetPitinReward();

		lableDistance.text = string.Format( "{0:#,##0}", AppGlobal.self.resultDistance );
		labelBolt.text = string.Format( "{0:#,##0}", AppGlobal.self.resultBolt );
		labelExp.text = string.Format( "{0:#,##0}", AppGlobal.self.resultExp );
		// For example, a total of 12345 with a bonus of 500 shows "12,345(+500)".
		labelTotalScore.text = string.Format( "{0:#,##0}(+{1:#,##0})", AppGlobal.self.resultTotalScore, AppGlobal.self.resultBonusScore );
		labelTotalScoreBest.text = string.Format( "{0:#,##0}", AppGlobal.self.resultTotalScoreBest );
		// The coin label starts at 0 and the wallet label at the old total; the count-up below
		// advances both.
		labelCoin.text = "0";
		labelMyCoin.text = string.Format( "{0:#,##0}", oldCoin );

		yield return new WaitForSeconds( 0.5f );

		GetComponent<TweenPosition>().Play( true );

		if( RunMainLogic.self.IsIngameMissionSuccess() )
		{
			yield return new WaitForSeconds( 0.7f );

			StartCoroutine( "TaskActiveIngameMissionSuccessTag" );
			SoundLogic.self.Play( SoundLogic.AUDIOKIND.AUDIOFX, (int)EAudioInGameFx.REWARD );
			yield return new WaitForSeconds( 0.5f );
			SoundLogic.self.Play( SoundLogic.AUDIOKIND.AUDIOVOICE, (int)EAudioVoice.VOICE_GAME_OVER_NEW_RECORD );
		}

		if( AppGlobal.self.resultTotalScoreBest > oldBestScore )
		{
			// When the mission tag has already played, the best tag waits only 0.2s more instead
			// of 0.7s.
			if( RunMainLogic.self.IsIngameMissionSuccess() )
			{
				yield return new WaitForSeconds( 0.2f );
			}
			else
			{
				yield return new WaitForSeconds( 0.7f );
			}

			StartCoroutine( "TaskActiveBestTag" );
			SoundLogic.self.Play( SoundLogic.AUDIOKIND.AUDIOFX, (int)EAudioInGameFx.REWARD );
			yield return new WaitForSeconds( 0.5f );
			SoundLogic.self.Play( SoundLogic.AUDIOKIND.AUDIOVOICE, (int)EAudioVoice.VOICE_GAME_OVER_NEW_RECORD );
		}
		else
		{
			SoundLogic.self.Play( SoundLogic.AUDIOKIND.AUDIOVOICE, (int)EAudioVoice.VOICE_GAME_OVER );
		}

		yield return new WaitForSeconds( 1.0f );

		if( objectMissionButton != null )
		{
			objectMissionButton.ActiveButton( true );
		}

		// calculate coin
		if( AppGlobal.self.resultCoin > 10 )
		{
			// Above 10 coins, the count-up runs in ten steps. For 57 coins the unit is 5, the
			// first nine steps reach 45, and the last step jumps to exactly 57 so the remainder
			// lost in the division still shows. For 1 to 10 coins, the branch below counts one
			// coin per step, and 0 coins skips the count-up.
			int unitCoin = AppGlobal.self.resultCoin / 10;
			int totalCoin = 0;
			for( int i = 0; i < 10; ++i )
			{
				if( i == 9 )
				{
					totalCoin = AppGlobal.self.resultCoin;
				}
				else
				{
					totalCoin += unitCoin;
				}
				labelCoin.text = string.Format( "{0:#,##0}", totalCoin );
				labelMyCoin.text = string.Format( "{0:#,##0}", totalCoin + oldCoin );
				SoundLogic.self.Play( SoundLogic.AUDIOKIND.AUDIOCOIN, (int)EAudioCoin.COIN_SE_COIN );
				yield return new WaitForSeconds( 0.03f );
			}
		}
		else if( AppGlobal.self.resultCoin > 0 )
		{
			int totalCoin = 0;
			for( int i = 0; i < AppGlobal.self.resultCoin; ++i )
			{
				totalCoin += 1;
				labelCoin.text = string.Format( "{0:#,##0}", totalCoin );
				labelMyCoin.text = string.Format( "{0:#,##0}", totalCoin + oldCoin );
				SoundLogic.self.Play( SoundLogic.AUDIOKIND.AUDIOCOIN, (int)EAudioCoin.COIN_SE_COIN );
				yield return new WaitForSeconds( 0.03f );
			}
		}
		// The final text adds the bonus coins in brackets; the count-up never includes them.
		labelCoin.text = string.Format( "{0:#,##0}(+{1:#,##0})", AppGlobal.self.resultCoin, AppGlobal.self.resultBonusCoin );

		// check gem jackpot
		if( AppGlobal.self.resultGem > 0 )
		{
			// The gem result is cleared here so the jackpot plays only once for this result.
			AppGlobal.self.resultGem = 0;

			objectJackpot.SetActive( true );
			yield return new WaitForSeconds( 2.0f );
			objectJackpot.SetActive( false );
		
			yield return new WaitForSeconds( 1.5f );
		}

		// check luxury Package ( MAXIMUM mode )
		if( RunMainLogic.self.RushMode == RunMainLogic.RUSH_MODE.MAXIMUM && 
			AppGlobal.self.IsCanOpenPackage( PACKAGE_TYPE.LUXURY ) &&
			AppGlobal.self.IsPurchasedPackage( PACKAGE_TYPE.LUXURY ) == false )
		{
			// The package popup opens only in MAXIMUM mode, when the package can be opened and has
			// not been bought, and it opens while Home and Retry are still disabled.
			RunMainLogic.self.packageLuxuryWindow.OpenPopup();
		}

		// activate Home/Retry Button
		objectHome.GetComponent<UIButton>().isEnabled = true;
		if( objectRetry != null )
		{
			objectRetry.GetComponent<UIButton>().isEnabled = true;
		}
	}

	IEnumerator TaskActiveBestTag()
	{
		objectBestTag.SetActive( true );
		yield return 0;
	}

	IEnumerator TaskActiveIngameMissionSuccessTag()
	{
		objectIngameMissionSuccessTag.SetActive( true );
		yield return 0;
	}

	/// <summary>
	/// Builds five fixed buckets: gem, gold, booster, parts and speed. It sums each result reward
	/// into its matching bucket and drops item codes that match none of the three items. It then
	/// fills the display slots in bucket order with only the non-empty buckets. For example, 100
	/// gold plus 2 speed items puts gold in slot 0, speed in slot 1, and hides slots 2 to 4.
	/// </summary>
	void SetPitinReward()
	{
		PitinRewardInfo[] pitinRewardInfo = new PitinRewardInfo[5];
		for (int i = 0; i < 5; ++i)
		{
			pitinRewardInfo[i] = new PitinRewardInfo();
			pitinRewardInfo[i].rewardCount = 0;
		}
		pitinRewardInfo[0].rewardType = PITIN_REWARD_TYPE.GEM;
		pitinRewardInfo[1].rewardType = PITIN_REWARD_TYPE.GOLD;
		pitinRewardInfo[2].rewardType = PITIN_REWARD_TYPE.ITEM;
		pitinRewardInfo[2].rewardItemCode = ITEM_TYPE.BOOSTER.ToString();
		pitinRewardInfo[3].rewardType = PITIN_REWARD_TYPE.ITEM;
		pitinRewardInfo[3].rewardItemCode = ITEM_TYPE.ENHANCED_PARTS.ToString();
		pitinRewardInfo[4].rewardType = PITIN_REWARD_TYPE.ITEM;
		pitinRewardInfo[4].rewardItemCode = ITEM_TYPE.ENHANCED_SPEED.ToString();

		int count = AppGlobal.self.resultPitinReward.Count;
		for( int i = 0; i < count; ++i)
		{
			switch(AppGlobal.self.resultPitinReward[i].rewardType)
			{
			case PITIN_REWARD_TYPE.GOLD:
				pitinRewardInfo[1].rewardCount += AppGlobal.self.resultPitinReward[i].rewardCount;
				break;

			case PITIN_REWARD_TYPE.GEM:
				pitinRewardInfo[0].rewardCount += AppGlobal.self.resultPitinReward[i].rewardCount;
				break;

			case PITIN_REWARD_TYPE.ITEM:
				if (AppGlobal.self.resultPitinReward[i].rewardItemCode.Equals(ITEM_TYPE.BOOSTER.ToString()))
				{
					pitinRewardInfo[2].rewardCount += (short)AppGlobal.self.resultPitinReward[i].rewardCount;
				}
				else if (AppGlobal.self.resultPitinReward[i].rewardItemCode.Equals(ITEM_TYPE.ENHANCED_PARTS.ToString()))
				{
					pitinRewardInfo[3].rewardCount += (short)AppGlobal.self.resultPitinReward[i].rewardCount;
				}
				else if (AppGlobal.self.resultPitinReward[i].rewardItemCode.Equals(ITEM_TYPE.ENHANCED_SPEED.ToString()))
				{
					pitinRewardInfo[4].rewardCount += (short)AppGlobal.self.resultPitinReward[i].rewardCount;
				}
				break;
			}
		}

		int currentCount = 0;
		for( int i = 0; i < 5; ++i)
		{
			if (pitinRewardInfo[i].rewardCount > 0)
			{
				objectPitinItemList[currentCount].SetActive(true);
				objectPitinItemList[currentCount].SetData(pitinRewardInfo[i]);
				currentCount++;
			}
		}
		
		for( int i = currentCount; i < 5; ++i)
		{
			objectPitinItemList[i].SetActive(false);
		}

		// Scrolling is enabled only when all five slots are in use.
		scrollPitinItem.enabled = currentCount >= 5;
	}

	/// <summary>
	/// Turns the offscreen object on; OnDisable turns it off again.
	/// </summary>
	public void OnFinishedAnimation()
	{
		objectOffscreen.SetActive( true );
	}
}
