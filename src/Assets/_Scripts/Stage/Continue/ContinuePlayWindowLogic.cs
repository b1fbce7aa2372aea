/*
 * Runs the continue window that opens when a run is about to end. OnEnable refreshes the gem
 * labels, the track progress map, the rewards collected so far and the next reward. While
 * activeSlider is set, Update drains sliderTime from 1 to 0 over five seconds of scaled time. When
 * it empties, or the player gives up, RunMainLogic.self.GameOver() is called and the window hides.
 * Continuing spends gems and hands control back to RunMainLogic.
 */
using UnityEngine;

/// <summary>
/// 컨티뉴 창
/// </summary>
public class ContinuePlayWindowLogic : MonoBehaviour
{
	public UISlider sliderTime;
	public UILabel labelMyGem;
	public UILabel labelCostGem;
	public UISlider mapSlider;
	public UISprite[] spriteMapEvent;
	public UIScrollView scrollCurPitinRewardItem;

	public ResultPitinItemLogic[] curPitinRewardItemList = new ResultPitinItemLogic[5];	//현재 결과창에 들어가는 itemList와 동일
	public ResultPitinItemLogic nextPitinRewardItem;

	/// <summary>
	/// Scale for placing markers in SetMap: a marker's x is -27 plus its fraction of the track
	/// times 10 times this value, so the finish line (fraction 1) lands at x = 228.
	/// </summary>
	private readonly float mapTermSlider = 25.5f;
	private bool activeSlider;				//컨티뉴 창의 제한시간이 돌고 있는 경우
	private ItemInfo continueItemInfo;		//컨티뉴할 때 쓸 아이템 정보
	
	private void Awake() {
		// Done in Awake because Unity runs Awake before the first OnEnable, and OnEnable reads
		// itemPrice from this info.
		continueItemInfo = AppGlobal.self.GetItemInfo(ITEM_TYPE.CONTINUE_PLAY);
	}
	
	private void OnEnable() {
		activeSlider = true;
		// The #,##0 format adds group separators and drops decimals, so 12345 shows as 12,345
		// under a culture that uses commas.
		labelMyGem.text = string.Format("{0:#,##0}", AppGlobal.self.MyGem);
		labelCostGem.text = string.Format("{0:#,##0}", continueItemInfo.itemPrice);

		SetMap();
		SetCurPitinReward();
		SetNextPitinReward();
	}

	void Update() {
		if (activeSlider) {
			// Dividing by 5 empties a full bar in five seconds. This uses scaled time, so the
			// countdown stops while Time.timeScale is 0.
			sliderTime.value -= Time.deltaTime / 5f;
			if (sliderTime.value <= 0f) {
				//제한시간 초과하면 게임오버
				sliderTime.value = 1f;
				activeSlider = false;
				RunMainLogic.self.GameOver();
				gameObject.SetActive(false);
			}
		}
	}
	
	public void OnClickGiveUpPlay() {		
		//포기하면 게임오버
		RunMainLogic.self.GameOver();
		
		activeSlider = false;
		sliderTime.value = 1f;
		gameObject.SetActive(false);
	}

	public void OnClickContinuePlay() {
		// Gems are deducted before ContinueGame is called. When gems are short, the window stays
		// open and its timer keeps running, because activeSlider is left unchanged.
		if (AppGlobal.self.MyGem >= continueItemInfo.itemPrice) {
			AppGlobal.self.MyGem -= continueItemInfo.itemPrice;
			RunMainLogic.self.ContinueGame();

			activeSlider = false;
			sliderTime.value = 1f;
			gameObject.SetActive(false);
		}
		else
			RunMainLogic.self.ProcessLackGemByContinue();
	}

	//팝업이 다시 Active하거나 딱 한번만 셋팅을 하기위함
	public void SetTimeSlider(bool isActive, float sliderValue) {
		// Lets outside code stop or restart the countdown and set the bar position. This is needed
		// when the window is shown again after a gem purchase.
		activeSlider = isActive;
		sliderTime.value = sliderValue;
	}

	/// <summary>
	/// OnEnable sets the gem label only once, so callers use this to refresh it after MyGem changes
	/// while the window is open.
	/// </summary>
	public void SetMyGemLabel() {
		labelMyGem.text = string.Format("{0:#,##0}", AppGlobal.self.MyGem);
	}

