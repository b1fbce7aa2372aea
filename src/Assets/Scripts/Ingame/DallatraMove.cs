using UnityEngine;

// 웨이포인트 경로를 따라 움직이는 이동 컴포넌트 (뼈대)
public class DallatraMove : MonoBehaviour {
	public int currentPoint = 0;
	public int maxPoint = 0;
	public bool moveToPath = true;

	public void SetPath (DallatraPathManager path) {
	}

	public void GameStart () {
	}

	public void ChangeSpeedByOut (float speed) {
	}
}
