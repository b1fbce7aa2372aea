/*
 * Holds only a reference to the shield button's label object.
 */
using UnityEngine;

public class DalligoShieldButtonLogic : MonoBehaviour 
{
	public GameObject objectLabel;
}
