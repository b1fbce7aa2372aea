/*
 * Creates an alert HUD sprite under HUDRoot that follows this transform. Without HUDRoot only this
 * component is removed, and HudSpriteAlert stays null.
 */
using UnityEngine;

public class HudSpriteHolder : MonoBehaviour {
	public GameObject prefabAlert;
	private HUDSprite alertSprite;
	public HUDSprite HudSpriteAlert {
		get { return alertSprite; }
	}
	void Start () {
		if ( HUDRoot.go == null ) { 
			Destroy (this);
			return;
		}
		
		GameObject g = NGUITools.AddChild( HUDRoot.go, prefabAlert );
		alertSprite = g.GetComponentInChildren<HUDSprite>();
		
		UIFollowTarget ft = g.AddComponent <UIFollowTarget>();
		ft.target = transform;
	}	
}
