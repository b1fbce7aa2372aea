/*
 * A difficulty button whose level is set by its difficult value, linked to the other difficulty
 * buttons through the objectOthers arrays. On Start, only the button matching the difficulty saved
 * in PlayerPrefs (0 if none is saved) marks itself selected and pushes run and track settings into
 * RunMainLogic and RunTrackLogic. OnClick either shows this difficulty's alert, when no purchased
 * car grade reaches 2 × difficult, or saves the choice, deselects the others and applies the same
 * settings.
 */
using UnityEngine;

public class PitinReadyWindowDifficultLogic : MonoBehaviour 
{
	public int      difficult;
	public GameObject objectDesc;
	public GameObject objectSelect;
	public GameObject[] objectOthersButton;
	public GameObject[] objectOthersDesc;
	public GameObject[] objectOthersSelect;
	public GameObject[] objectAlerts;

	void Start () 
	{
		int initDifficult = PlayerPrefs.GetInt(LOCAL_DATA_KEY.PITIN_DIFFICULT.ToString(), 0);

		if( initDifficult == difficult )
		{
			objectDesc.GetComponent<UILabel>().alpha = 1.0f;
			objectSelect.SetActive(true);
			// runLevel is 1 + 2 × difficult, and the multiplier is 2^(runLevel − 1) with runLevel
			// capped at 6. For example, difficult 1 gives runLevel 3 and ×4; difficult 3 gives
			// runLevel 7, capped to 6, so ×32.
			RunMainLogic.self.runLevel = 1 + (difficult * 2);
            int _level  = RunMainLogic.self.runLevel > 6 ? 6 : RunMainLogic.self.runLevel;
            RunMainLogic.self.scoreMultiple = (int)(Mathf.Pow(2, _level - 1));
			RunTrackLogic.self.trackLevel = difficult * 3;
			RunTrackLogic.self.trackType = difficult;
		}
		else
		{
			objectDesc.GetComponent<UILabel>().alpha = 0.0f;
			// Buttons that are not selected at start are enabled so they can be clicked.
			GetComponent<UIButton>().isEnabled = true;
			objectSelect.SetActive(false);
		}
	}

	void OnClick() 
	{
		// 모든 난이도 설명 off
		for( int i=0; i<objectOthersDesc.Length; i++ )
		{
			objectOthersDesc[i].GetComponent<UILabel>().alpha = 0.0f;
		}

		bool flag = true;
		// A difficulty is allowed once any car among AppGlobal.MAX_CAR has a purchased grade of at
		// least 2 × difficult. The loop stops at the first such car, leaving flag true only if
		// none qualifies.
		int gradeCheck = difficult * 2;
		for( int i=0; i<AppGlobal.MAX_CAR; i++ )
		{
			int grade = AppGlobal.self.GetCarPurchasedGrade( i );
			if( grade >= gradeCheck )
			{
				flag = false;
				break;
			}
		}

		if( flag )
		{
			// 알럿 표시
			for( int i=0; i<objectAlerts.Length; i++ )
			{
				objectAlerts[i].GetComponent<UILabel>().alpha = 0.0f;				
			}
			// Alerts are indexed by difficult, so objectAlerts must have an entry for every
			// difficulty value in use.
			objectAlerts[difficult].GetComponent<UILabel>().alpha = 1.0f;
		}
		else
		{
			for( int i=0; i<objectAlerts.Length; i++ )
			{
				objectAlerts[i].GetComponent<UILabel>().alpha = 0.0f;				
			}

			// 로컬키 저장
			PlayerPrefs.SetInt( LOCAL_DATA_KEY.PITIN_DIFFICULT.ToString(), difficult );

			// 난이도 UI 설정
			for( int i=0; i<objectOthersButton.Length; i++ )
			{
				objectOthersButton[i].GetComponent<UIButton>().isEnabled = true;
			}

			// 난이도 설명 UI 설정
			for( int i=0; i<objectOthersSelect.Length; i++ )
			{
				objectOthersSelect[i].SetActive(false);
			}

			// Run level, mutiple, Tracklevel, Tracktype 설정
			RunMainLogic.self.runLevel = 1 + (difficult * 2);
            int _level  = RunMainLogic.self.runLevel > 6 ? 6 : RunMainLogic.self.runLevel;
            RunMainLogic.self.scoreMultiple = (int)(Mathf.Pow(2, _level - 1));
			RunTrackLogic.self.trackLevel = difficult * 3;
			RunTrackLogic.self.trackType = difficult;

			// 현재 Pitin 상황에 대한 설명 UI 표시
			objectDesc.GetComponent<UILabel>().alpha = 1.0f;
			objectSelect.SetActive(true);
		}
	}
}
