/*
 * Shows the best total score on the attached UILabel, polling AppGlobal each frame and rewriting
 * the label only when the stored best rises.
 */
using UnityEngine;

public class ChagoBestScoreLogic : MonoBehaviour
{
#region Variable
	int bestScore = 0;
#endregion
	
#region Unity Function
	private void Start ()
	{
		UpdateBestScoreLabel();
	}
	
	private void Update ()
	{
		if(bestScore < AppGlobal.self.resultTotalScoreBest)
		{
			UpdateBestScoreLabel();
		}
	}
#endregion

#region Method
	void UpdateBestScoreLabel ()
	{
		bestScore = AppGlobal.self.resultTotalScoreBest;
		// The N0 format gives a grouped whole number, such as 12,345 for 12345 under an English
		// culture.
		GetComponent<UILabel>().text = string.Format("{0:N0}", bestScore);
	}
#endregion
}
