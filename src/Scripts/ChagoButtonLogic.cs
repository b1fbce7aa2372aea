using UnityEngine;


public class ShieldButtonLogic : MonoBehaviour {
	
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
