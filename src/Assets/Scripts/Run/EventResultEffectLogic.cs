/*
 * Plays a slide-in, hold, slide-out banner. TaskPlayEffect shows a success score and a reward
 * percentage. TaskPlayPitinEffect shows only the reward percentage. Each coroutine fills the NGUI
 * labels, configures the TweenPosition components, enables effectGo, slides the labels in, holds
 * them, slides them back out, and then hides effectGo. Partway through, each one calls back into
 * run logic: RunCarLogic.self.SetStatusEventEnd in one case, and the SetStatusRecoveryOnPitin
 * status plus the three gauge ChargeByPitin calls in the other. Both coroutines reconfigure the
 * same tweenPosReward, so if they run together the later one overrides the earlier one's tween
 * settings.
 */
using UnityEngine;
using System.Collections;

public class EventResultEffectLogic : MonoBehaviour 
{
	public GameObject				effectGo;
	public AnimationCurve			openCurve;
	/// <summary>
	/// closeCurve is the curve assigned for both the slide-in and the slide-out tweens below.
	/// </summary>
	public AnimationCurve			closeCurve;
	public TweenPosition 			tweenPosSuccessScore;
	public TweenPosition 			tweenPosReward;
	public UILabel 					labelSuccessScore;
	public UILabel 					labelReward;

	private readonly string ScoreSuccessInRushKey      = "ScoreSuccessInRush";
	private readonly string ScoreSuccessInRush2Key     = "ScoreSuccessInRush2";
	private readonly string RewardRateSuccessInRushKey = "RewardRateSuccessInRush";


	
	/// <summary>
	/// Each label moves horizontally between a From and a To x at a fixed height. Both travel 558
	/// units (1132 to 574, and 1000 to 442), so with equal durations they move at the same speed.
	/// </summary>
	private readonly Vector3 posScoreSuccessFrom = new Vector3(1132.0f,  30.0f, 0.0f);
	private readonly Vector3 posScoreSuccessTo   = new Vector3( 574.0f,  30.0f, 0.0f);
	private readonly Vector3 posRewardFrom       = new Vector3(1000.0f, 220.0f, 0.0f);
	private readonly Vector3 posRewardTo         = new Vector3( 442.0f, 220.0f, 0.0f);
	public IEnumerator TaskPlayEffect( int score, float rewardRate) 
	{
		labelSuccessScore.text = string.Format( "{0} {1}{2}", AppGlobal.GetLocalizeStringByKey(ScoreSuccessInRushKey), score, AppGlobal.GetLocalizeStringByKey(ScoreSuccessInRush2Key));
		// The rate is shown as a truncated whole percent. For example, 0.125 becomes 12.5, then
		// the cast gives 12, so the label ends in "+12%".
		labelReward.text	   = string.Format( "{0}+{1}%", AppGlobal.GetLocalizeStringByKey(RewardRateSuccessInRushKey), (int)(rewardRate*100.0f));
		// Disabling the tweener and resetting tweenFactor to 0 before changing from/to makes
		// PlayForward start exactly at the From position, even if a previous run left the tween
		// mid-way.
		tweenPosSuccessScore.enabled = false;
		tweenPosSuccessScore.animationCurve = closeCurve;
		tweenPosSuccessScore.duration       = 0.5f;
		tweenPosSuccessScore.from = posScoreSuccessFrom;
		tweenPosSuccessScore.to   = posScoreSuccessTo;
		tweenPosSuccessScore.tweenFactor = 0.0f;
		tweenPosReward.enabled = false;
		tweenPosReward.animationCurve = closeCurve;
		tweenPosReward.duration       = 0.5f;
		tweenPosReward.from  = posRewardFrom;
		tweenPosReward.to    = posRewardTo;
		tweenPosReward.tweenFactor = 0.0f;
       
		effectGo.SetActive(true);
		// The reward label starts first, and the score label follows 0.1 s later, giving a
		// staggered entry.
		tweenPosReward.PlayForward();

        // The delay is multiplied by Time.timeScale. At a timeScale of 2, for example, this waits
        // 0.2 scaled seconds instead of 0.1.
        yield return new WaitForSeconds(0.1f * Time.timeScale);
		tweenPosSuccessScore.PlayForward();

        yield return new WaitForSeconds(0.4f * Time.timeScale);
		// The run is released 0.5 s (at timeScale 1) after the banner starts, while the labels are
		// still on display.
		RunCarLogic.self.SetStatusEventEnd();

        yield return new WaitForSeconds(0.7f * Time.timeScale);
		// To slide out, the same tweeners are reused with from and to swapped and a shorter 0.4 s
		// duration, again restarting from factor 0.
		tweenPosSuccessScore.enabled = false;
		tweenPosReward.enabled = false;
		tweenPosSuccessScore.animationCurve = closeCurve;
		tweenPosSuccessScore.duration       = 0.4f;
		tweenPosSuccessScore.from = posScoreSuccessTo;
		tweenPosSuccessScore.to   = posScoreSuccessFrom;
		tweenPosSuccessScore.tweenFactor = 0.0f;
		tweenPosReward.animationCurve = closeCurve;
		tweenPosReward.duration       = 0.4f;
		tweenPosReward.from  = posRewardTo;
		tweenPosReward.to    = posRewardFrom;
		tweenPosReward.tweenFactor = 0.0f;
		tweenPosSuccessScore.PlayForward();
		tweenPosReward.PlayForward();

        yield return new WaitForSeconds(0.4f * Time.timeScale);

		// Setting localPosition directly after the 0.4 s wait guarantees both labels rest at their
		// From positions for the next call, whatever state the tween finished in.
		tweenPosSuccessScore.enabled = false;
		tweenPosSuccessScore.transform.localPosition = posScoreSuccessFrom;
		tweenPosReward.enabled = false;
		tweenPosReward.transform.localPosition = posRewardFrom;
		effectGo.SetActive(false);
	}


