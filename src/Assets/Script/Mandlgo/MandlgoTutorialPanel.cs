/*
 * Holds only a public reference to a tutorial GameObject and defines no behaviour of its own.
 */
using UnityEngine;

public class MandlgoTutorialPanel : MonoBehaviour {
	public GameObject objectTutorial;
}
