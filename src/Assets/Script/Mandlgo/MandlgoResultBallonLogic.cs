/*
 * Fills three labels from row index of BallonStats.ballonStats, columns 0, 1 and 2, each shown as
 * the number followed by " %".
 */
using UnityEngine;

public class MandlgoResultBallonLogic : MonoBehaviour {
	public UILabel labelBattery;
	public UILabel labelMotor;
	public UILabel labelTire;

	public void SetBallonValue(int index)
	{
		labelBattery.text = BallonStats.ballonStats[index, 0].ToString() + " %";
		labelMotor.text = BallonStats.ballonStats[index, 1].ToString() + " %";
		labelTire.text = BallonStats.ballonStats[index, 2].ToString() + " %";
	}
}
