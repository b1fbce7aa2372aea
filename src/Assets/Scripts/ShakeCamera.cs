/*
 * Jitters the local position randomly each frame while a countdown runs, then restores the saved
 * rest position.
 */
using UnityEngine;

// 카메라 흔들기 : duration 초 동안 amount 만큼 흔들고 제자리로 돌아온다.
public class ShakeCamera : MonoBehaviour {
	private float shakeTime = 0f;
	private float shakeAmount = 0f;
	private Vector3 originPosition;

	public void DoShake (float duration, float amount) {
		// Rest position is saved only when idle, so a shake restarted mid-shake still returns to
		// the first saved spot.
		if (shakeTime <= 0f)
			originPosition = transform.localPosition;

		shakeTime = duration;
		shakeAmount = amount;
	}

	void Update () {
		if (shakeTime <= 0f)
			return;

		shakeTime -= Time.deltaTime;
		if (shakeTime > 0f) {
			transform.localPosition = originPosition + new Vector3 (Random.Range (-shakeAmount, shakeAmount),
			                                                        Random.Range (-shakeAmount, shakeAmount),
			                                                        Random.Range (-shakeAmount, shakeAmount));
		}
		else {
			transform.localPosition = originPosition;
		}
	}
}
