/*
 * Handles the home button in two modes. In the mandlgo scene before assembly is complete, each
 * click toggles a pause: time scale 0 with the alert window shown, or scale 1 with it hidden.
 * Anywhere else, it resets sound, disables itself and loads the chago scene. The exception is a
 * dalligo run that ended in pit-in while maximum mode has not been played and the car-grade
 * mission is at step 2 or cleared; in that case it opens the maximum mode window instead.
 */
using UnityEngine;

/// <summary>
/// Menu home button logic.
/// </summary>
public class MenuHomeButtonLogic : MonoBehaviour {
    /// <summary>
    /// The alert window.
    /// </summary>
    public GameObject alertWindow;
    public GameObject objectRetry;
    public GameObject objectMaximumModeWindow;

    /// <summary>
    /// Raises the click event.
    /// </summary>
    void OnClick() {
        if( AppGlobal.self.CurScene == SCENE.scene_mandlgo && !Workbench.self.model.completedAssemble ) {
            // Only a time scale of exactly 1 counts as running. Any other scale, including slowed
            // play, takes the resume branch and forces the scale back to 1.
            if( Time.timeScale == 1 ) {
                AppGlobal.self.SetTimeScale( 0f );
                alertWindow.SetActive( true );
            }
            else {
                AppGlobal.self.SetTimeScale( 1f );
                alertWindow.SetActive( false );
            }
            SoundLogic.self.Play( SoundLogic.AUDIOKIND.AUDIOFX, 0 );
        }
        else {
            SoundLogic.self.ResetAll();
            SoundLogic.self.Play( SoundLogic.AUDIOKIND.AUDIOMANDLGO, 8 );
            
            GetComponent<UIButton>().isEnabled = false;

            // To show Maximum Mode OK Button
            if( objectRetry != null && ( AppGlobal.self.CurScene == SCENE.scene_dalligo || AppGlobal.self.CurScene == SCENE.scene_dalligo_maximum ) ) {
                objectRetry.GetComponent<UIButton>().isEnabled = false;

                // The mission is fetched before the mode checks, so GetCurMission runs even when
                // the window is not shown.
                MissionInfo missionInfo = AppGlobal.self.GetCurMission( MISSION_TYPE.UPGRADE_CAR_GRADE );
                if( AppGlobal.self.IsPlayMaximumMode == 0 && RunMainLogic.self.RushMode == RunMainLogic.RUSH_MODE.PITIN ) {
                    if( missionInfo.step >= 2 || AppGlobal.self.IsClearMission( MISSION_TYPE.UPGRADE_CAR_GRADE ) ) {
                        if( objectMaximumModeWindow != null ) {
                            objectMaximumModeWindow.SetActive( true );
                        }
                        // Returning here leaves this button and the retry button disabled and
                        // skips the scene load.
                        return;
                    }
                }
            }

            // Gestures are re-enabled before leaving for the chago scene.
            FingerGestures.Instance.enabled = true;

            TransitionManager.Instance.enableTip = false;
            TransitionManager.Instance.enableLoadingText = true;
            TransitionManager.Instance.FadInTime = 1.5f;
            TransitionManager.Instance.FadOutTime = 1.5f;
            TransitionManager.Instance.LoadScene( SCENE.scene_chago.ToString(), true );
        }
    }
}
