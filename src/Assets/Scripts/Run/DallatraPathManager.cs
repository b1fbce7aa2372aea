using UnityEngine;

// 트랙 웨이포인트 경로 (Dalligo/Waypoint 프리팹의 컴포넌트, 뼈대)
public class DallatraPathManager : MonoBehaviour {
}
