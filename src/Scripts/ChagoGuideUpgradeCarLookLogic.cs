/*
 * Highlights buttons during the car-look upgrade guide. Each Play method moves its button under
 * trGuideParent while that guide step plays, and the matching Stop method moves it back under
 * trOriParent.
 */
using UnityEngine;

public class ChagoGuideUpgradeCarLookLogic : MonoBehaviour {
	
	public Transform trRightArrowBtn;
	public Transform trUpgradeBtn;
	public Transform trOriParent;
	public Transform trGuideParent;
	
	public ChagoGuideUpgradeCarLookLogic()
	{
		
	}
	
	public void PlayAniGuideUpgradeCarLook2()
	{
		trRightArrowBtn.parent = trGuideParent;
		// Turning the object off and on after reparenting makes Unity run its enable callbacks
		// again under the new parent.
		trRightArrowBtn.gameObject.SetActive(false);
		trRightArrowBtn.gameObject.SetActive(true);
	}
	
	public void StopAniGuideUpgradeCarLook2()
	{
		trRightArrowBtn.parent = trOriParent;
		trRightArrowBtn.gameObject.SetActive(false);
		trRightArrowBtn.gameObject.SetActive(true);
	}
	
	public void PlayAniGuideUpgradeCarLook3()
	{
		trUpgradeBtn.parent = trGuideParent;
		trUpgradeBtn.gameObject.SetActive(false);
		trUpgradeBtn.gameObject.SetActive(true);
	}
	
	public void StopAniGuideUpgradeCarLook3()
	{
		trUpgradeBtn.parent = trOriParent;
		trUpgradeBtn.gameObject.SetActive(false);
		trUpgradeBtn.gameObject.SetActive(true);
	}
}
