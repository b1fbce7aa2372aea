using UnityEngine;

// HUD 스프라이트 프리팹의 스프라이트 (HudSpriteHolder 가 찾는다)
public class HUDSprite : MonoBehaviour {
}
