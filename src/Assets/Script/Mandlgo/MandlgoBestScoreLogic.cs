/*
 * Shows the current car's best score with thousands separators (1234567 becomes "1,234,567") and
 * plays a title sound half a second after start.
 */
using UnityEngine;
using System.Collections;

public class MandlgoBestScoreLogic : MonoBehaviour {

	public GameObject objectScoreLabel;

	void Start () {
		objectScoreLabel.GetComponent<UILabel>().text = string.Format("{0:#,##0}", AppGlobal.self.GetCarBestScore(AppGlobal.self.MyCarID));

		StartCoroutine("TaskBestScoreBoardSound");
	}

	IEnumerator TaskBestScoreBoardSound()
	{
		yield return new WaitForSeconds(0.5f);
		SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOTITLE, 0);
	}
}
