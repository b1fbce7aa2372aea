/*
 * Shows a popup for a completed mission and its reward, driven by the TaskOpenPopup coroutine. The
 * coroutine fills the labels and sprites through SetData, scales the popup in, waits 0.3 seconds
 * and then enters WAIT, checking each frame until curState leaves WAIT. ClosePopup or PushBackKey
 * set PUSH, which ends the loop and hides the popup. ClickOKButton acts only in WAIT and asks
 * ChagoMainLogic.self to close the MISSION_SUCCESS popup. CurState and GetPanelDepth expose the
 * state and the panel depth to other code.
 */
using UnityEngine;
using System.Collections;

public class ChagoMissionSuccessWindowLogic : MonoBehaviour 
{
    /// <summary>
    /// NONE while opening or closed, WAIT while input is accepted, PUSH when closing is requested.
    /// </summary>
    public enum STATE
    {
        NONE,
        WAIT,
        PUSH,
    }

    // 레이어 깊이 조정
    public GameObject popupGo;
    public UIPanel uiPanel;

    // 기타 UI
    public UILabel labelTitle;
    public UILabel labelRewardCnt;
    public UISprite[] spriteRewardImage;        // 0. 젬, 코인 1. 아이템(부스트, 속도증가, 모터매니저, 시즌헤머) / 2. 차량
    public TweenScale scaleAni;

    // 로직 관련        
    private STATE curState;
    /// <summary>
    /// Start scale for the open tween. It is applied before activation so the first visible frame
    /// is already small.
    /// </summary>
    private Vector3 fromScale = new Vector3(0.1f, 0.1f, 1.0f);
    /// <summary>
    /// This array and localizeKeyList share indices: 0 is gems, 1 is coins, and 2, 3 and 4 are the
    /// BOOSTER, ENHANCED_PARTS and ENHANCED_SPEED items.
    /// </summary>
    private readonly string[] rewardSpriteNameList = {"Common_Deco_MissionRewardGem", "Common_Deco_MissionRewardCoin", 
                                                      "chago_buff_icon_booster", "chago_stats_motor", "chago_stats_speed"}; 
    private readonly string[] localizeKeyList = {"Gem", "Coin", "ChagoItemName0", "ChagoItemName1", "ChagoItemName2"};


    public STATE CurState
    {
        get { return curState; }
    }

	// Use this for initialization
    public IEnumerator TaskOpenPopup(MissionInfo missionInfo)
    {
        // With no mission the coroutine ends at once; the popup stays hidden and curState is
        // unchanged.
        if (missionInfo == null)
        {
            yield break;
        }

        // 초기화
        curState = STATE.NONE;
        // Content is set before SetActive so the popup never shows the previous mission's data.
        popupGo.transform.localScale = fromScale;
        SetData(missionInfo);

        // 활성화
        popupGo.SetActive(true);
        // Reset before PlayForward so the scale tween restarts from its first frame each time the
        // popup opens.
        scaleAni.Reset();
        scaleAni.enabled = true;
        scaleAni.PlayForward();
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, SOUND_ID.GET_CHANGE_BUTTON);

        // During this delay curState is NONE, so ClickOKButton and PushBackKey ignore input.
        yield return new WaitForSeconds(0.3f);
        curState = STATE.WAIT;
        // yield return 0 resumes next frame, so the popup closes one frame after curState changes.
        while (curState == STATE.WAIT)
        {
            yield return 0;
        }

