/*
 * Binds the attached UISlider to AppGlobal.SwipeSensitivity, loading the value on Start and
 * writing each change back.
 */
using UnityEngine;

public class ChagoOptionSensitivity_Slider : MonoBehaviour {

   

    // Use this for initialization
    void Start()
    {
		this.GetComponent<UISlider>().value  = AppGlobal.self.SwipeSensitivity;
    }

    public void OnValueChange()
    {
         AppGlobal.self.SwipeSensitivity = this.GetComponent<UISlider>().value;        
    }


}
