/*
 * Option for swipe control (controllerType 0). Start shows this option's selection marker and
 * label only when the stored type is 0. A click switches the options UI to swipe mode, hides the
 * button-mode marker, its label and the left and right buttons, and saves 0 both to PlayerPrefs
 * and to AppGlobal.
 */
using UnityEngine;

public class SwipeControllButtonLogic : MonoBehaviour {
	public GameObject objectSelectButton;
	public GameObject objectSelectSwipe;
	public GameObject objectLabelButton;
	public GameObject objectLabelSwipe;
	public GameObject objectLButton;
	public GameObject objectRButton;

	// Use this for initialization
	void Start () {
		int type = AppGlobal.self.controllerType;
		if(type == 0)
		{
			objectSelectSwipe.SetActive(true);
			// The label and side-button objects may be left unassigned, so each one is
			// null-checked.
			if(objectLabelSwipe)
				objectLabelSwipe.SetActive(true);
		}else{
			objectSelectSwipe.SetActive(false);
			if(objectLabelSwipe)
				objectLabelSwipe.SetActive(false);
		}
	}
	
	void OnClick()
	{
		objectSelectSwipe.SetActive(true);
		if(objectLabelSwipe)
			objectLabelSwipe.SetActive(true);
		
		objectSelectButton.SetActive(false);
		if(objectLabelButton)
			objectLabelButton.SetActive(false);

		if(objectLButton)
			objectLButton.SetActive(false);
		if(objectRButton)
			objectRButton.SetActive(false);
		
		// Same key that ButtonControllButonLogic sets to 1, so the last option clicked is the one
		// kept.
		PlayerPrefs.SetInt(LOCAL_DATA_KEY.OPTION_PLAY_CONTROLLER_TYPE.ToString(), 0);
		AppGlobal.self.controllerType = 0;
	}
}
