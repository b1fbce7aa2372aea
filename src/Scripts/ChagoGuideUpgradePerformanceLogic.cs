/*
 * Highlights the stat panels during the performance upgrade guide. Each Play method moves a panel
 * under trGuideParent, toggles its window off and on, and may start its guide scale tween, and the
 * matching Stop method reverses this under trOriParent. Steps 2 and 4 use the speed panel, while
 * step 3 handles battery, motor and tire together.
 */
using UnityEngine;

public class ChagoGuideUpgradePerformanceLogic : MonoBehaviour {
		
	public ChagoStatSpeedLogic	speedLogic;
	public ChagoStatBatteryLogic batteryLogic;
	public ChagoStatMotorLogic	motorLogic;
	public ChagoStatTireLogic	tireLogic;
	
	public Transform	trSpeedOpenButton;
	public Transform	trSpeedUpgradeButton;
	public Transform	trSpeedRapidUpgradeButton;
	public Transform	trOriParent;
	public Transform	trGuideParent;
	
	public ChagoGuideUpgradePerformanceLogic()
	{
	}
	
	public void PlayAniGuideUpgradePerformance2()
	{
		speedLogic.SetParentForGuide( trGuideParent );
		speedLogic.SetActiveWindow( false );
		speedLogic.SetActiveWindow( true );
		speedLogic.SetActiveTweenScaleForGuide( true );
	}
	
	public void StopAniGuideUpgradePerformance2()
	{
		speedLogic.SetParentForGuide( trOriParent );
		// Stop turns the tween off before toggling the window, the reverse of Play, so the window
		// is re-enabled with the guide tween already off.
		speedLogic.SetActiveTweenScaleForGuide( false );
		speedLogic.SetActiveWindow( false );
		speedLogic.SetActiveWindow( true );
	}
	
	public void PlayAniGuideUpgradePerformance3()
	{
		// Each of the three panels gets the same sequence that step 2 gives the speed panel, one
		// panel after another.
		batteryLogic.SetParentForGuide( trGuideParent );
		batteryLogic.SetActiveWindow( false );
		batteryLogic.SetActiveWindow( true );
		batteryLogic.SetActiveTweenScaleForGuide( true );
		
		motorLogic.SetParentForGuide( trGuideParent );
		motorLogic.SetActiveWindow( false );
		motorLogic.SetActiveWindow( true );
		motorLogic.SetActiveTweenScaleForGuide( true );
		
		tireLogic.SetParentForGuide( trGuideParent );
		tireLogic.SetActiveWindow( false );
		tireLogic.SetActiveWindow( true );
		tireLogic.SetActiveTweenScaleForGuide( true );
	}
	
	public void StopAniGuideUpgradePerformance3()
	{
		batteryLogic.SetParentForGuide( trOriParent );
		batteryLogic.SetActiveTweenScaleForGuide( false );
		batteryLogic.SetActiveWindow( false );
		batteryLogic.SetActiveWindow( true );
		
		motorLogic.SetParentForGuide( trOriParent );
		motorLogic.SetActiveTweenScaleForGuide( false );
		motorLogic.SetActiveWindow( false );
		motorLogic.SetActiveWindow( true );
		
		tireLogic.SetParentForGuide( trOriParent );
		tireLogic.SetActiveTweenScaleForGuide( false );
		tireLogic.SetActiveWindow( false );
		tireLogic.SetActiveWindow( true );
	}
	
	public void PlayAniGuideUpgradePerformance4()
	{
		// Step 4 reparents and refreshes the speed panel without the scale tween that step 2
		// starts.
		speedLogic.SetParentForGuide( trGuideParent );
		speedLogic.SetActiveWindow( false );
		speedLogic.SetActiveWindow( true );
	}
	
	public void StopAniGuideUpgradePerformance4()
	{
		speedLogic.SetParentForGuide( trOriParent );
		speedLogic.SetActiveWindow( false );
		speedLogic.SetActiveWindow( true );
	}
}
