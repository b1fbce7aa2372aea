using UnityEngine;

/// <summary>
/// Pauses a run by setting the time scale to 0 and showing the menu window. isChangeTimeScale
/// records whether this class did the zeroing, so resuming restores the old scale only in that case
/// and leaves an already-stopped clock alone. ClickPauseButton only pauses, while TogglePauseButton
/// both pauses and resumes.
/// </summary>
public class PauseButtonLogic : MonoBehaviour {
    public GameObject menuWindow;
    public GameObject objectButton;

    private bool pause;
    private bool isChangeTimeScale;
	
    public void SetActive( bool isActive ) {
	   objectButton.SetActive( isActive );   
    }
    
    public void ClickPauseButton() {
        if( pause )
        	return;
        
        // Pausing is refused in these transitional states, and pause stays false so a later click
        // can try again.
        if( RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.SIGNAL ||
            RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.READY ||
            RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.RESET ||
            RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.PREOVER ||
            RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.OVER ||
            RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.CONTINUE ) {
            return;
        }
        
        pause = true;
        // If time is already stopped, the menu still opens but resuming will not change the scale.
        if( Time.timeScale > 0 ) 
        {
            AppGlobal.self.SetTimeScale( 0 );
            isChangeTimeScale = true;
        }
        else
            isChangeTimeScale = false;
        
        menuWindow.transform.localPosition = Vector3.zero;
        menuWindow.SetActive( true );
    }
    
    public void TogglePauseButton() {
        pause = !pause;
        if( pause )
        {
            if( Time.timeScale > 0 )
            {
                AppGlobal.self.SetTimeScale( 0 );
                isChangeTimeScale = true;
            }
            else
                isChangeTimeScale = false;
            
            menuWindow.transform.localPosition = Vector3.zero;
            menuWindow.SetActive( true );
        }
        else    
        {
            // Uses RestoreToOldTimeScale rather than forcing 1, so a slowed scale that was in
            // effect before the pause comes back.
            if( isChangeTimeScale )
                AppGlobal.self.RestoreToOldTimeScale();
            
            isChangeTimeScale = false;
            menuWindow.SetActive( false );
        }
    }
}
