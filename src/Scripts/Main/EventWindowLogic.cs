using UnityEngine;

/// <summary>
/// Shows and hides an event popup with paired position, scale and alpha tweens. isMoving blocks a
/// new transition while one is running. isShow records the direction, so OnFinished knows whether
/// to reveal the buttons or tear the popup down.
/// </summary>
public class EventWindowLogic : MonoBehaviour {
    public GameObject objectPopup;
    public GameObject objectOffScreen;
    
    public GameObject[] objectButtons;
    
    private bool isMoving;
    private bool isShow;
    
    // Use this for initialization
    void Start() {
        // Calling this from Start means activating the window plays the intro at once.
        EnablePopup();
    }

    /// <summary>
    /// Returns false without doing anything while a transition runs; EventButtonLogic relies on
    /// this result.
    /// </summary>
    public bool EnablePopup() {
        if( isMoving )
            return false;
            
        isMoving = true;
        isShow = true;
        objectPopup.SetActive( true );
        objectPopup.GetComponent<TweenPosition>().PlayForward();
        objectPopup.GetComponent<TweenScale>().PlayForward();
        objectPopup.GetComponent<TweenAlpha>().PlayForward();
        
        return true;
    }
    
    /// <summary>
    /// When hiding, it re-enables the object named EventButton if found and deactivates the popup.
    /// When showing, it pops in each non-null button.
    /// </summary>
    public void OnFinished() {    
        isMoving = false;
        objectOffScreen.SetActive( isShow );
        if( !isShow ) {
            GameObject go = GameObject.Find( "EventButton" );
            if( go ) {
                go.GetComponent<UIButton>().isEnabled = true;
            }
            objectPopup.SetActive( false );
        }
        else {
            for( int i=0; i<objectButtons.Length; i++ ) {
                if( objectButtons[i] ) {
                    objectButtons[i].GetComponent<TweenScale>().PlayForward();
                }
            }
        }
    }
    
    public void OnClick() {  
        if( isMoving )
            return;
            
        // This loop has no null check, so every entry in objectButtons must be assigned.
        for( int i=0; i<objectButtons.Length; i++ ) {
            objectButtons[i].GetComponent<TweenScale>().PlayReverse();
        }
        
        isMoving = true;
        isShow = false;
        objectPopup.GetComponent<TweenPosition>().PlayReverse();
        objectPopup.GetComponent<TweenScale>().PlayReverse();
        objectPopup.GetComponent<TweenAlpha>().PlayReverse();        
    }
}
