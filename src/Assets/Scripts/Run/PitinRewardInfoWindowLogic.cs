/*
 * Drives two reward popups. ActiveGameInfoWindow fills a pre-run popup with the reward and the
 * in-game mission, then waits until ButtonGameInfoGameStart is pressed. ActiveRewardInfoWindow
 * slides a reward popup in, holds it for 5 s, and slides it back out. The two popups share the
 * parallel sprite and localization tables, while the game-info wait runs through the
 * curGameInfoState field set by both the coroutine and the button handler.
 */
using UnityEngine;
using System.Collections;

public class PitinRewardInfoWindowLogic : MonoBehaviour 
{
	/// <summary>
	/// NONE means no popup is waiting, WAIT means the game-info popup is shown and accepting the
	/// start button, and START means the button has been pressed.
	/// </summary>
	enum GAMEINFO_STATE
	{
		NONE,
		WAIT,
		START,
	}

	public UILabel				labelGameInfoRewardCnt;
	/// <summary>
	/// Index 0 is the sprite for gold and gem, and index 1 is the sprite for items. Exactly one of
	/// them is enabled for each handled reward type.
	/// </summary>
	public UISprite[]			spriteGameInfoRewardImage;
	public GameObject			objectGameInfoPopup;
	public UILabel				labelGameInfoMissionTitle;
	public UILabel				labelGameInfoMissionResult;
	public UILabel				labelRewardCnt;
	public UISprite[]			spriteRewardImage;
	public GameObject			objectRewardPopup;
	public TweenPosition		tweenPosMoveRewardPopup;

	/// <summary>
	/// Shared between ActiveGameInfoWindow and ButtonGameInfoGameStart. The coroutine sets it and
	/// polls it, and the button only changes it.
	/// </summary>
	GAMEINFO_STATE				curGameInfoState;
	public IEnumerator ActiveGameInfoWindow( PitinRewardInfo rewardInfo, RunMainLogic.IngameMissionInfo ingameMissionInfo )
	{
		curGameInfoState = GAMEINFO_STATE.NONE;
		SetDataGameInfoPopup( rewardInfo, ingameMissionInfo );
		objectGameInfoPopup.SetActive( true );

		// WAIT is set only after the popup is filled and shown, so a start press cannot be
		// accepted before the data is in place.
		curGameInfoState = GAMEINFO_STATE.WAIT;
		while( curGameInfoState == GAMEINFO_STATE.WAIT ) yield return 0;

		// Resetting to NONE makes any later button press a no-op until the next
		// ActiveGameInfoWindow call.
		curGameInfoState = GAMEINFO_STATE.NONE;
		objectGameInfoPopup.SetActive( false );
	}

	public IEnumerator ActiveRewardInfoWindow( PitinRewardInfo rewardInfo )
	{
		SetDataRewardInfoPopup( rewardInfo );
		objectRewardPopup.SetActive( true );
		// The tween starts at factor 0, so the popup always slides in from its start position,
		// even when it is shown again.
		tweenPosMoveRewardPopup.tweenFactor = 0.0f;
		tweenPosMoveRewardPopup.PlayForward();

        yield return new WaitForSeconds( 5.0f );
		// Disabling the tweener before forcing tweenFactor to 1 makes PlayReverse run from the
		// fully shown end back to the start.
		tweenPosMoveRewardPopup.enabled  = false;

		tweenPosMoveRewardPopup.tweenFactor = 1.0f;
		tweenPosMoveRewardPopup.PlayReverse();
        // The 0.5 s wait gives the reverse tween time to finish before the popup is hidden.
        yield return new WaitForSeconds( 0.5f );
		tweenPosMoveRewardPopup.enabled  = false;
		objectRewardPopup.SetActive( false );
	}
	