        // 정리
        curState = STATE.NONE;
        scaleAni.enabled = false;
        popupGo.SetActive(false);
    }

    private void SetData(MissionInfo missionInfo)
    {
        // The title key uses the mission type as two digits; type 7 gives "ChallengeMission07".
        string missionTitle = AppGlobal.GetLocalizeStringByKey(string.Format("ChallengeMission{0:00}", (int)missionInfo.missionType));
        // A step of -1 means no step number, so the title ends with a trailing space instead; step
        // 3 gives "<title> 3".
        string missionStep = (missionInfo.step == -1) ? string.Empty : missionInfo.step.ToString();
        labelTitle.text = string.Format("{0} {1}", missionTitle, missionStep); 

        // The reward type decides which of the three sprite slots shows; coin and gem share slot 0
        // and differ only by sprite name.
        if (missionInfo.rewardType == MISSION_REWARD_TYPE.COIN)
        {
            spriteRewardImage[0].enabled = true;
            spriteRewardImage[1].enabled = false;
            spriteRewardImage[2].enabled = false;

            spriteRewardImage[0].spriteName = rewardSpriteNameList[1];
            // "#,##0" adds thousands separators, so 12500 coins reads "12,500" followed by the
            // localized coin name.
            labelRewardCnt.text = string.Format("{0:#,##0} {1}", missionInfo.rewardCnt, AppGlobal.GetLocalizeStringByKey(localizeKeyList[1]));
        }
        else if (missionInfo.rewardType == MISSION_REWARD_TYPE.GEM)
        {
            spriteRewardImage[0].enabled = true;
            spriteRewardImage[1].enabled = false;
            spriteRewardImage[2].enabled = false;

            spriteRewardImage[0].spriteName = rewardSpriteNameList[0];
            labelRewardCnt.text = string.Format("{0:#,##0} {1}", missionInfo.rewardCnt, AppGlobal.GetLocalizeStringByKey(localizeKeyList[0]));
        }
        else if (missionInfo.rewardType == MISSION_REWARD_TYPE.CAR)
        {
            spriteRewardImage[0].enabled = false;
            spriteRewardImage[1].enabled = false;
            spriteRewardImage[2].enabled = true;

            // rewardCode holds an enum name that Enum.Parse turns into a CAR_TYPE; a name that
            // doesn't match throws. Car type 3 gives the sprite "chago_car30".
            CAR_TYPE carType = (CAR_TYPE)System.Enum.Parse(typeof(CAR_TYPE), missionInfo.rewardCode);
            spriteRewardImage[2].spriteName = string.Format("chago_car{0}0", (int)carType);
            labelRewardCnt.text = AppGlobal.GetLocalizeStringByKey(AppGlobal.GetLocalizeKeyCarName((int)carType));
        }
        else if (missionInfo.rewardType == MISSION_REWARD_TYPE.ITEM)
        {
            spriteRewardImage[0].enabled = false;
            spriteRewardImage[1].enabled = true;
            spriteRewardImage[2].enabled = false;

            // The reward code is parsed into an ITEM_TYPE; types other than the three handled here
            // leave slot 1's sprite and the label as they were. A booster reward of 2 reads
            // "<booster name> x2".
            ITEM_TYPE itemType = (ITEM_TYPE)System.Enum.Parse(typeof(ITEM_TYPE), missionInfo.rewardCode);
            if (itemType == ITEM_TYPE.BOOSTER)
            {
                spriteRewardImage[1].spriteName = rewardSpriteNameList[2];
                labelRewardCnt.text = string.Format("{0} x{1}", AppGlobal.GetLocalizeStringByKey(localizeKeyList[2]), missionInfo.rewardCnt);
            }
            else if (itemType == ITEM_TYPE.ENHANCED_PARTS)
            {
                spriteRewardImage[1].spriteName = rewardSpriteNameList[3];
                labelRewardCnt.text = string.Format("{0} x{1}", AppGlobal.GetLocalizeStringByKey(localizeKeyList[3]), missionInfo.rewardCnt);
            }
            else if (itemType == ITEM_TYPE.ENHANCED_SPEED)
            {
                spriteRewardImage[1].spriteName = rewardSpriteNameList[4];
                labelRewardCnt.text = string.Format("{0} x{1}", AppGlobal.GetLocalizeStringByKey(localizeKeyList[4]), missionInfo.rewardCnt);
            }
        }
    }

    /// <summary>
    /// Sets PUSH whatever the state, so the coroutine's loop ends on its next frame.
    /// </summary>
    public void ClosePopup()
    {
        curState = STATE.PUSH;
    }
    
    /// <summary>
    /// Closing goes through ChagoMainLogic, which presumably calls ClosePopup, rather than changing
    /// state here.
    /// </summary>
    public void ClickOKButton()
    {
        if (curState != STATE.WAIT)
        {
            return;
        }

        ChagoMainLogic.self.ClosePopup(POPUP_TYPE.MISSION_SUCCESS);
    }

    /// <summary>
    /// Returns true only when the back key actually closed this popup, so callers can tell whether
    /// it was used.
    /// </summary>
    public bool PushBackKey()
    {
        if (curState != STATE.WAIT)
        {
            return false;
        }

        curState = STATE.PUSH;
        return true;
    }

    public int GetPanelDepth()
    {
        return uiPanel.depth;
    }
}
