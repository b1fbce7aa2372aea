using UnityEngine;

/// <summary>
/// While this pit-in root is active, the main camera and main UI are hidden; disabling it shows
/// them again. Each reference is optional and skipped when unassigned.
/// </summary>
public class PitinUIRootLogic : MonoBehaviour {
    public GameObject mainUI;
    public GameObject mainCamera;
    
    // Use this for initialization
    void Start () {
    }
       
    // Update is called once per frame
    void Update () {
    }
    
    void OnEnable() {
        if( mainCamera )
            mainCamera.SetActive( false );
        if( mainUI )
            mainUI.SetActive( false );
    }

    void OnDisable() {
        if( mainCamera )
            mainCamera.SetActive( true );
        if( mainUI )
            mainUI.SetActive( true );
    }
}
