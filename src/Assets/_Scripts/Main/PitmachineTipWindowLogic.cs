using UnityEngine;

/// <summary>
/// Pitmachine tip window logic.
/// </summary>
public class PitmachineTipWindowLogic : MonoBehaviour {
    private bool IsClick;
    public TweenPosition tweenPosPopup;
    public TweenScale tweenScalePopup;

    /// <summary>
    /// Sets the show.
    /// </summary>
    public void SetShow() {
        // The shown state is the reverse end of both tweens; playing forward closes the popup.
        tweenPosPopup.PlayReverse();    
        tweenScalePopup.PlayReverse();
    }

    void OnClick() {
        tweenPosPopup.PlayForward();    
        tweenScalePopup.PlayForward();
        IsClick = true;
    }
    
    /// <summary>
    /// Raises the finished event.
    /// </summary>
    public void OnFinished() {
        // OnFinished fires after both opening and closing. IsClick ensures that only a finished
        // close deactivates the window. It is reset on the first call, so a second tween's
        // callback does nothing.
        if (IsClick)
        {
            IsClick = false;
            gameObject.SetActive(false);
        }
    }
}
