using UnityEngine;
using System.Collections;

/// <summary>
/// Steering window logic.
/// </summary>
public class SteeringWindowLogic : MonoBehaviour {
    /// <summary>
    /// The self.
    /// </summary>
    public static SteeringWindowLogic self;
    /// <summary>
    /// The is event.
    /// </summary>
    private bool isEvent;
    /// <summary>
    /// To rotation z.
    /// </summary>
    private float toRotationZ;
    /// <summary>
    /// The spin max.
    /// </summary>
    private bool spinMax;

    /// <summary>
    /// Sets the ToRotationZ.
    /// </summary>
    /// <value>To rotation z.</value>
    public float ToRotationZ {
        // Setting a target re-arms the swing. The wheel eases toward the target, then springs back
        // toward zero.
        set {
            spinMax = false;
            toRotationZ = value;
        }
    }
    
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake() {
        self = this;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() {
        isEvent = false;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update() {
        // During an event, the rotation is left untouched until EventOut's delay clears isEvent.
        if (isEvent)
            return;
        
        Quaternion qEvent = transform.localRotation;
        if( spinMax ) {
            // Only the raw quaternion z component is eased, so toRotationZ is in quaternion units,
            // not degrees. The easing factor is frame-rate dependent: 15 * deltaTime is about 0.25
            // per frame at 60 fps.
            qEvent.z = Mathf.Lerp( qEvent.z, 0f, Time.deltaTime * 15f );
        }
        else  {
            qEvent.z = Mathf.Lerp( qEvent.z, toRotationZ, Time.deltaTime * 15f );        
            // Within 0.01 of the target counts as reached, and the wheel switches to returning
            // toward zero.
            if( Mathf.Abs( qEvent.z - toRotationZ ) < 0.01f )
                spinMax = true;
        }
        transform.localRotation = qEvent;
    }
    
    /// <summary>
    /// Pitins this instance.
    /// </summary>
    public void Pitin() {
        // Hiding and showing use the parent's UIPanel alpha, so the parent must carry a UIPanel.
        transform.parent.GetComponent<UIPanel>().alpha = 0f;
    }

    /// <summary>
    /// Pitouts this instance.
    /// </summary>
    public void Pitout() {
        transform.parent.GetComponent<UIPanel>().alpha = 1f;
    }

    /// <summary>
    /// Events the in.
    /// </summary>
    public void EventIn() {
        // isEvent is set at once, while EventOut clears it only after its 0.3 s delay, together
        // with the reverse tween.
        isEvent = true;
        GetComponent<TweenPosition>().PlayForward();
    }
    
    /// <summary>
    /// Tasks the event out delay.
    /// </summary>
    /// <returns>The event out delay.</returns>
    /// <param name="delay">Delay.</param>
    private IEnumerator TaskEventOutDelay( float delay ) {
        yield return new WaitForSeconds( delay );
        isEvent = false;
        GetComponent<TweenPosition>().PlayReverse();
    }
    
    /// <summary>
    /// Events the out.
    /// </summary>
    public void EventOut() {
        // The coroutine is started by name, so StopCoroutine("TaskEventOutDelay") can cancel it.
        StartCoroutine( "TaskEventOutDelay", 0.3f );
    }
}
