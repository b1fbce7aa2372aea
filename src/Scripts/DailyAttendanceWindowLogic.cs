/*
 * Daily attendance popup run by the TaskOpenPopup coroutine, which slides the panel in, may grant
 * the day's reward, and ticks one check mark per counted day. It then waits for OK and resets the
 * panel. ClosePopup and PushBackKey end that wait, while ClickOKButton goes through
 * ChagoMainLogic.
 */
using UnityEngine;
using System.Collections;

public class DailyAttendanceWindowLogic : MonoBehaviour {

    public GameObject[] objectCheckList;
    public GameObject objectAnimator;
    public GameObject objectEffect;
	public GameObject objectOkButton;

    private enum BUTTON_STATE
    {
        NONE,
        WAIT,
        OK,
    }
    private BUTTON_STATE curBtnState;
    /// <summary>
    /// Indexed by the attendance count from 1 to 5, so day 3 pays 300 coins and day 5 pays 1000.
    /// </summary>
    private int[] rewardCoins = new int[] { 0, 100, 200, 300, 400, 1000 }; // 0 is dummy value.
    
    public GameObject 	go;
	public UIPanel		uiPanel;
	private bool isActive = false;
	
	public IEnumerator TaskOpenPopup(bool isProvideReward)
	{
		isActive = false;
		
		yield return new WaitForSeconds(0.4f);
		objectAnimator.SetActive(true);
		
		yield return 0;
		iTween.MoveTo(objectAnimator, Vector3.zero, 0.5f);
		yield return new WaitForSeconds(0.5f);
		
		if (isProvideReward)
		{
			// ElapsedDay equal to 1 extends the streak, and any other value restarts the count at
			// 1.
			if (AppGlobal.self.ElapsedDay == 1)
			{
				AppGlobal.self.AttendanceCount++;
				// The day is kept before the count may wrap below, so on day 5 the player gets 5
				// gems, the count becomes 0, and rewardCoins[5] still adds 1000 coins.
				int rewardAttendance = AppGlobal.self.AttendanceCount;
				AppGlobal.self.AttendanceTime = System.DateTime.Now;

				// Ticks marks 0.2 s apart, one for each counted day, so objectCheckList needs an
				// entry for each of them.
				for (int i = 0; i < AppGlobal.self.AttendanceCount; i++)
				{
					yield return new WaitForSeconds(0.2f);
					objectCheckList[i].SetActive(true);
					SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOTITLE, SoundLogic.SOUND_TITLE_NAME.SND_TITLE_CLICK2);
				}

				// Not awaited: the effect shows from 0.2 s to 1.8 s while this coroutine waits 2
				// s.
				StartCoroutine("TaskActiveEffect");
				
				yield return new WaitForSeconds(2f);

				LogManager.self.LogEventByCheckAttendance(AppGlobal.self.AttendanceCount);
				SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, SoundLogic.SOUND_FX_NAME.SND_FX_LEVEL_UP);
				
				if (AppGlobal.self.AttendanceCount >= 5)
				{
					AppGlobal.self.AddGem(5);
					AppGlobal.self.AttendanceCount = 0;
				}
				
				AppGlobal.self.MyCoin = AppGlobal.self.MyCoin + rewardCoins[rewardAttendance];
				yield return new WaitForSeconds(0.3f);
			    isActive = true;
			}
			else
			{
				AppGlobal.self.AttendanceCount = 1;
				AppGlobal.self.AttendanceTime = System.DateTime.Now;
				yield return new WaitForSeconds(0.2f);
	            objectCheckList[0].SetActive(true);
				SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOTITLE, SoundLogic.SOUND_TITLE_NAME.SND_TITLE_CLICK2);
				StartCoroutine("TaskActiveEffect");
				
				yield return new WaitForSeconds(2f);

				LogManager.self.LogEventByCheckAttendance(AppGlobal.self.AttendanceCount);
				SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, SoundLogic.SOUND_FX_NAME.SND_FX_LEVEL_UP);
				AppGlobal.self.MyCoin = AppGlobal.self.MyCoin + rewardCoins[AppGlobal.self.AttendanceCount];
				yield return new WaitForSeconds(0.3f);
			    isActive = true;
			}
		}
		else
		{
			// Without a reward, the counted days are ticked at once with no sound or effect.
			for (int i = 0; i < AppGlobal.self.AttendanceCount; i++)
				objectCheckList[i].SetActive(true);
		}
		
        this.objectOkButton.SetActive(true);

        // Polls each frame until the state becomes OK, and ClickOKButton and PushBackKey act only
        // during this WAIT state.
        curBtnState = BUTTON_STATE.WAIT;
        while (curBtnState != BUTTON_STATE.OK)
            yield return 0;
        curBtnState = BUTTON_STATE.NONE;

        this.objectOkButton.SetActive(false);
        objectAnimator.SetActive(false);
        // Puts the animator back at x -1000 so the next MoveTo slides it in again.
        objectAnimator.transform.localPosition = new Vector3(-1000, 0f);
        go.SetActive(false);

		int count = objectCheckList.Length;
		for (int i = 0; i < count; i++)
            objectCheckList[i].SetActive(false);
	}

    IEnumerator TaskActiveEffect()
    {
        yield return new WaitForSeconds(0.2f);
        this.objectEffect.SetActive(true);
        yield return new WaitForSeconds(1.6f);
        this.objectEffect.SetActive(false);
    }

    public void ClosePopup()
    {
        curBtnState = BUTTON_STATE.OK;
    }

	public void ClickOKButton()
	{
        if (curBtnState != BUTTON_STATE.WAIT)
            return;

		ChagoMainLogic.self.ClosePopup(POPUP_TYPE.DAILY_ATTENDANCE);
	}
	
	public bool PushBackKey()
	{
		// Returns false before the wait starts, leaving the back key unhandled.
		if(curBtnState != BUTTON_STATE.WAIT)
			return false;
			
		curBtnState = BUTTON_STATE.OK;
		return true;
	}
	
	public int GetPanelDepth() {
        return 	uiPanel.depth;
    }
}
