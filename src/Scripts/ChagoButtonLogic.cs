/*
 * Opens the shield window by activating it when this object is clicked.
 */
using UnityEngine;


public class ChagoButtonLogic : MonoBehaviour {
	
    public GameObject objectShieldWindow;

	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnClick()
	{
        objectShieldWindow.SetActive(true);
	}
}
