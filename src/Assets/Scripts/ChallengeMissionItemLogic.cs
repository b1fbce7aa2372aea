/*
 * Shows one challenge mission row. SetItem looks up the mission's info and builds a localized
 * title with the step number. It then shows either the completed state (step -1) or the reward,
 * the progress count and the star steps. The reward button sends the mission type to the chago or
 * run main logic, depending on the current scene.
 */
using UnityEngine;
using System;

public class ChallengeMissionItemLogic : MonoBehaviour {
	public MISSION_TYPE				missionType;
	
	public GameObject				objectReward;
	public GameObject				objectMissionComplete;
	public GameObject				objectBtnReward;
	
	public UILabel					labelTitle;
	public UILabel					labelMissionCnt;
	public UILabel					labelRewardCnt;
	public UISprite[]				spriteRewardImage;

	public GameObject[]				objectStep;

	MissionInfo missionInfo;
	
	/// <summary>
	/// Item reward sprite names in the order booster, parts, speed; they are applied to
	/// spriteRewardImage[2].
	/// </summary>
	readonly string[] rewardItemSpriteNameList = new string[3] {
	                                                           "chago_buff_icon_booster",
	                                                           "chago_stats_motor",
		                                                         "chago_stats_speed"
		                                                         };
	public void ButtonGetReward()  {
		// Does nothing until SetItem has found mission info for this row.
		if (missionInfo == null) {
			return;
		}
		
		if (AppGlobal.self.CurScene == SCENE.scene_chago) {
			ChagoMainLogic.self.GettingRewardMission(missionInfo.missionType);
		}
		else {
			RunMainLogic.self.GettingRewardMission(missionInfo.missionType);
		}
	}
	
	public void SetItem(MISSION_TYPE type) {
		this.missionType = type;
		missionInfo = AppGlobal.self.GetCurMission(missionType);
		
		// With no info, only missionType changes; the row keeps its old labels and images.
		if (missionInfo == null) {
			return;
		}
		
		// Zero-padded to two digits: mission type 5 gives the key ChallengeMission05.
		string title = AppGlobal.GetLocalizeStringByKey(string.Format("ChallengeMission{0:00}", (int)missionType));
		
		// Step -1 marks a finished mission, which gets no step number in the title.
		string strStep = missionInfo.step == -1 ? string.Empty : missionInfo.step.ToString();
		labelTitle.text = string.Format("{0} {1}", title, strStep);
		
		if (missionInfo.step == -1) {
			objectReward.SetActive(false);
			objectMissionComplete.SetActive(true);
			
			labelMissionCnt.enabled = false;
			// Passing 1 of 1 lights all three stars.
			SetStarObject(1, 1);
		} else {
			objectReward.SetActive(true);
			objectMissionComplete.SetActive(false);
			
			labelMissionCnt.enabled = true;
			SetRewardData(missionInfo);
			
			objectBtnReward.SetActive(AppGlobal.self.IsClearMission(missionType));
			
			// UPDATE missions compare the current count with goalCnt; every other category
			// compares the running total with goalTotalCnt.
			if (missionInfo.missionCategory == MISSION_CATEGORY.UPDATE) {
				int curCnt = AppGlobal.self.GetCurMissionCount(missionType);
				labelMissionCnt.text = string.Format("({0}/{1})", curCnt, missionInfo.goalCnt);
				SetStarObject(curCnt, missionInfo.goalCnt);
			}
			else {
				int curCnt = AppGlobal.self.GetCurTotalMissionCount(missionType);
				labelMissionCnt.text = string.Format("({0}/{1})", curCnt, missionInfo.goalTotalCnt);
				SetStarObject(curCnt, missionInfo.goalTotalCnt);
			}
		}		
	}
	
	/// <summary>
	/// Stars light at one third, two thirds and the full goal. With goal 9, 3 passes 2.99997, 6
	/// passes 5.99994 and 9 lights the third star. A goal of 0 lights all three.
	/// </summary>
	void SetStarObject(int curCnt, int goalCnt) {
		objectStep[0].SetActive(curCnt >= goalCnt * 0.33333f);
		objectStep[1].SetActive(curCnt >= goalCnt * 0.66666f);
		objectStep[2].SetActive(curCnt >= goalCnt);
	}
	
	void SetRewardData(MissionInfo info) {
		int imgId = 0;
		int cnt = 0;
		
		// imgId selects the only spriteRewardImage entry left enabled: 0 coin, 1 gem, 2 item, 3
		// car. A reward type not listed keeps 0 and shows the coin image.
		switch(info.rewardType) {
		case MISSION_REWARD_TYPE.COIN:
			imgId = 0;
			
			labelRewardCnt.enabled = true;
			// Thousands are grouped, so 12500 shows as 12,500.
			labelRewardCnt.text = string.Format("{0:#,##0}", info.rewardCnt);
			break;
			
		case MISSION_REWARD_TYPE.GEM:
			imgId = 1;
			
			labelRewardCnt.enabled = true;
			labelRewardCnt.text = string.Format("{0:#,##0}", info.rewardCnt);
			break;
			
		case MISSION_REWARD_TYPE.ITEM:
			imgId = 2;
			
			labelRewardCnt.enabled = true;
			labelRewardCnt.text = string.Format("{0}", info.rewardCnt);
			
			// rewardCode must name an ITEM_TYPE member or Enum.Parse throws. Any other item type
			// leaves the previous sprite in place.
			ITEM_TYPE iType = (ITEM_TYPE)Enum.Parse(typeof(ITEM_TYPE), info.rewardCode);
			
			if (iType == ITEM_TYPE.BOOSTER) {
				spriteRewardImage[2].spriteName = rewardItemSpriteNameList[0];
			}
			else if (iType == ITEM_TYPE.ENHANCED_PARTS) {
				spriteRewardImage[2].spriteName = rewardItemSpriteNameList[1];
			}
			else if (iType == ITEM_TYPE.ENHANCED_SPEED) {
				spriteRewardImage[2].spriteName = rewardItemSpriteNameList[2];
			}
			break;
			
		case MISSION_REWARD_TYPE.CAR:
			// Car rewards show no count.
			labelRewardCnt.enabled = false;
			imgId = 3;
			CAR_TYPE type = (CAR_TYPE)Enum.Parse(typeof(CAR_TYPE), info.rewardCode);
			// Uses the car's grade-0 sprite: car type 3 gives chago_car30.
			spriteRewardImage[3].spriteName = string.Format("chago_car{0}0", (int)type);
			break;
		}
		
		cnt = spriteRewardImage.Length;
		for (int i = 0; i < cnt; ++i) {
			spriteRewardImage[i].enabled = (i == imgId);
		}
	}
}