	/// <summary>
	/// rewardSpriteNameList and localizeKeyList are parallel: 0 gem, 1 coin (used for GOLD), 2
	/// booster, 3 enhanced parts, 4 enhanced speed.
	/// </summary>
	readonly string[] rewardSpriteNameList = new string[] { "Common_Deco_MissionRewardGem", "Common_Deco_MissionRewardCoin", "chago_buff_icon_booster", "chago_stats_motor", "chago_stats_speed" };
	readonly string[] localizeKeyList      = new string[] { "Gem", "Coin", "ChagoItemName0", "ChagoItemName1", "ChagoItemName2" };
	/// <summary>
	/// localizeMissionKey is indexed by mission type (COIN, BOLT), and localizeRewardKey by reward
	/// type (GOLD, SCORE).
	/// </summary>
	readonly string[] localizeMissionKey   = new string[] { "IngameMissionCoin", "IngameMissionBolt" };
	readonly string[] localizeRewardKey    = new string[] { "IngameMissionRewardGold", "IngameMissionRewardScore" };
	void SetDataGameInfoPopup( PitinRewardInfo rewardInfo, RunMainLogic.IngameMissionInfo ingameMissionInfo )
	{
		if( rewardInfo.rewardType == PITIN_REWARD_TYPE.GOLD )
		{
			spriteGameInfoRewardImage[0].enabled = true;
			spriteGameInfoRewardImage[1].enabled = false;
			spriteGameInfoRewardImage[0].spriteName = rewardSpriteNameList[1];
			// The #,##0 format inserts group separators under the current culture. For example,
			// 12345 shows as "12,345 " plus the localized coin name under a culture that groups
			// with commas.
			labelGameInfoRewardCnt.text = string.Format( "{0:#,##0} {1}", rewardInfo.rewardCount, AppGlobal.GetLocalizeStringByKey( localizeKeyList [1]) );
		}
		else if( rewardInfo.rewardType == PITIN_REWARD_TYPE.GEM )
		{
			spriteGameInfoRewardImage[0].enabled = true;
			spriteGameInfoRewardImage[1].enabled = false;
			spriteGameInfoRewardImage[0].spriteName = rewardSpriteNameList[0];
			labelGameInfoRewardCnt.text = string.Format( "{0:#,##0} {1}", rewardInfo.rewardCount, AppGlobal.GetLocalizeStringByKey( localizeKeyList[0]) );
		}
		else if( rewardInfo.rewardType == PITIN_REWARD_TYPE.ITEM )
		{
			spriteGameInfoRewardImage[0].enabled = false;
			spriteGameInfoRewardImage[1].enabled = true;
			// Enum.Parse throws if rewardItemCode is not an ITEM_TYPE name. Each matched item sets
			// both the item sprite and a "name xN" label from the same table index.
			ITEM_TYPE itemType = (ITEM_TYPE)System.Enum.Parse(typeof(ITEM_TYPE), rewardInfo.rewardItemCode);
			if     ( itemType == ITEM_TYPE.BOOSTER       ) { spriteGameInfoRewardImage[1].spriteName = rewardSpriteNameList[2]; labelGameInfoRewardCnt.text = string.Format( "{0} x{1}", AppGlobal.GetLocalizeStringByKey( localizeKeyList[2]), rewardInfo.rewardCount ); }
			else if( itemType == ITEM_TYPE.ENHANCED_PARTS ) { spriteGameInfoRewardImage[1].spriteName = rewardSpriteNameList[3]; labelGameInfoRewardCnt.text = string.Format( "{0} x{1}", AppGlobal.GetLocalizeStringByKey( localizeKeyList[3]), rewardInfo.rewardCount ); }
			else if( itemType == ITEM_TYPE.ENHANCED_SPEED ) { spriteGameInfoRewardImage[1].spriteName = rewardSpriteNameList[4]; labelGameInfoRewardCnt.text = string.Format( "{0} x{1}", AppGlobal.GetLocalizeStringByKey( localizeKeyList[4]), rewardInfo.rewardCount ); }
		}

		string missionString = string.Empty;
		string rewardString  = string.Empty;
		// Only COIN and BOLT mission types and GOLD and SCORE reward types have keys here. Other
		// values leave the key string empty.
		switch(ingameMissionInfo.missionType )
		{
		case RunMainLogic.INGAME_MISSION_TYPE.COIN: missionString = localizeMissionKey[0]; break;
		case RunMainLogic.INGAME_MISSION_TYPE.BOLT: missionString = localizeMissionKey[1]; break;
		}
		switch(ingameMissionInfo.rewardType )
		{
		case RunMainLogic.INGAME_MISSION_REWARD_TYPE.GOLD : rewardString = localizeRewardKey[0]; break;
        case RunMainLogic.INGAME_MISSION_REWARD_TYPE.SCORE: rewardString = localizeRewardKey[1]; break;
		}
		labelGameInfoMissionTitle.text  = AppGlobal.GetLocalizeStringByKey( missionString );
		labelGameInfoMissionResult.text = AppGlobal.GetLocalizeStringByKey( rewardString );
	}

