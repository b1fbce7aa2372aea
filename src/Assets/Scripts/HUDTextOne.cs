using UnityEngine;

// HUD 텍스트 프리팹의 텍스트 (HudTextHolder 가 찾는다)
public class HUDTextOne : MonoBehaviour {
}
