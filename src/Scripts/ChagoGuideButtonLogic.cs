/*
 * Hides the guide through ChagoGuideLogic.self when this object is clicked.
 */
using UnityEngine;

public class ChagoGuideButtonLogic : MonoBehaviour {

    void OnClick()
    {
		ChagoGuideLogic.self.HideGuide();
    }
}
