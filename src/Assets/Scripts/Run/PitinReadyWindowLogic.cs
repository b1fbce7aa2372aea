/*
 * Holds no behaviour: both Start and Update are empty.
 */
using UnityEngine;

public class PitinReadyWindowLogic : MonoBehaviour 
{
	void Start () 
	{
	}

	void Update () 
	{
	}
}
