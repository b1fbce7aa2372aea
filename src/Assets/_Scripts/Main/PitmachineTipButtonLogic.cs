using UnityEngine;

/// <summary>
/// Pitmachine tip button logic.
/// </summary>
public class PitmachineTipButtonLogic : MonoBehaviour {
    /// <summary>
    /// The object pitmachine tip window.
    /// </summary>
    public PitmachineTipWindowLogic objectPitmachineTipWindow;

    /// <summary>
    /// Raises the click event.
    /// </summary>
    void OnClick() {
        // The window is activated first, because its tweens do not run while the object is
        // inactive.
        objectPitmachineTipWindow.gameObject.SetActive( true );
        objectPitmachineTipWindow.SetShow();
    }
}
