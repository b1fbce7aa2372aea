/*
 * Plays the pit machine and gem reward demo for the pit-in tutorial. Step 2 starts a coroutine
 * that plays the machine once, shows a fixed 100-gem reward, and then replays both without end.
 * StopAniTutorialPitiinStep2 ends that coroutine and clears the reward effect. Step 3 replays the
 * machine and shows an alert, which step 5's Stop hides.
 */
using UnityEngine;
using System.Collections;

public class DalligoTutorialPitinLogic : MonoBehaviour
{
	public PitMachineLogic	pitMachine;
	public PitinRewardEffectLogic	pitinRewardEffect;
	public Transform trPitMachineBtn;
	
	public void     PlayAniTutorialPitinStep2()
	{
		StartCoroutine("TaskPlayAniTutorialPitinStep2");
	}
	
	public void     StopAniTutorialPitiinStep2()
	{
		// Stops every coroutine started from this component, including the nested ones and any
		// started by step 3.
		StopAllCoroutines();
		pitinRewardEffect.Clear();
	}
	
	IEnumerator     TaskPlayAniTutorialPitinStep2()
	{
		yield return StartCoroutine(pitMachine.PlayPitmachineForTutorial());
		
		PitinRewardInfo	tmpInfo = new PitinRewardInfo();
		tmpInfo.rewardType = PITIN_REWARD_TYPE.GEM;
		tmpInfo.rewardCount = 100;
		
		yield return StartCoroutine(pitinRewardEffect.TaskPlayEffectForTutorial(tmpInfo, pitMachine.GetRewardCount()));
		
		// This loop never exits by itself; only stopping the coroutines ends it.
		while(true)
		{
			yield return StartCoroutine(pitMachine.ReplayPitmachineForTutorial());
			yield return StartCoroutine(pitinRewardEffect.TaskPlayEffectForTutorial(tmpInfo, pitMachine.GetRewardCount()));
		}	//루핑
	}
	
	public GameObject	obejctTutorialPitmachineAlert;
	
	public void     PlayAniTutorialPitinStep3()
	{
		StartCoroutine(pitMachine.ReplayPitMachine());
		obejctTutorialPitmachineAlert.SetActive(true);
	}
	
	public void     StopAniTutorialPitiinStep3()
	{
		
	}
	
	public void     PlayAniTutorialPitinStep4()
	{
		
	}
	
	public void     StopAniTutorialPitiinStep4()
	{
		
	}
	
	public void     PlayAniTutorialPitinStep5()
	{
		
	}
	
	public void     StopAniTutorialPitiinStep5()
	{
		obejctTutorialPitmachineAlert.SetActive(false);
	}
}
