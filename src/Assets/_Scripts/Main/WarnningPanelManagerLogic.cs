using UnityEngine;
using System.Collections;

/// <summary>
/// Warnning panel manager logic.
/// </summary>
public class WarnningPanelManagerLogic : MonoBehaviour {
    /// <summary>
    /// The self.
    /// </summary>
    public static WarnningPanelManagerLogic self;
    /// <summary>
    /// The object list.
    /// </summary>
    public GameObject[] objectList;
    /// <summary>
    /// These values index objectList, so their order must match the array.
    /// </summary>
    public enum WARNING_INDEX { BATTERY_ALERT, FUEL_ALERT, TIRE_ALERT }   // objectList order
    
    /// <summary>
    /// The process active.
    /// </summary>
    private bool processActive;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake() {
        self = this;
    }
    
    /// <summary>
    /// Actives the warnning.
    /// </summary>
    /// <returns><c>true</c>, if warnning was actived, <c>false</c> otherwise.</returns>
    /// <param name="index">Index.</param>
    public bool ActiveWarnning( int index ) {
        // Only one activation runs at a time. A false return means the request was dropped, and
        // deactivation is blocked for the same 2.3 s.
        if( processActive )
            return false;
        
        processActive = true;
        
        StartCoroutine( "TaskMoveDown", index );
        
        return true;
    }
    
    /// <summary>
    /// Tasks the move down.
    /// </summary>
    /// <returns>The move down.</returns>
    /// <param name="index">Index.</param>
    private IEnumerator TaskMoveDown( int index ) {
        // The timeline is: 0.5 s before showing the panel, 0.8 s before shifting the others, then
        // 1 s before accepting new requests.
        yield return new WaitForSeconds( 0.5f );
        
        objectList[index].SetActive( true );
    
        yield return new WaitForSeconds( 0.8f );
    
        for( int i = 0; i < objectList.Length; i++ ) {
            if( i != index && objectList[i].activeSelf ) {
                // Only visible panels whose x scale is below 0.9 move down one 60-unit slot;
                // others stay in place.
                if( objectList[i].transform.localScale.x < 0.9f ) {
                    Vector3 pos = objectList[i].transform.localPosition;
                    pos.y -= 60f;
                    objectList[i].transform.localPosition = pos;
                }
            }
        }
        
        yield return new WaitForSeconds( 1f );
    
        processActive = false;
    }
    
    /// <summary>
    /// Deactives the warnning.
    /// </summary>
    /// <returns><c>true</c>, if warnning was deactived, <c>false</c> otherwise.</returns>
    /// <param name="index">Index.</param>
    public bool DeactiveWarnning( int index ) {
        if( processActive )
            return false;
        // An already hidden panel counts as removed.
        if( !objectList[index].activeSelf )
            return true;
    
        objectList[index].SetActive( false );
    
        // only the older panels below the removed one move up into its slot
        for( int i = 0; i < objectList.Length; i++ ) {
            // Deactivating a panel does not move its transform, so its y is still valid as the
            // reference here.
            if( i != index && objectList[i].activeSelf && objectList[i].transform.localPosition.y < objectList[index].transform.localPosition.y ) {
                Vector3 pos = objectList[i].transform.localPosition;
                pos.y += 60f;
                objectList[i].transform.localPosition = pos;
            }
        }
    
        return true;
    }
}
