/*
 * Shows a localized label that rises and fades out, then hides it. OpenPopup sets the key and
 * restarts the TaskOpenPopup coroutine. ClearPopup returns the label to its hidden, opaque
 * START_POS state, both after a run ends and when a run is interrupted.
 */
using UnityEngine;
using System.Collections;

public class ScrollPopup : MonoBehaviour {
	public UILabel labelComment;
	public UILocalize localizeComment;
	public Transform trComment;
	private float deltaTime;

	private bool isPlayCoroutine;					// 팝업이 실행되고 있는지 체크

	private readonly float ANI_DURATION = 1.5f;
	private readonly float MOVE_LABEL_YPOS = 200f;
	private readonly Vector3 START_POS = new Vector3 (0f, 200f, 0f);
	private readonly Color LABEL_COLOR = new Color (0.99f, 0.87f, 0.13f);

	void Awake () {
		isPlayCoroutine = false;
		labelComment.enabled = false;
		labelComment.color = LABEL_COLOR;
		trComment.localPosition = START_POS;
	}

	public void OpenPopup (string key) {
		localizeComment.key = key;
		localizeComment.Localize ();
		
		if (isPlayCoroutine) {
			// Stopping by name only works because the coroutine is started by the same string. The
			// reset makes an interrupted popup restart from the bottom at full opacity.
			StopCoroutine ("TaskOpenPopup");
			ClearPopup ();
		}
		
		isPlayCoroutine = true;
		
		StartCoroutine ("TaskOpenPopup");
	}

	private void ClearPopup () {
		isPlayCoroutine = false;
		labelComment.enabled = false;
		labelComment.color = LABEL_COLOR;
		trComment.localPosition = START_POS;
	}

	private IEnumerator TaskOpenPopup () {
		deltaTime = ANI_DURATION;
		Vector3 moveVec = trComment.localPosition;
		Color transColor = labelComment.color;

		yield return 0;

		labelComment.enabled = true;

		while (deltaTime > 0f) {
			// Over ANI_DURATION (1.5 s) the label rises MOVE_LABEL_YPOS (200) and its alpha drops
			// by 1. At 60 fps each frame adds about 2.2 units and removes about 0.011 alpha.
			moveVec.y += MOVE_LABEL_YPOS * Time.deltaTime / ANI_DURATION;
			trComment.localPosition = moveVec;
			transColor.a -= Time.deltaTime / ANI_DURATION;
			labelComment.color = transColor;
			deltaTime -= Time.deltaTime;
			yield return 0;
		}
		
		ClearPopup ();
	}
}
