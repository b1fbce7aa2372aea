/*
 * On select, passes car index 1 to AppGlobal.SetSelectCar.
 */
using UnityEngine;

public class ChagoFirstSelectCar1Logic : MonoBehaviour {

	public ChagoFirstSelectCar1Logic () {
		
	}
	
	public void OnSelect()
	{
		AppGlobal.self.SetSelectCar( 1 );
	}
}
