/*
 * Slide-in panel that shows the success count and reward bonus during a rush event. Init resets
 * the labels to zero and parks the panel off-screen. Each SetScore updates the labels and replays
 * the slide. Clear and Hide both deactivate the panel and reset the tween.
 */
using UnityEngine;

/// <summary>
/// 방해물 방지 획득 표시
/// </summary>
public class DalligoEventScoreSuccessLogic : MonoBehaviour
{
	public TweenPosition tweenPos;
	public UILabel labelScore;
	public UILabel labelReward;

	/// <summary>
	/// The panel slides left from x 900 to x 602 at a fixed height, taking showDuration seconds.
	/// </summary>
	private readonly Vector3 fromShowPos = new Vector3(900f, 670f, 0f);
	private readonly Vector3 toShowPos = new Vector3(602f, 670f, 0f);
	private readonly float showDuration = 0.1f;
	private readonly float hideDuration = 0.1f;
	private readonly string ScoreSuccessInRushKey = "ScoreSuccessInRush";
	private readonly string ScoreSuccessInRush2Key = "ScoreSuccessInRush2";
	private readonly string RewardRateSuccessInRushKey = "RewardRateSuccessInRush";
	
	public void Init() {
		if (!gameObject.activeInHierarchy)
			gameObject.SetActive(true);

		if (tweenPos.enabled)
			tweenPos.enabled = false;

		// Rewinding the tween and setting its endpoints here makes each Init start the slide from
		// the beginning.
		tweenPos.tweenFactor = 0f;
		tweenPos.duration = showDuration;
		tweenPos.from = fromShowPos;
		tweenPos.to = toShowPos;

		// Placed at the start point so the panel stays off-screen until SetScore plays the tween.
		transform.localPosition = fromShowPos;

		//내용 초기화
		labelScore.text = string.Format("{0} {1}{2}", AppGlobal.GetLocalizeStringByKey(ScoreSuccessInRushKey), 0, AppGlobal.GetLocalizeStringByKey(ScoreSuccessInRush2Key));
		labelReward.text = string.Format("{0}+{1}%", AppGlobal.GetLocalizeStringByKey(RewardRateSuccessInRushKey), 0);		
	}

	public void Clear() {
		if (gameObject.activeInHierarchy)
			gameObject.SetActive(false);
		
		if (tweenPos.enabled)
			tweenPos.enabled = false;
		
		tweenPos.tweenFactor = 0f;

		transform.localPosition = fromShowPos;
	}

	public void SetScore(int score, float rewardRate) {
		labelScore.text = string.Format("{0} {1}{2}", AppGlobal.GetLocalizeStringByKey(ScoreSuccessInRushKey), score, AppGlobal.GetLocalizeStringByKey(ScoreSuccessInRush2Key));
		// rewardRate is a fraction and is truncated to whole percent: 0.25 shows +25% and 0.129
		// shows +12%.
		labelReward.text = string.Format("{0}+{1}%", AppGlobal.GetLocalizeStringByKey(RewardRateSuccessInRushKey), (int)(rewardRate * 100f));		

		// Disabling the tween and zeroing its factor before PlayForward replays the slide from the
		// start on every success.
		tweenPos.enabled = false;
		tweenPos.tweenFactor = 0f;
		tweenPos.PlayForward();
	}

	public void Hide() {
		if (gameObject.activeInHierarchy)
			gameObject.SetActive(false);
		
		if (tweenPos.enabled)
			tweenPos.enabled = false;

		tweenPos.tweenFactor = 0f;
		
		transform.localPosition = fromShowPos;
	}
}
