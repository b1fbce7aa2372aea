/*
 * Brake press handler, mirroring the accelerator one. A press clears the accelerator flag. In
 * tutorial step 5 a press hides the tooltip; in step 6 a press resumes time and a release sets
 * timeScale to 0.
 */
using UnityEngine;

public class DalligoEventBreakButtonLogic : MonoBehaviour
{
	private void OnPress(bool press) {
		DalligoEventWindowLogic.self.IsPressedBreak = press;

		if (press) {
			SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 6);
			DalligoEventWindowLogic.self.IsPressedAccel = false;

			if (AppGlobal.self.TutorialStep == TUTORIAL_STEP.EVENT_STEP5)
				DalligoTooltipWindowLogic.self.HideTutorial();
			else if (AppGlobal.self.TutorialStep == TUTORIAL_STEP.EVENT_STEP6)
				AppGlobal.self.RestoreToOldTimeScale();
		}
		else if (!press && AppGlobal.self.TutorialStep == TUTORIAL_STEP.EVENT_STEP6)
			AppGlobal.self.SetTimeScale(0f);
	}

}
