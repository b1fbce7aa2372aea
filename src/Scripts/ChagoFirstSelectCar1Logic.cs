using UnityEngine;

public class CarFirstSelectCar1Logic : MonoBehaviour {

	public CarFirstSelectCar1Logic () {
		
	}
	
	public void OnSelect()
	{
		AppGlobal.self.SetSelectCar( 1 );
	}
}
