/*
 * On NGUI's OnClick, sends functionName to eventReceiver when both are set; a receiver without
 * that method is ignored.
 */
using UnityEngine;

public class UIButtonSendMessage : MonoBehaviour {
	public GameObject eventReceiver;
	public string functionName;
	void Start () {
	}
	
	void Update () {
	}
	
	void OnClick () {
		if ( eventReceiver != null && !string.IsNullOrEmpty (functionName))
			eventReceiver.SendMessage( functionName, SendMessageOptions.DontRequireReceiver );
	}
}
