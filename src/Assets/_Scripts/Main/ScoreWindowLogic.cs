using UnityEngine;
using System.Collections;

/// <summary>
/// Score window logic.
/// </summary>
public class ScoreWindowLogic : MonoBehaviour {
    /// <summary>
    /// The object multiply.
    /// </summary>
    public GameObject objectMultiply;
    /// <summary>
    /// The object multiply value.
    /// </summary>
    public GameObject objectMultipleValue;
    /// <summary>
    /// The score label.
    /// </summary>
    public UILabel scoreLabel;
    /// <summary>
    /// The sprite score base.
    /// </summary>
    public UISprite spriteScoreBase;
    
    /// <summary>
    /// The update time.
    /// </summary>
    private float updateTime;
    /// <summary>
    /// The multiple value.
    /// </summary>
    private int multipleValue = 1;

    /// <summary>
    /// Updates the score.
    /// </summary>
    /// <param name="scoreDistance">Score distance.</param>
    /// <param name="scoreBolt">Score bolt.</param>
    /// <param name="scoreEvent">Score event.</param>
    /// <param name="scoreBreak">Score break.</param>
    public void UpdateScore( int scoreDistance, int scoreBolt, int scoreEvent, int scoreBreak ) {
        
        // Redraws are throttled to at most one per 0.1 s. Calls inside that window are dropped
        // entirely, including the multiplier check.
        if( Time.time - updateTime < 0.1f )
            return;
        
        updateTime = Time.time;
        // This is an unchecked int sum.
        int score = scoreDistance + scoreBolt + scoreEvent + scoreBreak;
        
        scoreLabel.text = string.Format( "{0:#,##0}", score );
        // The backing width grows by 25 per extra digit: 9,999 gives 175, 10,000 gives 200, and
        // 10,000,000 and above give 275.
        if( score < 10000 ) spriteScoreBase.width = 175;
        else if( score < 100000 ) spriteScoreBase.width = 200;
        else if( score < 1000000 ) spriteScoreBase.width = 225;
        else if( score < 10000000 ) spriteScoreBase.width = 250;
        else spriteScoreBase.width = 275;
        
        // multipleValue only catches up 0.1 s into the effect, so an update landing before then
        // starts a second effect.
        if( multipleValue != RunMainLogic.self.scoreMultiple )
            StartCoroutine( "TaskScoreMultipleEffect" );
    }
    
    /// <summary>
    /// Tasks the score multiple effect.
    /// </summary>
    /// <returns>The score multiple effect.</returns>
    private IEnumerator TaskScoreMultipleEffect() {
        // The label grows to 3x over 0.3 s. The text swaps 0.1 s into the growth, and the shrink
        // back to 1x starts at 0.3 s.
        iTween.ScaleTo( objectMultipleValue, new Vector3( 3f, 3f, 3f ), 0.3f );
        yield return new WaitForSeconds( 0.1f );
        multipleValue = RunMainLogic.self.scoreMultiple;
        objectMultipleValue.GetComponent<UILabel>().text = multipleValue.ToString();
        // Two-digit values sit 12 units left of the single-digit position.
        if( multipleValue >= 10 ) objectMultipleValue.transform.localPosition = new Vector3( -8f, -3f, 0f );
        else                      objectMultipleValue.transform.localPosition = new Vector3( 4f, -3f, 0f );
        yield return new WaitForSeconds( 0.2f );
        iTween.ScaleTo( objectMultipleValue, Vector3.one, 0.3f );
    }
}
