/*
 * Spawns prefab under HUDRoot, keeps its HUDTextOne and makes it follow this object. With no
 * HUDRoot the component removes itself and hudText stays null.
 */
using UnityEngine;

public class HudTextHolder : MonoBehaviour {
	public GameObject prefab;
	private HUDTextOne mText;
	
	public HUDTextOne hudText {
		get { return mText; }
	}
	
	void Start () {
		if ( HUDRoot.go == null ) { 
			Destroy (this);
			return;
		}
		
		GameObject g = NGUITools.AddChild( HUDRoot.go, prefab );
		mText = g.GetComponentInChildren <HUDTextOne>();
		
		UIFollowTarget ft = g.AddComponent <UIFollowTarget>();
		ft.target = transform;
	}
}
