using UnityEngine;

// 트랙 웨이포인트 경로 (Dalligo/Waypoint 프리팹의 컴포넌트) : 자식들이 차례대로 웨이포인트다.
public class PathManager : MonoBehaviour {
	// 웨이포인트 수
	public int Count {
		// Counted on each call, so adding or removing children changes the path at once.
		get { return transform.childCount; }
	}

	// index 번째 웨이포인트의 월드 위치
	public Vector3 GetWaypoint (int index) {
		// index must be 0..Count-1. Hierarchy order is path order.
		return transform.GetChild (index).position;
	}
}
