/*
 * On click, resets audio and plays one cue, then disables the button so further clicks are
 * ignored. It sets the maximum-mode and game-mode flags on the global state and logs the event.
 * Last, it loads the maximum-mode scene through a 1.5 second fade.
 */
using UnityEngine;

/// <summary>
/// Maximum mode OK button logic.
/// </summary>
public class MaximumModeOKButtonLogic : MonoBehaviour {
    /// <summary>
    /// Raises the click event.
    /// </summary>
    void OnClick() {
        SoundLogic.self.ResetAll();
        SoundLogic.self.Play( SoundLogic.AUDIOKIND.AUDIOMANDLGO, 8 );

        GetComponent<UIButton>().isEnabled = false;

        // Both flags are set before LoadScene is called.
        AppGlobal.self.IsPlayMaximumMode = 1;
        AppGlobal.self.gameMode = 1;

        // Analytics
        LogManager.self.LogEventByPlayMaximumMode();

        TransitionManager.Instance.enableTip = false;
        TransitionManager.Instance.enableLoadingText = true;
        TransitionManager.Instance.FadInTime = 1.5f;
        TransitionManager.Instance.FadOutTime = 1.5f;
        TransitionManager.Instance.LoadScene( SCENE.scene_dalligo_maximum.ToString(), true );
    }
}
