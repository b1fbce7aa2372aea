/*
 * Switches the garage main screen among four windows, each paired with a tab button, so that one
 * window and its button are on at a time. Start turns the CHAGO window and title button on, turns
 * the rest off and records CHAGO in curWindowType. SetMainWindow turns off whatever curWindowType
 * names, turns on the requested pair, then records it. Because only the recorded pair is switched
 * off, curWindowType must always match what is on screen. SetActiveButtonDeco toggles a decoration
 * on one tab button without changing which window is selected.
 */
using UnityEngine;

public class ChagoMainWindowLogic : MonoBehaviour 
{
    /// <summary>
    /// Each value selects one window object and its button in SetMainWindow and
    /// SetActiveButtonDeco.
    /// </summary>
    public enum MAIN_WINDOW_TYPE
    {
        CHAGO,      // 차고
        SKILL,      // 부스터
        MISSION,    // 미션
        OPTION,     // 옵션
    }

    public GameObject objectTitleWindow;
    public GameObject objectSkillWindow;
    public GameObject objectMissionWindow;
    public GameObject objectOptionWindow;

    public ChagoMainButtonLogic titleBtnLogic;
    public ChagoMainButtonLogic skillBtnLogic;
    public ChagoMainButtonLogic missionBtnLogic;
    public ChagoMainButtonLogic optionBtnLogic;

    // 로직 관련
    private MAIN_WINDOW_TYPE curWindowType;



	// Use this for initialization
	void Start () 
    {
        // 초기화
        curWindowType = MAIN_WINDOW_TYPE.CHAGO;
        // These states must agree with curWindowType = CHAGO, because the first SetMainWindow call
        // switches off only the CHAGO pair.
        objectTitleWindow.SetActive(true);
        objectSkillWindow.SetActive(false);
        objectMissionWindow.SetActive(false);
        objectOptionWindow.SetActive(false);

        // The buttons follow the same pattern so the highlighted tab matches the open window.
        titleBtnLogic.ActiveButton(true);
        skillBtnLogic.ActiveButton(false);
        missionBtnLogic.ActiveButton(false);
        optionBtnLogic.ActiveButton(false);
	}

    /// <summary>
    /// Works in two switches, first off and then on, so the old window is gone before the new one
    /// appears.
    /// </summary>
    public void SetMainWindow(MAIN_WINDOW_TYPE windowType)
    {
        // Choosing the window already open returns early, so repeated clicks don't toggle
        // anything.
        if (curWindowType == windowType)
        {
            return;
        }

        // 현재 윈도우 끄고.
        switch (curWindowType)
        {
            // The case is picked by curWindowType, the window currently shown, not by the
            // argument.
            case MAIN_WINDOW_TYPE.CHAGO:
            {
                titleBtnLogic.ActiveButton(false);
                objectTitleWindow.SetActive(false);
            } break;
            
            case MAIN_WINDOW_TYPE.SKILL:
            {
                skillBtnLogic.ActiveButton(false);
                objectSkillWindow.SetActive(false);
            } break;
            
            case MAIN_WINDOW_TYPE.MISSION:
            {
                missionBtnLogic.ActiveButton(false);
                objectMissionWindow.SetActive(false);
            } break;

            case MAIN_WINDOW_TYPE.OPTION:
            {
                optionBtnLogic.ActiveButton(false);
                objectOptionWindow.SetActive(false);
            } break;
        }

        // 입력 받은 윈도우를 켜주자.
        switch (windowType)
        {
            // For example, going from CHAGO to MISSION turns the title pair off above and the
            // mission pair on here.
            case MAIN_WINDOW_TYPE.CHAGO:
            {
                titleBtnLogic.ActiveButton(true);
                objectTitleWindow.SetActive(true);
            } break;
            
            case MAIN_WINDOW_TYPE.SKILL:
            {
                skillBtnLogic.ActiveButton(true);
                objectSkillWindow.SetActive(true);
            } break;
            
            case MAIN_WINDOW_TYPE.MISSION:
            {
                missionBtnLogic.ActiveButton(true);
                objectMissionWindow.SetActive(true);
            } break;

            case MAIN_WINDOW_TYPE.OPTION:
            {
                optionBtnLogic.ActiveButton(true);
                objectOptionWindow.SetActive(true);
            } break;
        }

        // Recorded last so that the next call knows which pair to switch off.
        curWindowType = windowType;
    }

    /// <summary>
    /// Only calls ActiveDeco on the matching button; curWindowType and window visibility stay as
    /// they are.
    /// </summary>
    public void SetActiveButtonDeco(MAIN_WINDOW_TYPE windowType, bool isActive)
    {
        switch (windowType)
        {
            case MAIN_WINDOW_TYPE.CHAGO:
            {
                titleBtnLogic.ActiveDeco(isActive);
            } break;
            
            case MAIN_WINDOW_TYPE.SKILL:
            {
                skillBtnLogic.ActiveDeco(isActive);
            } break;
            
            case MAIN_WINDOW_TYPE.MISSION:
            {
                missionBtnLogic.ActiveDeco(isActive);
            } break;

            case MAIN_WINDOW_TYPE.OPTION:
            {
                optionBtnLogic.ActiveDeco(isActive);
            } break;
        }
    }
}
