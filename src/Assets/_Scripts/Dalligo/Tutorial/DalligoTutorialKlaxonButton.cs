/*
 * Lifts the klaxon button onto the tutorial panel with a pulsing scale tween, and puts it back
 * under oriParent afterwards.
 */
using UnityEngine;

public class DalligoTutorialKlaxonButton : MonoBehaviour
{
	public	Transform	trKlaxonBtn;
	public KlaxonButtonLogic	klaxonBtn;
	public TweenScale		tweenScaleKlaxonBtn;
	
	public Transform	oriParent;
	public Transform	tutorialPanel;
	
	public void PlayAniTutorialHurdleAndKlaxonStep2()
	{
		klaxonBtn.transform.parent = tutorialPanel;
		
		klaxonBtn.ActiveWindow();
		tweenScaleKlaxonBtn.enabled = true;
		tweenScaleKlaxonBtn.PlayForward();
	}
	
	public void StopAniTutorialHurdleAndKlaxonStep2()
	{
		klaxonBtn.transform.parent = oriParent;
		
		trKlaxonBtn.gameObject.SetActive(false);
		trKlaxonBtn.gameObject.SetActive(true);
		tweenScaleKlaxonBtn.enabled = false;
		// Disabling the tween leaves the scale mid-pulse, so it is set back to one here.
		trKlaxonBtn.localScale = Vector3.one;
	}
}
