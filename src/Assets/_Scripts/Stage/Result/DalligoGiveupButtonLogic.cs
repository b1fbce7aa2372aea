/*
 * Give-up button handler. It toggles the pause button, ends the run as a give-up, and moves the
 * window up off-screen. A coroutine then deactivates the window and puts it back at the origin.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 포기 버튼
/// </summary>
public class DalligoGiveupButtonLogic : MonoBehaviour
{
	public GameObject parentWindow;
	private void OnClick() {
		RunMainLogic.self.objectPauseBtn.TogglePauseButton();

		RunMainLogic.self.GameOverByGiveup();
		parentWindow.transform.localPosition = new Vector3(0f, 1000f, 0f);
		StartCoroutine("TaskResultCall");
	}

	IEnumerator TaskResultCall() {
		yield return new WaitForSeconds(0f);
		
		parentWindow.SetActive(false);
		parentWindow.transform.localPosition = Vector3.zero;
	}
}
