using UnityEngine;

using System;

/// <summary>
/// Chago shop coin tab logic.
/// </summary>
public class ChagoShopCoinTabLogic : MonoBehaviour {

    #region Public Attribute

    // coin tab object
    public GameObject objectCoinTab;

    #endregion // Public Attribute

    // Use this for initialization
    void Start() {
		
    }
	
    // Update is called once per frame
    void Update() {
		
    }

    #region Button Event

    // Button
    void OnClick() {
        // Only shows the tab object; nothing in this class ever hides it again.
        objectCoinTab.SetActive(true);
    }

    #endregion // Button Event
}
