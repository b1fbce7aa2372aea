/*
 * Level-up popup: TaskOpenPopup fills the level, shadow and reward labels, plays the level-up
 * sound after 2.8 seconds, and asks ChagoMainLogic to close CAR_LEVEL_UP 0.2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class ChagoLevelUpLogic : MonoBehaviour {
		
    public GameObject 	go;
	public UIPanel		uiPanel;
	public UILabel		labelLv;
	public UILabel		labelLvShadow;
	public UILabel		labelRewardCnt;
	
    /// <summary>
    /// Must be run as a coroutine, and it keeps the popup up for 3 seconds in all before the close
    /// request.
    /// </summary>
    public IEnumerator TaskOpenPopup( int curLevel, int rewardCnt )
	{
		labelLv.text = curLevel.ToString();
		labelLvShadow.text = curLevel.ToString();
		labelRewardCnt.text = rewardCnt.ToString();
		yield return new WaitForSeconds(2.8f);
		SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, SoundLogic.SOUND_FX_NAME.SND_FX_LEVEL_UP);

		yield return new WaitForSeconds(0.2f);

		ChagoMainLogic.self.ClosePopup( POPUP_TYPE.CAR_LEVEL_UP );
	}

    public void ClosePopup()
    {
       	go.SetActive( false );
    }
	
	public int GetPanelDepth() {
        return 	uiPanel.depth;
    }
}
