/*
 * On select, logs a debug line and passes car index 0 to AppGlobal.SetSelectCar.
 */
using UnityEngine;


public class ChagoFirstSelectCar0Logic : MonoBehaviour {

	public ChagoFirstSelectCar0Logic () {
		
	}
	
	public void OnSelect()
	{
		Debug.Log("ChagoFirstSelectCar0Logic OnSelect");
		AppGlobal.self.SetSelectCar( 0 );
	}
}
