/*
 * Tweens rotation by slerping the from and to Euler angle vectors themselves, then converting the
 * result with Quaternion.Euler.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/360 Rotation")]
public class TweenRotation360 : TweenRotation {
	protected override void OnUpdate (float factor, bool isFinished) {
		cachedTransform.localRotation = Quaternion.Euler( Vector3.Slerp (from, to, factor));
	}
}
