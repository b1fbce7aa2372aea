using UnityEngine;

/// <summary>
/// Holds a normalTracker reference; Start and Update do nothing.
/// </summary>
public class ControllerAxisZ : MonoBehaviour {
	
	public Transform normalTracker;
	
	// Use this for initialization
	void Start () {

	}
	
	void Update () {
	}
}
