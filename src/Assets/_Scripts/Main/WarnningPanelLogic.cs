using UnityEngine;
using System.Collections;

/// <summary>
/// Warnning panel logic.
/// </summary>
public class WarnningPanelLogic : MonoBehaviour {
    /// <summary>
    /// The hud warnning logic.
    /// </summary>
    public HudBTMLogic4 hudWarnningLogic;
    /// <summary>
    /// The index.
    /// </summary>
    public int index;
    
    /// <summary>
    /// The show up.
    /// </summary>
    private bool showUP;
    /// <summary>
    /// The alpha animation.
    /// </summary>
    private bool alphaAnimation;
    /// <summary>
    /// The alpha.
    /// </summary>
    private float alpha = 1f;
    
    // Use this for initialization
    void Start() {
    }
    
    // Update is called once per frame
    void Update() {
        // The pulse eases at 10 * deltaTime, flipping direction at 0.99 and 0.01.
        if(alphaAnimation) {
            if( showUP ) {
                alpha = Mathf.Lerp( alpha, 1f, Time.deltaTime * 10f );
                if( alpha > 0.99f )
                    showUP = false;
            }
            else {
                alpha = Mathf.Lerp( alpha, 0f, Time.deltaTime * 10f );
                if( alpha < 0.01f )
                    showUP = true;
            }   
            
            GetComponent<UIPanel>().alpha = alpha;
        }
    }
    
    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable() {
        // Every activation restarts the animation and registers index with hudWarnningLogic again.
        StartCoroutine( "TaskWanningPanelAnimation" );
    }
    
    /// <summary>
    /// Tasks the wanning panel animation.
    /// </summary>
    /// <returns>The wanning panel animation.</returns>
    private IEnumerator TaskWanningPanelAnimation() {
        // Starting with showUP false makes the pulse fade down from the current alpha first.
        showUP = false;
        alphaAnimation = true;
        hudWarnningLogic.Add( index );
        yield return new WaitForSeconds( 2.0f );
        // After 2 s the pulse stops and the panel is left fully opaque.
        GetComponent<UIPanel>().alpha = 1f;
        alphaAnimation = false;
    }
}
