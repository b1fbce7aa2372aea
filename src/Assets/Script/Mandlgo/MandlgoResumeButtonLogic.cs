/*
 * On click, restores the earlier time scale through AppGlobal and hides the alert window.
 */
using UnityEngine;

public class MandlgoResumeButtonLogic : MonoBehaviour {

	public GameObject alertWindow;

	void OnClick()
	{
		AppGlobal.self.RestoreToOldTimeScale();
		alertWindow.SetActive(false);
	}
}
