/*
 * Makes the Android back key close the open popup, or exit the app if no popup is open. The key is
 * ignored while a wait object is active or a tutorial step is running.
 */
using UnityEngine;

public class ChagoInputManager : MonoBehaviour
{
	public static ChagoInputManager self;

	void Awake()
	{
		// The first instance is kept and any later one is destroyed at once.
		if (self == null)
			self = this;
		else
		{
			DestroyImmediate(gameObject);
			return;
		}
	}

	void OnLevelWasLoaded(int level)
	{
		// Clears the static reference when any scene other than scene_chago loads.
		if(AppGlobal.self.CurScene != SCENE.scene_chago)
			self = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !ChagoMainLogic.self.IsActiveWaitObject() &&
			ChagoGuideLogic.self.CurGuideStep == GUIDE_STEP.NONE)
		{
			if(ChagoMainLogic.self.IsOpenPopup())
			{
				ChagoMainLogic.self.ClosePopupByBackKey();
			}
			else
			{
				PlatformManager._self.ExitApp();
			}
		}
	}
}
