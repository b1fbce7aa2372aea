using UnityEngine;


public class CarFirstSelectCar0Logic : MonoBehaviour {

	public CarFirstSelectCar0Logic () {
		
	}
	
	public void OnSelect()
	{
		Debug.Log("CarFirstSelectCar0Logic OnSelect");
		AppGlobal.self.SetSelectCar( 0 );
	}
}
