using UnityEngine;
using System.Collections;

/// <summary>
/// Warnning edge logic.
/// </summary>
public class WarnningEdgeLogic : MonoBehaviour {
    /// <summary>
    /// The self.
    /// </summary>
    public static WarnningEdgeLogic self;
    public UISprite spriteT;
    public UISprite spriteB;
    public UISprite spriteL;
    public UISprite spriteR;

    //-------------------------------------------
    /// <summary>
    /// active Time
    /// </summary>
    private float activeTime;
    private bool enable;
    private float elapsedTime = 2f;

    private float alpha = 1f;
    private bool showUP = true;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake() {
        self = this;
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Actives the warnning.
    /// </summary>
    public void ActiveWarnning() {
        // Repeat calls are ignored while enable is set. Only DisableWarnning clears it; the
        // coroutine finishing on its own does not.
        if( enable )
            return;
        
        // This writes through the static instance, not necessarily this one.
        self.activeTime = Time.time;
        alpha = 1f;
        enable = true;
        showUP = true;
        
        // Starting by name lets DisableWarnning stop the coroutine by the same string.
        StartCoroutine( "TaskWarnning" ); 
    }

    /// <summary>
    /// Disables the warnning.
    /// </summary>
    public void DisableWarnning() {
        enable = false;
        StopCoroutine( "TaskWarnning" );
        spriteT.alpha = spriteB.alpha = spriteL.alpha = spriteR.alpha = 0f;
    }

    /// <summary>
    /// Tasks the warnning.
    /// </summary>
    /// <returns>The warnning.</returns>
    private IEnumerator TaskWarnning() {
        // The pulse runs for elapsedTime (2 s) after activation, swinging alpha between roughly 0
        // and 1 with frame-rate-dependent easing.
        while( Time.time - self.activeTime < self.elapsedTime ) {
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
            
            spriteT.alpha = spriteB.alpha = spriteL.alpha = spriteR.alpha = alpha;
            
            // A 0.01 s wait resumes at most once per frame, so in practice the pulse updates every
            // frame.
            yield return new WaitForSeconds( 0.01f );
        }
        
        // Every finished pulse leaves the edges fully transparent.
        spriteT.alpha = spriteB.alpha = spriteL.alpha = spriteR.alpha = 0f;
    }
}
