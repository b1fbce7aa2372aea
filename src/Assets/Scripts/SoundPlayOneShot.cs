/*
 * Plays a configured sound through SoundLogic.self, either at start or when the UI sends press and
 * click messages.
 */
using UnityEngine;

public class SoundPlayOneShot : MonoBehaviour 
{
    public string clipname = ""; // 파일 이름과 같은 클립 이름을 넣어줍니다.
	public SoundLogic.AUDIOKIND audioKindForData;
	public int audioIndexForData;
	public bool isBGM = false;
	public bool playOnAwake = false;
	public bool playLoop = false;
	public bool playClick = false;

	private AudioSource audioSource = null;        
	
	private void Start ()
	{
		// For BGM, audioIndexForData is read as a SoundLogic.AUDIOBGM value; otherwise playOnAwake
		// decides.
		if(isBGM) {
			SoundLogic.self.PlayBGM((SoundLogic.AUDIOBGM)audioIndexForData);
		}else if(playOnAwake) {
			SoundLogic.self.Play(audioKindForData, audioIndexForData);
		}
	}
	
	void OnPress (bool pressed)
	{
		// playClick picks one trigger: the press-down when false, the finished click when true.
		if (pressed && !playClick) 
		{
			SoundLogic.self.Play(audioKindForData, audioIndexForData);
		}
	}

	void OnClick ()
	{
		if (playClick) 
		{
			SoundLogic.self.Play(audioKindForData, audioIndexForData);
		}
	}
}
