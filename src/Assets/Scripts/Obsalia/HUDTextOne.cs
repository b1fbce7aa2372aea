using UnityEngine;

// HUD 텍스트 프리팹의 텍스트 (DallatraHudText 가 찾는다)
public class HUDTextOne : MonoBehaviour {
}