	/// <summary>
	/// Mirrors the reward half of SetDataGameInfoPopup, but writes to the reward popup's own
	/// sprites and label.
	/// </summary>
	void SetDataRewardInfoPopup( PitinRewardInfo rewardInfo )
	{
		if( rewardInfo.rewardType == PITIN_REWARD_TYPE.GOLD )
		{
			spriteRewardImage[0].enabled = true;
			spriteRewardImage[1].enabled = false;
			spriteRewardImage[0].spriteName = rewardSpriteNameList[1];
			labelRewardCnt.text = string.Format( "{0:#,##0} {1}", rewardInfo.rewardCount, AppGlobal.GetLocalizeStringByKey( localizeKeyList [1]) );
		}
		else if( rewardInfo.rewardType == PITIN_REWARD_TYPE.GEM )
		{
			spriteRewardImage[0].enabled = true;
			spriteRewardImage[1].enabled = false;
			spriteRewardImage[0].spriteName = rewardSpriteNameList[0];
			labelRewardCnt.text = string.Format( "{0:#,##0} {1}", rewardInfo.rewardCount, AppGlobal.GetLocalizeStringByKey( localizeKeyList[0]) );
		}
		else if( rewardInfo.rewardType == PITIN_REWARD_TYPE.ITEM )
		{
			spriteRewardImage[0].enabled = false;
			spriteRewardImage[1].enabled = true;
			ITEM_TYPE itemType = (ITEM_TYPE)System.Enum.Parse(typeof(ITEM_TYPE), rewardInfo.rewardItemCode);
			if     ( itemType == ITEM_TYPE.BOOSTER       ) { spriteRewardImage[1].spriteName = rewardSpriteNameList[2]; labelRewardCnt.text = string.Format( "{0} x{1}", AppGlobal.GetLocalizeStringByKey( localizeKeyList[2]), rewardInfo.rewardCount ); }
			else if( itemType == ITEM_TYPE.ENHANCED_PARTS ) { spriteRewardImage[1].spriteName = rewardSpriteNameList[3]; labelRewardCnt.text = string.Format( "{0} x{1}", AppGlobal.GetLocalizeStringByKey( localizeKeyList[3]), rewardInfo.rewardCount ); }
			else if( itemType == ITEM_TYPE.ENHANCED_SPEED ) { spriteRewardImage[1].spriteName = rewardSpriteNameList[4]; labelRewardCnt.text = string.Format( "{0} x{1}", AppGlobal.GetLocalizeStringByKey( localizeKeyList[4]), rewardInfo.rewardCount ); }
		}
	}

	public void ButtonGameInfoGameStart()
	{
		// The WAIT check makes presses outside the waiting window do nothing, and a second press
		// has no further effect.
		if( curGameInfoState != GAMEINFO_STATE.WAIT ) return;
		curGameInfoState = GAMEINFO_STATE.START;
	}


}
