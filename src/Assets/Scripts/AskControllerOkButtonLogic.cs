/*
 * On click, disables this button, hides the tutorial tooltip, resets the klaxon window, starts the
 * run manually and closes the parent window.
 */
using UnityEngine;

public class AskControllerOkButtonLogic : MonoBehaviour {
	public GameObject parentWindow;
	public GameObject objectPintinReadyWindow;

	void OnClick()
	{
		gameObject.GetComponent<UIButton>().isEnabled = false;
		
		DalligoTooltipWindowLogic.self.HideTutorial();
		
		RunMainLogic.self.klaxonBtnWindow.InitWindow();	
		RunMainLogic.self.StartByManual();		

		parentWindow.SetActive(false);
	}
}
