/*
 * Displays the coin total for the run. Each frame it compares the total against
 * AppGlobal.self.resultCoin; on a change it updates the label and pops it to 2.5× scale, then
 * eases it back. The multiplier label shows the truncated coin rate plus one.
 */
using UnityEngine;

/// <summary>
/// 코인 !!획득량!! 표시
/// </summary>
public class CoinGuageWindowLogic : MonoBehaviour
{
	public UILabel labelCoin;
	public UILabel labelMultifly;

	private Vector3 defaultIconScale;

	private int coin;

	// Use this for initialization
	void Start() {
		defaultIconScale = labelCoin.transform.localScale;

		coin = 0;
		labelCoin.text = string.Format("{0:#,##0}", coin) ;
		// The rate is truncated before adding one, so a rate of 1.5 shows x2.
		labelMultifly.text = string.Format("x{0}", (int)RunCarLogic.self.SkillCoinAmountRate + 1);
	}

	// Update is called once per frame
	void Update() {
		if (coin != AppGlobal.self.resultCoin) {
			coin = AppGlobal.self.resultCoin;
			labelCoin.text = string.Format("{0:#,##0}", coin);
			labelCoin.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
		}

		if (labelCoin.transform.localScale.x != defaultIconScale.x) {
			// Moves 10 × deltaTime of the remaining gap back toward the scale saved in Start on
			// each frame.
			labelCoin.transform.localScale = Vector3.Lerp(labelCoin.transform.localScale, defaultIconScale, Time.deltaTime * 10f);
		}
	}
}
