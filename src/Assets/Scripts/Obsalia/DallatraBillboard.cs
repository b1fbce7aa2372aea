using UnityEngine;

public class DallatraBillboard : MonoBehaviour {

	void Update () {
		transform.LookAt( Camera.main.transform );
	}
}
