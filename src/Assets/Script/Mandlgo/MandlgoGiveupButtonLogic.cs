/*
 * When enabled, registers its parent as the workbench popup; on click, resets time scale to 1 and
 * loads scene_chago through TransitionManager with 1.5-second fades.
 */
using UnityEngine;

public class MandlgoGiveupButtonLogic : MonoBehaviour {

	void OnEnable()
	{
		Workbench.self.SetPopup(transform.parent.gameObject);
	}

	void OnClick()
	{
		AppGlobal.self.SetTimeScale(1);

		TransitionManager.Instance.enableTip = false;
		TransitionManager.Instance.enableLoadingText = true;
		TransitionManager.Instance.FadInTime = 1.5f;
		TransitionManager.Instance.FadOutTime = 1.5f;
		TransitionManager.Instance.LoadScene(SCENE.scene_chago.ToString(), true);
	}
}
