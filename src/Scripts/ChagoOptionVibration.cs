/*
 * Vibration toggle stored in VibrateActive as 1 or 0. The init flag makes OnValueChange ignore
 * events raised before Start finishes loading the stored value.
 */
using UnityEngine;

public class ChagoOptionVibration : MonoBehaviour {

    public GameObject objectToogle;

	bool init = false;

	void Start () 
    {
		objectToogle.GetComponent<UIToggle>().value = objectToogle.GetComponent<UIToggle>().startsActive = ( AppGlobal.self.VibrateActive == 1 ? true : false );
		init = true;
	}
	
	public void OnValueChange()
	{
		if( init == false )
			return;
		
		if (objectToogle.GetComponent<UIToggle>().value == true)
		{
			AppGlobal.self.VibrateActive = 1;
		}
		else
		{
			AppGlobal.self.VibrateActive = 0;
		}
	}

}
