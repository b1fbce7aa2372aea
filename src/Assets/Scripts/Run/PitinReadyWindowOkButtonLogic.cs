/*
 * Confirms the ready window: it starts the run and then hides the window.
 */
using UnityEngine;

public class PitinReadyWindowOkButtonLogic : MonoBehaviour 
{
	void OnClick()
	{
		// The button disables itself first, so repeated clicks cannot call StartByManual again.
		GetComponent<UIButton>().isEnabled = false;
		RunMainLogic.self.StartByManual();
		transform.parent.gameObject.SetActive(false);
	}
}
