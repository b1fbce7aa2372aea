/*
 * Binds the slider to AppGlobal.SoundFX, loading it on Start. Each change stores the value and
 * applies it as the effect volume.
 */
using UnityEngine;

public class ChagoOptionSoundFX_Slider : MonoBehaviour {

    public GameObject objectSlider;
    
    // Use this for initialization
    void Start()
    {
        objectSlider.GetComponent<UISlider>().value = AppGlobal.self.SoundFX;
    }

    public void OnValueChange()
    {
         AppGlobal.self.SoundFX = objectSlider.GetComponent<UISlider>().value;  
		 SoundLogic.self.SetVolumeFX( AppGlobal.self.SoundFX );
    }
    
}
