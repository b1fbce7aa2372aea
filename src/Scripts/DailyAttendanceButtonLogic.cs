/*
 * On click, starts ChagoMainLogic's daily attendance popup coroutine with false passed in.
 */
using UnityEngine;

public class DailyAttendanceButtonLogic : MonoBehaviour {
	
	void OnClick()
	{
		StartCoroutine(ChagoMainLogic.self.OpenPopupDailyAttendance(false));
	}
}