	/// <summary>
	/// Unlike TaskPlayEffect, these waits are not multiplied by Time.timeScale. The timeline is a
	/// 0.5 s slide-in, a 1.5 s hold after the gauges charge, and a 0.4 s slide-out.
	/// </summary>
	public IEnumerator TaskPlayPitinEffect( float rewardRate )
	{
		labelReward.text	   = string.Format( "{0}+{1}%", AppGlobal.GetLocalizeStringByKey(RewardRateSuccessInRushKey), (int)(rewardRate*100.0f));
		tweenPosReward.enabled = false;
		tweenPosReward.animationCurve = closeCurve;
		tweenPosReward.duration       = 0.5f;
		tweenPosReward.from  = posRewardFrom;
		tweenPosReward.to    = posRewardTo;
		tweenPosReward.tweenFactor = 0.0f;

		effectGo.SetActive(true);
		tweenPosReward.PlayForward();
        
		// The recovery status is set as soon as the banner starts. The gauges are charged only
		// after the 0.5 s slide-in has had time to finish.
		RunCarLogic.self.SetStatusRecoveryOnPitin();
		yield return new WaitForSeconds(0.5f);

		// All three gauges receive the same rewardRate that is shown in the label.
		TireGuageWindowLogic.self.ChargeByPitin(rewardRate);
		MotorGuageWindowLogic.self.ChargeByPitin(rewardRate);
		BatteryGuageWindowLogic.self.ChargeByPitin(rewardRate);

		yield return new WaitForSeconds(1.5f);

		tweenPosReward.enabled = false;
		tweenPosReward.animationCurve = closeCurve;
		tweenPosReward.duration       = 0.4f;
		tweenPosReward.from  = posRewardTo;
		tweenPosReward.to    = posRewardFrom;
		tweenPosReward.tweenFactor = 0.0f;
		tweenPosReward.PlayForward();

		yield return new WaitForSeconds(0.4f);

		tweenPosReward.enabled = false;
		tweenPosReward.transform.localPosition = posRewardFrom;
		effectGo.SetActive(false);
	}
}
