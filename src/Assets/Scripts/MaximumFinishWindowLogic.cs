/*
 * Finish popup that pauses time while it is open. Touching it closes the popup, restores the old
 * time scale and ends the run as a give-up.
 */
using UnityEngine;

public class MaximumFinishWindowLogic : MonoBehaviour {

	public GameObject go;
	
	public void OpenPopup() {

		AppGlobal.self.SetTimeScale(0.0f);
		go.SetActive(true);
	}

	public void ClickTouchButton() {
		go.SetActive(false);
		AppGlobal.self.RestoreToOldTimeScale();
		RunMainLogic.self.GameOverByGiveup();
	}
}
