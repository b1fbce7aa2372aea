using UnityEngine;

// 웨이포인트 경로를 따라 움직이는 이동 컴포넌트 : RunCarLogic 이 정해 주는 속도(ChangeSpeedByOut)로 경로의 웨이포인트를 차례로 지나간다.
// currentPoint 는 향하고 있는 웨이포인트, maxPoint 는 경로의 웨이포인트 수. 경로가 없으면 (처음) 둘 다 0 이다.
public class PathMove : MonoBehaviour {
	public int currentPoint = 0;
	public int maxPoint = 0;
	public bool moveToPath = true;		// true : 지금 자리에서 새 경로의 첫 웨이포인트로 달려간다, false : 첫 웨이포인트로 바로 옮겨 간다

	private PathManager path;
	private float speed;
	private bool running;

	/// <summary>
	/// Restarts at the first waypoint. A path with no children gives maxPoint 0, and Update then
	/// leaves the object still.
	/// </summary>
	public void SetPath (PathManager path) {
		this.path = path;
		currentPoint = 0;
		maxPoint = path.Count;

		if (!moveToPath && maxPoint > 0)
			transform.position = path.GetWaypoint (0);
	}

	public void GameStart () {
		running = true;
	}

	public void ChangeSpeedByOut (float speed) {
		this.speed = speed;
	}

	void Update () {
		if (!running || path == null)
			return;

		// 이번 프레임에 갈 거리만큼 웨이포인트를 따라간다. 웨이포인트에 닿으면 다음 웨이포인트로.
		float step = speed * Time.deltaTime;
		// Leftover distance carries past as many waypoints as it covers in one frame. Movement
		// stops after the last waypoint (currentPoint == maxPoint).
		while (step > 0f && currentPoint < maxPoint) {
			Vector3 way = path.GetWaypoint (currentPoint) - transform.position;
			float length = way.magnitude;

			// LookRotation needs a non-zero direction. Standing on the waypoint keeps the last
			// rotation.
			if (length > 0.0001f)
				transform.rotation = Quaternion.LookRotation (way, Vector3.up);

			if (length <= step) {
				transform.position = path.GetWaypoint (currentPoint);
				step -= length;
				currentPoint++;
			}
			else {
				// Moves part of the way, e.g. step 1 toward a waypoint 4 away covers a quarter of
				// it.
				transform.position = transform.position + way * (step / length);
				step = 0f;
			}
		}
	}
}
