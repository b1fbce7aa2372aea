/*
 * Highlights the battery, motor and tire gauges for the first energy tutorial step. Play moves the
 * three transforms under tutorialPanel and turns on each gauge window's tutorial scale tween. Stop
 * moves them back under oriParent and turns the tweens off, so the two methods are called as a
 * pair.
 */
using UnityEngine;

public class DalligoTutorialEnergyLogic : MonoBehaviour
{
	public Transform trBattery;
	public Transform trMotor;
	public Transform trTire;
	
	public Transform	oriParent;
	public Transform	tutorialPanel;
	
	public void PlayAniTutorialEnergyStep1()
	{
		trBattery.parent = tutorialPanel;
		// Turning the object off and then on makes its components run OnDisable and OnEnable again
		// under the new parent.
		trBattery.gameObject.SetActive(false);
		trBattery.gameObject.SetActive(true);	//보스 리로드 효과
		
		trMotor.parent = tutorialPanel;
		trMotor.gameObject.SetActive(false);
		trMotor.gameObject.SetActive(true);	//보스 리로드 효과
		
		trTire.parent = tutorialPanel;
		trTire.gameObject.SetActive(false);
		trTire.gameObject.SetActive(true);	//보스 리로드 효과
		
		BatteryGuageWindowLogic.self.SetActiveTweenScaleForTutorial(true);
		MotorGuageWindowLogic.self.SetActiveTweenScaleForTutorial(true);
		TireGuageWindowLogic.self.SetActiveTweenScaleForTutorial(true);
	}
	
	public void StopAniTutorialEnergyStep1()
	{
		trBattery.parent = oriParent;
		trBattery.gameObject.SetActive(false);
		trBattery.gameObject.SetActive(true);	//보스 리로드 효과
		
		trMotor.parent = oriParent;
		trMotor.gameObject.SetActive(false);
		trMotor.gameObject.SetActive(true);	//보스 리로드 효과
		
		trTire.parent = oriParent;
		trTire.gameObject.SetActive(false);
		trTire.gameObject.SetActive(true);	//보스 리로드 효과
		
		BatteryGuageWindowLogic.self.SetActiveTweenScaleForTutorial(false);
		MotorGuageWindowLogic.self.SetActiveTweenScaleForTutorial(false);
		TireGuageWindowLogic.self.SetActiveTweenScaleForTutorial(false);
	}
}
