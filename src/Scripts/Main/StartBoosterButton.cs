using UnityEngine;

public class StartBoosterButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    void OnClick() {
        RunCarLogic.self.boosterGuageWindowLogic.ChargeGuage();
        RunCarLogic.self.realCarLogic.AtachBooster( true );
        // Hiding the parent window means the booster can be started only once.
        transform.parent.gameObject.SetActive( false );
    }
}
