/*
 * For the skill upgrade guide, moves the skill tab under trGuideParent while step 2 plays and back
 * under trSkillTabOriParent on stop. The tab is toggled off and on after each move.
 */
using UnityEngine;

public class ChagoGuideUpgradeSkillLogic : MonoBehaviour {
	
	public Transform	trSkillTab;
	public Transform	trSkillUpgradeButton;
	public Transform	trSkillTabOriParent;
	public Transform	trGuideParent;
	
	public ChagoGuideUpgradeSkillLogic()
	{
		
	}
	
	public void PlayAniGuideUpgradeSkill2()
	{
		trSkillTab.parent = trGuideParent;
		trSkillTab.gameObject.SetActive(false);
		trSkillTab.gameObject.SetActive(true);
	}
	
	public void StopAniGuideUpgradeSkill2()
	{
		trSkillTab.parent = trSkillTabOriParent;
		trSkillTab.gameObject.SetActive(false);
		trSkillTab.gameObject.SetActive(true);
	}
}
