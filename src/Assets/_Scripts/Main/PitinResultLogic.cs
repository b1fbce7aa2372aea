using UnityEngine;
using System.Collections;

/// <summary>
/// Pitin result logic.
/// </summary>
public class PitinResultLogic : MonoBehaviour {
    /// <summary>
    /// The object sprite array.
    /// </summary>
    public GameObject[] objectSpriteArray;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }
    
    /// <summary>
    /// Sets the decision.
    /// </summary>
    /// <param name="decision">Decision.</param>
    public void SetDecision( int decision ) {
        // decision must be a valid index into objectSpriteArray. Repeating the same decision
        // within 1.5 s lets the earlier coroutine hide the sprite early.
        objectSpriteArray[decision].SetActive( true );
        StartCoroutine( "TaskDecisionEffect", decision );
    }
    
    /// <summary>
    /// Tasks the decision effect.
    /// </summary>
    /// <returns>The decision effect.</returns>
    /// <param name="decision">Decision.</param>
    private IEnumerator TaskDecisionEffect( int decision ) {
        // This uses scaled time, so at time scale 0 the sprite stays visible.
        yield return new WaitForSeconds( 1.5f );
        objectSpriteArray[decision].SetActive( false );
    }
}
