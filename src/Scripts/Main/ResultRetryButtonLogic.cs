/*
 * On the result screen, this retry button opens the maximum mode window under the same pit-in and
 * mission conditions as the home button. Otherwise it disables both result buttons and reloads the
 * current scene after a 0.7 second delay.
 */
using UnityEngine;
using System.Collections;

public class ResultRetryButtonLogic : MonoBehaviour {
    public GameObject objectExit;
    public GameObject objectMaximumModeWindow;

	void OnClick() {
        MissionInfo missionInfo = AppGlobal.self.GetCurMission( MISSION_TYPE.UPGRADE_CAR_GRADE );
        if( AppGlobal.self.IsPlayMaximumMode == 0 && RunMainLogic.self.RushMode == RunMainLogic.RUSH_MODE.PITIN ) {
            if( missionInfo.step >= 2 || AppGlobal.self.IsClearMission( MISSION_TYPE.UPGRADE_CAR_GRADE ) ) {
                if( objectMaximumModeWindow != null ) {
                    objectMaximumModeWindow.SetActive( true );
                }
                return;
            }
        }

        objectExit.GetComponent<UIButton>().isEnabled = false;
        GetComponent<UIButton>().isEnabled = false;

        // The coroutine is started by name, so it can be stopped by that same string.
        StartCoroutine( "TaskTransitionDelay" );
	}

    private IEnumerator TaskTransitionDelay() {
        yield return new WaitForSeconds( 0.7f );
        
        TransitionManager.Instance.enableTip = false;
        TransitionManager.Instance.enableLoadingText = false;
        TransitionManager.Instance.FadInTime = 1.5f;
        TransitionManager.Instance.FadOutTime = 1.5f;
        // Unlike the home-button transition, this one has no splash wait and no loading text.
        TransitionManager.Instance.SplashScreenWaitingTime = 0f;
        // Reloads the scene that is currently loaded, so retry replays the same mode.
        TransitionManager.Instance.LoadScene( Application.loadedLevelName, false );
    }
}
