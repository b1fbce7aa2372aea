/*
 * Empty behaviour for a background window; Start and Update do nothing.
 */
using UnityEngine;

public class ChagoBackgroundWindowLogic : MonoBehaviour
{
#region Unity FUnction
	private void Start ()
	{
	}
	
	private void Update ()
	{
	}
#endregion
}
