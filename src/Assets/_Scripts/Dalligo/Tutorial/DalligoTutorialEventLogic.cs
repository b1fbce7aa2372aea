/*
 * Enables the accelerator and brake buttons one at a time across the event tutorial steps. Step 1
 * disables both buttons. Step 2 enables the accelerator, pulses it and shows its alert, and step 4
 * does the same for the brake. The Stop methods of later steps hide the alerts, halt the pulses
 * and then hide each button object; methods with empty bodies do nothing.
 */
using UnityEngine;

public class DalligoTutorialEventLogic : MonoBehaviour
{
	public	GameObject	objectAccelAlert;
	public	GameObject	objectAccelBtn;
	public	UIImageButton	accelBtn;
	public	TweenScale		tweenScaleAccel;
	
	public	GameObject	objectBreakAlert;
	public	GameObject	objectBreakBtn;
	public	UIImageButton	breakBtn;
	public	TweenScale		tweenScaleBreak;
	
	public void     PlayAniTutorialEventStep1()
	{
		accelBtn.isEnabled = false;
		breakBtn.isEnabled = false;
	}
	
	public void     StopAniTutorialEventStep1()
	{
		
	}
	
	public void     PlayAniTutorialEventStep2()
	{
		accelBtn.isEnabled = true;
		
		tweenScaleAccel.enabled = true;
		tweenScaleAccel.PlayForward();
		
		objectAccelAlert.SetActive(true);
	}
	
	public void     StopAniTutorialEventStep2()
	{
		objectAccelAlert.SetActive(false);
		// Disabling the tween leaves the scale wherever the pulse had reached.
		tweenScaleAccel.enabled = false;
	}
	
	public void     PlayAniTutorialEventStep3()
	{
		
	}
	
	public void     StopAniTutorialEventStep3()
	{
		objectAccelBtn.SetActive(false);
	}
	public void     PlayAniTutorialEventStep4()
	{
		breakBtn.isEnabled = true;
		
		tweenScaleBreak.enabled = true;
		tweenScaleBreak.PlayForward();
		
		objectBreakAlert.SetActive(true);
	}
	
	public void     StopAniTutorialEventStep4()
	{
		objectBreakAlert.SetActive(false);
		tweenScaleBreak.enabled = false;
	}
	
	public void     PlayAniTutorialEventStep5()
	{
		
	}
	
	public void     StopAniTutorialEventStep5()
	{
		objectBreakBtn.SetActive(false);
	}
}
