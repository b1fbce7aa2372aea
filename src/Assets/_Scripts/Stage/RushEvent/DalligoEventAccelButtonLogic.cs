/*
 * Accelerator press handler. It mirrors the press state and clears the brake flag so only one
 * pedal counts as held. In tutorial step 3 a press hides the tooltip; in step 4 a press resumes
 * time and a release freezes it.
 */
using UnityEngine;

public class DalligoEventAccelButtonLogic : MonoBehaviour
{
	private void OnPress(bool press) {
		DalligoEventWindowLogic.self.IsPressedAccel = press;

		if (press) {
			SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 5);
			DalligoEventWindowLogic.self.IsPressedBreak = false;

			if (AppGlobal.self.TutorialStep == TUTORIAL_STEP.EVENT_STEP3)
				DalligoTooltipWindowLogic.self.HideTutorial();
			else if (AppGlobal.self.TutorialStep == TUTORIAL_STEP.EVENT_STEP4)
				AppGlobal.self.RestoreToOldTimeScale();
		}
		else if (!press && AppGlobal.self.TutorialStep == TUTORIAL_STEP.EVENT_STEP4)
			AppGlobal.self.SetTimeScale(0f);
	}
}
