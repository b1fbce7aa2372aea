using UnityEngine;

public static class Util
{
	// 시계 (초). 일시정지 중에도 흐른다.
	public static float time () {
		return Time.unscaledTime;
	}

	// 0..1 을 코사인 곡선으로 부드럽게 (0 -> 0, 1 -> 1)
	public static float getCos (float rate) {
		// Eases 0..1 with a slow start and end; 0.5 maps to 0.5.
		return (1f - (float)System.Math.Cos (rate * System.Math.PI)) * 0.5f;
	}
}
