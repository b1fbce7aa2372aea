/*
 * Clicking resumes play by toggling the in-game pause button.
 */
using UnityEngine;

public class DalligoResumeButtonLogic : MonoBehaviour
{
	void OnClick( )
	{
		RunMainLogic.self.objectPauseBtn.TogglePauseButton();
	}
}
