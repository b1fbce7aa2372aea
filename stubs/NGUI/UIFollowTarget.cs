// Stand-in for the HUDText add-on's UIFollowTarget: holds the world object a HUD element belongs to.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
}
