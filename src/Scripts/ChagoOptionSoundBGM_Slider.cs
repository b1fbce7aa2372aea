/*
 * Loads SoundBGM into the slider and then disables the UISlider component. OnValueChange stores
 * the slider value as SoundBGM and applies it as the BGM volume.
 */
using UnityEngine;

public class ChagoOptionSoundBGM_Slider : MonoBehaviour {

    public GameObject objectSlider;

    // Use this for initialization
    void Start()
    {
        objectSlider.GetComponent<UISlider>().value = AppGlobal.self.SoundBGM;
		objectSlider.GetComponent<UISlider>().enabled = false;
    }

    public void OnValueChange()
    {
        AppGlobal.self.SoundBGM = objectSlider.GetComponent<UISlider>().value;
		SoundLogic.self.SetVolumeBGM( AppGlobal.self.SoundBGM );
    }

}
