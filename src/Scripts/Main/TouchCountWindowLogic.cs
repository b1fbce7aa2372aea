/*
 * Each ProcessTouch places the counter at a random spot and pops it to double size. It also
 * increments and shows the global touch count and plays a sound. Update eases the scale back to 1
 * and hides the window half a second after the last touch.
 */
using UnityEngine;

public class TouchCountWindowLogic : MonoBehaviour {
    public UILabel labelCount;
    public SoundLogic soundLogic;
    
    private float lastTime;
    
    // Use this for initialization
    void Start() {       
    }
       
    // Update is called once per frame
    void Update() {
        transform.localScale = Vector3.Lerp( transform.localScale, Vector3.one, Time.deltaTime * 10f );
        
        // lastTime is only set by ProcessTouch, so ProcessTouch must be called right after
        // activation or the window hides on the first frame.
        if( Time.time - lastTime > 0.5f )
            gameObject.SetActive( false );
    }
    
    public void ProcessTouch() {
        // Integer Random.Range excludes its maximum, so x falls in -150..149 and y in -100..199.
        int x = Random.Range( -150, 150 );
        int y = Random.Range( -100, 200 );
        
        transform.localPosition = new Vector3( x, y, 0 );
        transform.localScale = new Vector3( 2f, 2f, 1f );
        
        AppGlobal.self.eventTouchCount++;
        labelCount.text = AppGlobal.self.eventTouchCount.ToString();
        
        soundLogic.Play( SoundLogic.AUDIOKIND.AUDIOFX, 0 );
        
        lastTime = Time.time;
    }
}
