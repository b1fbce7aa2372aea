using UnityEngine;

// 월드 위치를 UI 위치로 바꾼다 (게임 카메라의 화면 비율 위치 -> UI 카메라의 월드 위치)
public class HudFollowTarget : MonoBehaviour {
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;

	public Vector3 GetPosition () {
		return GetPosition (target.position);
	}

	/// <summary>
	/// Viewport coordinates run 0..1 whatever the screen size, so the point keeps its screen place
	/// under the UI camera.
	/// </summary>
	public Vector3 GetPosition (Vector3 worldPos) {
		Vector3 pos = gameCamera.WorldToViewportPoint (worldPos);
		pos = uiCamera.ViewportToWorldPoint (pos);
		// Keeps the widget on the UI plane.
		pos.z = 0f;
		return pos;
	}
}
