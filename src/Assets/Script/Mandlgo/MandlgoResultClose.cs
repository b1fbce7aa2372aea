/*
 * On click, plays the result window's UIButtonPlayAnimation in reverse; Start and Update are
 * empty.
 */
using UnityEngine;

public class MandlgoResultClose : MonoBehaviour {

	public GameObject resultWindow;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnClick()
	{
		resultWindow.GetComponent<UIButtonPlayAnimation>().PlayReverse(0);
	}
}
