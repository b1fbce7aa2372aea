using UnityEngine;

// 카메라가 바라보는 대상 (RunCarLogic 의 인스펙터 참조)
public class CameraTargetLogic : MonoBehaviour {
}
