/*
 * Drives the booster button from a slider value and from presses during a run. OnValueChange
 * enables or disables the button from the slider position and the run state, and can stop a
 * running booster. OnPress calls RunMainLogic.self.UseBooster and then either recharges or spends
 * the gauge window, depending on boostStep. Tutorial steps gate both paths, and Awake stores the
 * instance in the static self.
 */
using UnityEngine;

public class BoosterButtonLogic : MonoBehaviour
{
    public static BoosterButtonLogic self;
	
    public UISlider		slider = null;
    public UIImageButton boosterBtn = null;
    
    void    Awake()
    {
        self = this;
    }
    
    void    Start()
    {
        boosterBtn.isEnabled = false;
    }
    
	void	Update()
	{
		// Eases the scale back to one with unscaled time, so this still runs while Time.timeScale
		// is 0.
		if(transform.localScale != Vector3.one)
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.unscaledDeltaTime * 10);
	}
    
    public void     OnValueChange()
    {
        if(RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.START &&
            RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.PITIN &&
            RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.SIGNAL)
        {
            return;
        }
		
		float	valueset = slider.value;
		// Branches are tested in order, so with boostStep above 0 any value in (0, 0.1) takes the
		// enabling branch, and the stop branch is reached only at 0 or below: 0.03 enables, 0
		// stops the booster.
		if(valueset >= 0.5f)
		{
			// Below BOOSTER_STEP3, a value of 0.5 or more leaves the button as it was.
			if(AppGlobal.self.TutorialStep >= TUTORIAL_STEP.BOOSTER_STEP3)
				boosterBtn.isEnabled = true;
		}
		else if(valueset > 0 &&  valueset < 0.1f && RunMainLogic.self.boostStep > 0)
		{
			boosterBtn.isEnabled = true;
		}
		else if(valueset <= 0.04f && RunMainLogic.self.boostStep > 0)
		{
			boosterBtn.isEnabled = false;
			RunMainLogic.self.StopBooster();
		}
        else
        {
            boosterBtn.isEnabled = false;
        }
    }

    void    OnPress(bool pressed)
    {
        if(pressed)
        {
            if(RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.START && RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.PITIN_READY)
			{
				return;
			}
			
			// Up to BOOSTER_STEP9, presses count only at BOOSTER_STEP4 and BOOSTER_STEP9; at later
			// steps they pass this check.
			if(AppGlobal.self.TutorialStep <= TUTORIAL_STEP.BOOSTER_STEP9 && AppGlobal.self.TutorialStep != TUTORIAL_STEP.BOOSTER_STEP4 && AppGlobal.self.TutorialStep != TUTORIAL_STEP.BOOSTER_STEP9)
			{
				return;
			}
			
            if(RunMainLogic.self.boostStep > 0)
            {
				if(AppGlobal.self.TutorialStep == TUTORIAL_STEP.BOOSTER_STEP9)
					DalligoTooltipWindowLogic.self.HideTutorial();
				RunMainLogic.self.UseBooster();
                RunCarLogic.self.boosterGuageWindowLogic.ReChargeGuage();
            }
            else
            {
				if(AppGlobal.self.TutorialStep == TUTORIAL_STEP.BOOSTER_STEP4)
					DalligoTooltipWindowLogic.self.HideTutorial();
				RunMainLogic.self.UseBooster();
                RunCarLogic.self.boosterGuageWindowLogic.UseBooster();
            }
			// The button stays disabled after each accepted press until OnValueChange enables it
			// again.
			boosterBtn.isEnabled = false;
        }
    }

    public void     Reset()
    {
        boosterBtn.isEnabled = false;
    }
}
