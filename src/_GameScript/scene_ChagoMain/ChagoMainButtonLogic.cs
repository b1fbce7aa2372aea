/*
 * A tab button that switches the main window. While a tutorial step is running, clicks are
 * ignored, except the skill tab during UPGRADE_SKILL_STEP3, which moves the tutorial on.
 */
using UnityEngine;

public class ChagoMainButtonLogic : MonoBehaviour
{
	public ChagoMainWindowLogic.MAIN_WINDOW_TYPE windowType;
	public UIButton titleBtn;
	public UISprite spriteBtn;
	public ChagoMainWindowLogic mainWindow;
	public GameObject objectDeco;

	string showSpriteName;
	string hideSpriteName;

	void Awake()
	{
		showSpriteName = spriteBtn.spriteName;
		// Derives the inactive sprite name from the active one: "BtnShow" becomes "BtnHide". If
		// the name contains no "Show", both names are the same and the sprite never changes.
		hideSpriteName = spriteBtn.spriteName.Replace("Show", "Hide");
	}

	void OnClick()
	{
		// During a tutorial step, the window does not switch.
		if(ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.NONE)
		{
			if(windowType == ChagoMainWindowLogic.MAIN_WINDOW_TYPE.SKILL && 
				ChagoGuideLogic.self.CurGuideStep == GUIDE_STEP.UPGRADE_SKILL_STEP3)
			{
				ChagoGuideLogic.self.HideGuide();
			}
		}
		else
		{
			mainWindow.SetMainWindow(windowType);
		}
	}

	public void ActiveButton(bool isActive)
	{
		if(isActive)
		{
			spriteBtn.spriteName = showSpriteName;
		}
		else
		{
			spriteBtn.spriteName = hideSpriteName;
		}
	}

	public void ActiveDeco(bool isActivec)
	{
		if(objectDeco != null)
		{
			objectDeco.SetActive(isActivec);
		}
	}
}
