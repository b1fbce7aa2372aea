// Stand-in for the HUDText add-on's HUDRoot: the GameObject that HUD elements are added under.
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake()
	{
		go = gameObject;
	}
}
