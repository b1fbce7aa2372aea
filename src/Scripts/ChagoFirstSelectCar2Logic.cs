using UnityEngine;

public class CarFirstSelectCar2Logic : MonoBehaviour {

	public CarFirstSelectCar2Logic () {
		
	}
	
	public void OnSelect()
	{
		AppGlobal.self.SetSelectCar( 2 );
	}
}
