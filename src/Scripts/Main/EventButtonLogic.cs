using UnityEngine;

/// <summary>
/// The first click activates the event window. Later clicks ask it to replay its popup, and this
/// button is disabled only if that request was accepted.
/// </summary>
public class EventButtonLogic : MonoBehaviour {
    public GameObject objectEventWindow;
    
    void OnClick() {
        if( !objectEventWindow.activeSelf ) {
            objectEventWindow.SetActive( true );
        }
        else {
            if( objectEventWindow.GetComponent<EventWindowLogic>().EnablePopup() ) {
                GetComponent<UIButton>().isEnabled = false;
            }
        }
    }
}
