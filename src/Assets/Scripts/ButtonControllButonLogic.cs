/*
 * Option for button control (controllerType 1). Start shows this option's selection marker and
 * label only when the stored type is not 0. A click switches the options UI to button mode, shows
 * the left and right buttons, hides the swipe marker and label, and saves 1 both to PlayerPrefs
 * and to AppGlobal.
 */
using UnityEngine;

public class ButtonControllButonLogic : MonoBehaviour {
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
			objectSelectButton.SetActive(false);
			// The label objects may be left unassigned, so each one is null-checked before use.
			if(objectLabelButton)
				objectLabelButton.SetActive(false);
		}else{
			objectSelectButton.SetActive(true);
			if(objectLabelButton)
				objectLabelButton.SetActive(true);
		}
	}
	
	void OnClick()
	{
		objectSelectButton.SetActive(true);
		if(objectLabelButton)
			objectLabelButton.SetActive(true);
		
		if(objectLButton)
			objectLButton.SetActive(true);
		if(objectRButton)
			objectRButton.SetActive(true);
		
		objectSelectSwipe.SetActive(false);
		if(objectLabelSwipe)
			objectLabelSwipe.SetActive(false);
		
		// Same key that SwipeControllButtonLogic sets to 0, so the last option clicked is the one
		// kept.
		PlayerPrefs.SetInt(LOCAL_DATA_KEY.OPTION_PLAY_CONTROLLER_TYPE.ToString(), 1);
		AppGlobal.self.controllerType = 1;
	}
}
