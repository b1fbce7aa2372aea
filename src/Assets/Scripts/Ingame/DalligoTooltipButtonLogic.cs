/*
 * Clicking hides the tooltip window's tutorial through its singleton.
 */
using UnityEngine;

public class DalligoTooltipButtonLogic : MonoBehaviour 
{
	void OnClick()
	{
		DalligoTooltipWindowLogic.self.HideTutorial();
	}
}
