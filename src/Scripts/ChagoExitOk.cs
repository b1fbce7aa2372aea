/*
 * On click, disables its own button against repeat presses, then quits the application.
 */
using UnityEngine;

public class ChagoExitOk : MonoBehaviour {

    void OnClick()
    {
        this.GetComponent<UIButton>().isEnabled = false;
		Application.Quit();
	}
}
