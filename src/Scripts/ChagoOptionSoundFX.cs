/*
 * Effect sound on/off toggle: Start shows it as on only when SoundFX is exactly 1. Each later
 * change stores 1 or 0 and applies it through SoundLogic.
 */
using UnityEngine;

public class ChagoOptionSoundFX : MonoBehaviour {

	public UIToggle toggleBtn;
	bool init = false;

	// Use this for initialization
	void Start () 
	{
		toggleBtn.value = toggleBtn.startsActive = ( AppGlobal.self.SoundFX == 1f ? true : false );
		init = true;
	}
	
	public void OnValueChange()
	{
		// Ignores any change event raised before Start has finished loading the stored value.
		if( init == false )
			return;
		
		if( toggleBtn.value == true )
		{
			AppGlobal.self.SoundFX = 1;
			SoundLogic.self.SetVolumeFX( AppGlobal.self.SoundFX );
		}
		else
		{
			AppGlobal.self.SoundFX = 0;
			SoundLogic.self.SetVolumeFX( AppGlobal.self.SoundFX );
		}
	}
}
