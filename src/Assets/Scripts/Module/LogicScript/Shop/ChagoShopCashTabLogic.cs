using UnityEngine;

using System;

/// <summary>
/// Chago shop cash tab logic.
/// </summary>
public class ChagoShopCashTabLogic : MonoBehaviour {

    #region Public Attribute

    // cash tab object
    public GameObject objectCashTab;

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
        objectCashTab.SetActive(true);
    }

    #endregion // Button Event
}
