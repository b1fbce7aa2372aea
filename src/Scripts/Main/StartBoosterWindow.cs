/*
 * Waits frame by frame until the game state becomes START, then after six more seconds slides the
 * window left toward x = -1000 and deactivates it.
 */
using UnityEngine;
using System.Collections;

public class StartBoosterWindow : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine( "TaskWindwoMove" );
	}
    
    private IEnumerator TaskWindwoMove() {
        while( true ) {
            if( RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.START ) {
                break;
            }
            yield return 0;
        }
            
        yield return new WaitForSeconds( 6f );
        
        Vector3 pos = transform.localPosition;
        // Lerp only approaches -1000, so the loop ends once x passes -999.99 instead of waiting to
        // reach it exactly.
        while( pos.x > -999.99f ) {
            pos.x = Mathf.Lerp( pos.x, -1000f, Time.deltaTime * 3f );
            transform.localPosition = pos;
            yield return 0;
        }
    
        gameObject.SetActive( false );
    }
}
