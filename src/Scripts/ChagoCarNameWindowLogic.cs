using UnityEngine;

public class ChagoCarNameWindowLogic : MonoBehaviour {

	public GameObject[] objectCarLName;
	private int carIndex;

	// Use this for initialization
	void Start () {
		carIndex = AppGlobal.self.MyCarTempID;
		objectCarLName[carIndex].SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		// Polled every frame: hide the previous car's name, then show the current one. MyCarTempID
		// must be a valid index into objectCarLName.
		if (carIndex != AppGlobal.self.MyCarTempID) {
			objectCarLName[carIndex].SetActive(false);
			carIndex = AppGlobal.self.MyCarTempID;
			objectCarLName[carIndex].SetActive(true);
		}
	}
}
