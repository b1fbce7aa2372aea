/*
 * On select, passes car index 2 to AppGlobal.SetSelectCar.
 */
using UnityEngine;

public class ChagoFirstSelectCar2Logic : MonoBehaviour {

	public ChagoFirstSelectCar2Logic () {
		
	}
	
	public void OnSelect()
	{
		AppGlobal.self.SetSelectCar( 2 );
	}
}
