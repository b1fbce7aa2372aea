/*
 * Pops up the reward window for a mission. WindowActive shrinks the popup to 10% scale, fills the
 * title and reward text, shows the base object, replays the scale tween and plays a sound.
 * ClickOKButton stops the tween and hides the window. Three sprite slots are used: 0 for coin or
 * gem, 1 for items, 2 for cars.
 */
using UnityEngine;
using System;

public class ChallengeMissionSucessWindowLogic : MonoBehaviour {
	public GameObject				baseGo;
	public GameObject				popupGo;
	public UILabel					labelTitle;
	public UILabel					labelRewardCnt;
	public UISprite[]				spriteRewardImage;

	public TweenScale				scaleAni;
	
	/// <summary>
	/// Order is gem, coin, booster, parts, speed; localizeKeyList uses the same order, so one index
	/// picks both the sprite and the name.
	/// </summary>
	readonly string[] rewardSpriteNameList = new string[5] {
	                                            "Common_Deco_MissionRewardGem",
		                                          "Common_Deco_MissionRewardCoin",
		                                          "chago_buff_icon_booster",
		                                          "chago_stats_motor",
		                                          "chago_stats_speed"
	};
	
	readonly string[] localizeKeyList = new string[5] {
	                                              "Gem",
		                                          "Coin",
		                                          "ChagoItemName0",
		                                          "ChagoItemName1",
		                                          "ChagoItemName2"
	};
	
  /// <summary>
  /// The popup's starting scale, applied on every open before the tween grows it.
  /// </summary>
  Vector3 fromScale = new Vector3(0.1f, 0.1f, 1.0f);
  
	public void WindowActive(MissionInfo missionInfo) {
		if (missionInfo == null) {
			return;
		}
		
		// Set before the window is activated, so the first visible frame already uses the small
		// scale.
		popupGo.transform.localScale = fromScale;

		SetData(missionInfo);
		
		baseGo.SetActive(true);
    // Re-enabled here because ClickOKButton disables the tween; it is then reset and played
    // forward, so each open animates again.
    scaleAni.enabled = true;
    scaleAni.Reset();
    scaleAni.PlayForward();
    
    SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, SOUND_ID.GET_CHANGE_BUTTON);
	}
	
	void SetData(MissionInfo missionInfo) {
		string title = AppGlobal.GetLocalizeStringByKey(string.Format("ChallengeMission{0:00}", (int)missionInfo.missionType));
		
		// A finished mission (step -1) gets no step number in its title.
		string strStep = missionInfo.step == -1 ? string.Empty : missionInfo.step.ToString();
		labelTitle.text = string.Format("{0} {1}", title, strStep);
		
		if (missionInfo.rewardType == MISSION_REWARD_TYPE.COIN) {
			spriteRewardImage[0].enabled = true;
			spriteRewardImage[1].enabled = false;
			spriteRewardImage[2].enabled = false;
			
			spriteRewardImage[0].spriteName = rewardSpriteNameList[1];
			// For example, 1500 coins reads "1,500" followed by the localized Coin name.
			labelRewardCnt.text = string.Format("{0:#,##0} {1}", missionInfo.rewardCnt, AppGlobal.GetLocalizeStringByKey(localizeKeyList[1]));
		} 
		else if (missionInfo.rewardType == MISSION_REWARD_TYPE.GEM) {
			spriteRewardImage[0].enabled = true;
			spriteRewardImage[1].enabled = false;
			spriteRewardImage[2].enabled = false;
			
			spriteRewardImage[0].spriteName = rewardSpriteNameList[0];
			labelRewardCnt.text = string.Format("{0:#,##0} {1}", missionInfo.rewardCnt, AppGlobal.GetLocalizeStringByKey(localizeKeyList[0]));
		}
		else if (missionInfo.rewardType == MISSION_REWARD_TYPE.CAR) {
			spriteRewardImage[0].enabled = false;
			spriteRewardImage[1].enabled = false;
			spriteRewardImage[2].enabled = true;
			
			// rewardCode must name a CAR_TYPE member or Enum.Parse throws. The label shows the
			// localized car name instead of a count.
			CAR_TYPE type = (CAR_TYPE)Enum.Parse(typeof(CAR_TYPE), missionInfo.rewardCode);
			spriteRewardImage[2].spriteName = string.Format("chago_car{0}0", (int)type);
			labelRewardCnt.text = AppGlobal.GetLocalizeStringByKey(AppGlobal.GetLocalizeKeyCarName((int)type));
		}
		else if (missionInfo.rewardType == MISSION_REWARD_TYPE.ITEM) {
			spriteRewardImage[0].enabled = false;
			spriteRewardImage[1].enabled = true;
			spriteRewardImage[2].enabled = false;
			
			// An item type other than the three below leaves the sprite and text from the last
			// popup.
			ITEM_TYPE iType = (ITEM_TYPE)Enum.Parse(typeof(ITEM_TYPE), missionInfo.rewardCode);
			
			if (iType == ITEM_TYPE.BOOSTER) {
				spriteRewardImage[1].spriteName = rewardSpriteNameList[2];
				// Reads as the item name followed by the count, e.g. "<name> x3".
				labelRewardCnt.text = string.Format("{0} x{1}", AppGlobal.GetLocalizeStringByKey(localizeKeyList[2]), missionInfo.rewardCnt);
			}
			else if (iType == ITEM_TYPE.ENHANCED_PARTS) {
				spriteRewardImage[1].spriteName = rewardSpriteNameList[3];
				labelRewardCnt.text = string.Format("{0} x{1}", AppGlobal.GetLocalizeStringByKey(localizeKeyList[3]), missionInfo.rewardCnt);
			}
			else if (iType == ITEM_TYPE.ENHANCED_SPEED) {
				spriteRewardImage[1].spriteName = rewardSpriteNameList[4];
				labelRewardCnt.text = string.Format("{0} x{1}", AppGlobal.GetLocalizeStringByKey(localizeKeyList[4]), missionInfo.rewardCnt);
			}
		}
	}
	
	public void ClickOKButton() {
	  scaleAni.enabled = false;
		baseGo.SetActive(false);
	}
}