	//스테이지 진행상태와 결승까지의 맵에 표시해준다.
	private void SetMap() {
		int trackCount = RunTrackLogic.self.TrackCountByLevel[MapWindowLogic.self.TrackLevel];
		Vector3 pos = Vector3.zero;

		for (int i = 0; i < 4; i++) {
			// Up to four event markers are shown. Marker i appears only if (i+1) ×
			// EventTrackIndexByLevel fits within trackCount. Example: index step 5 and trackCount
			// 12 show markers at tracks 5 and 10, at x = -27 + 5/12 × 255 = 79.25 and x = 185.5.
			// Markers 3 and 4 are hidden.
			if ((i + 1) * RunTrackLogic.self.EventTrackIndexByLevel <= trackCount) {
				spriteMapEvent[i].enabled = true;
				pos = spriteMapEvent[i].transform.localPosition;
				pos.x = -27f + ((((i + 1) * RunTrackLogic.self.EventTrackIndexByLevel) / (float)trackCount) * 10f * mapTermSlider);
				spriteMapEvent[i].transform.localPosition = pos;
			}
			else
				spriteMapEvent[i].enabled = false;
		}

		// The float cast avoids integer division, which would leave the slider at 0 until the last
		// track.
		mapSlider.value = (float)MapWindowLogic.self.TrackIndex / trackCount;
	}

	//현재 플레이에서 획득한 리워드 리스트를 표시
	private void SetCurPitinReward() {
		// Five fixed slots in a fixed order: gem, gold, booster, enhanced parts, enhanced speed.
		PitinRewardInfo[] curRewardInfoList = new PitinRewardInfo[5]; //최대 5개까지 보여줄 수 있다.
		for (int i = 0; i < 5; i++)
		{
			curRewardInfoList[i] = new PitinRewardInfo();
			curRewardInfoList[i].rewardCount = 0;
		}
		
		//out Game 아이템
		curRewardInfoList[0].rewardType = PITIN_REWARD_TYPE.GEM;
		curRewardInfoList[1].rewardType = PITIN_REWARD_TYPE.GOLD;
		curRewardInfoList[2].rewardType = PITIN_REWARD_TYPE.ITEM;
		curRewardInfoList[2].rewardItemCode = ITEM_TYPE.BOOSTER.ToString ();
		
		//in Game 아이템
		curRewardInfoList[3].rewardType = PITIN_REWARD_TYPE.ITEM;
		curRewardInfoList[3].rewardItemCode = ITEM_TYPE.ENHANCED_PARTS.ToString();
		curRewardInfoList[4].rewardType = PITIN_REWARD_TYPE.ITEM;
		curRewardInfoList[4].rewardItemCode = ITEM_TYPE.ENHANCED_SPEED.ToString ();
		
		// Sums every collected reward into its slot. Item rewards whose code matches none of the
		// three item types are ignored.
		for (int i = 0, count = AppGlobal.self.resultPitinReward.Count; i < count; i++) {
			switch (AppGlobal.self.resultPitinReward[i].rewardType) {
			case PITIN_REWARD_TYPE.GOLD:
				curRewardInfoList[1].rewardCount += AppGlobal.self.resultPitinReward[i].rewardCount;
				break;
			case PITIN_REWARD_TYPE.GEM:
				curRewardInfoList[0].rewardCount += AppGlobal.self.resultPitinReward[i].rewardCount;
				break;
			case PITIN_REWARD_TYPE.ITEM:
				if (AppGlobal.self.resultPitinReward[i].rewardItemCode.Equals(ITEM_TYPE.BOOSTER.ToString()))
					curRewardInfoList[2].rewardCount += (short)AppGlobal.self.resultPitinReward[i].rewardCount;
				else if (AppGlobal.self.resultPitinReward[i].rewardItemCode.Equals(ITEM_TYPE.ENHANCED_PARTS.ToString()))
					curRewardInfoList[3].rewardCount += (short)AppGlobal.self.resultPitinReward[i].rewardCount;
				else if (AppGlobal.self.resultPitinReward[i].rewardItemCode.Equals(ITEM_TYPE.ENHANCED_SPEED.ToString()))
					curRewardInfoList[4].rewardCount += (short)AppGlobal.self.resultPitinReward[i].rewardCount;

				break;
			}
		}
		
		// Packs only the slots with a count above zero into the front of the UI list. Example: if
		// only gold and enhanced speed were earned, UI entry 0 shows gold, entry 1 shows speed,
		// and entries 2–4 are hidden.
		int activeCount = 0;
		for (int i = 0; i < 5; i++) {
			if (curRewardInfoList[i].rewardCount > 0) {
				curPitinRewardItemList[activeCount].SetActive(true);
				curPitinRewardItemList[activeCount].SetData(curRewardInfoList[i]);
				activeCount++;
			}
		}
		
		for (int i = activeCount; i < 5; i++)
			curPitinRewardItemList[i].SetActive(false);

		// Scrolling is turned on only when four or five entries are shown.
		scrollCurPitinRewardItem.enabled = activeCount >= 4;
	}
	
	//다음 스테이지에서 획득할 리워드 정보 표시
	private void SetNextPitinReward() {
		// Looks up the reward for runLevel minus one and shows it in the single next-reward item.
		nextPitinRewardItem.SetData(RunMainLogic.self.GetPitinReward(RunMainLogic.self.runLevel - 1));
	}	
}
