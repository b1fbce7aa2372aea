/*
 * Shows or hides the tutorial popup and its arrow together, and reports the popup panel's depth so
 * it can be layered against other popups.
 */
using UnityEngine;

public class ChagoTutorialPlayWindowLogic : MonoBehaviour 
{
    public GameObject popup;            // 튜토리얼 윈도우
    public UIPanel uiPanel;
    public GameObject tutorialArrow;    // 화살 모션 
    public ChagoPlayButtonLogic tutorialPlayBtn;


    public void ActiveWindow(bool active)
    {
        popup.SetActive(active);
        tutorialArrow.SetActive(active);
    }

    public int GetPanelDepth()
    {
        return uiPanel.depth;
    }

}
