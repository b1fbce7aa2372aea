using UnityEngine;

public class RetryButtonLogic : MonoBehaviour {
    public GameObject buttonPlay;
    public GameObject gameOverWindow;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }
    
    void OnClick() {
        // Always loads build index 0, whatever scene is current.
        Application.LoadLevel( 0 );
    }
}
