/*
 * On click, calls AssembleAT on the workbench model, marks the result panel as having used auto,
 * and hides the button.
 */
using UnityEngine;

public class MandlgoAutoButtonLogic : MonoBehaviour {
	public Workbench workbench;
	public GameObject objectAutoBtn;

	void OnClick()
	{
		workbench.model.AssembleAT();

		MandlgoResultPanelLogic.self.useAuto = true;
		objectAutoBtn.SetActive(false);
	}
}
