/*
 * Runs the rush event window. The two pedal scripts set the pressed flags and outside code sets
 * the red and blue collision flags. Each frame in the EVENT state, Update resolves these flags
 * into either a score reset or a success. ActiveButton(true) clears all state and slides the
 * window in. ActiveButton(false) slides it out and hands the score to RunMainLogic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 러시이벤트 들어갔을 때 윈도우
/// </summary>
public class DalligoEventWindowLogic : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the pedal button scripts reach this window through it.
	/// </summary>
	public static DalligoEventWindowLogic self;

	public GameObject objectBreak;
	public GameObject objectAccel;
	public GameObject objectScore;
	public GameObject objectCameraShake;
	public GameObject objectBestEnterScore;
	public GameObject objectBestEnter;
	public DalligoEventScoreSuccessLogic objectScoreSuccess;
	
	public HudBTMLogic3 hudScoreLogic;
	public HudBTMLogic3 hudBestEnterScoreLogic;

	//어떤 상황인지 판단 (둘다 누르고 있지 않아도 충돌상태가 된다면 목숨 한개 감소. 레드, 블루 충돌상태에서 둘다 누르고 있는 경우도 마찬가지.
	//충돌상태 방지)
	[HideInInspector]public bool IsPressedAccel; //왼쪽 누르나?
	[HideInInspector]public bool IsPressedBreak; //오른쪽 누르나?
	/// <summary>
	/// Set from outside and cleared here once Update has resolved them.
	/// </summary>
	[HideInInspector]public bool IsCollisionRed;
	[HideInInspector]public bool IsCollisionBlue;

	/// <summary>
	/// Time of the last success, reset or activation. A success scores by the time elapsed since
	/// this moment.
	/// </summary>
	private float lastTime;
	/// <summary>
	/// Displayed value that chases eventScore, so the label counts toward the real score instead of
	/// jumping.
	/// </summary>
	private int animationScore;
	private int eventScore;
	private int scoreSuccess;
	private float rewardRateSuccess;

	public int ScoreSuccess {
		get { return scoreSuccess; }
	}

	public float RewardRateSuccess {
		get { return rewardRateSuccess; }
	}

	// Use this for initialization
	void Awake() {
		self = this;
	}

	void Start() {
		objectBreak.GetComponent<UIImageButton>().isEnabled = false;
		objectAccel.GetComponent<UIImageButton>().isEnabled = false;
	}

	void Update() {
		//점수 애니메이션
		if (eventScore != animationScore) {
			// Example: with a gap of 100 and deltaTime 0.02, Lerp keeps 94, so the label moves 6
			// closer. Lerp clamps its factor at 1, so on a long frame the label snaps to the
			// score.
			animationScore = eventScore - (int)Mathf.Lerp(eventScore - animationScore, 0f, Time.deltaTime * 3f);   // the gap, cut toward zero, always shrinks
			objectScore.GetComponent<UILabel>().text = animationScore.ToString();
			// Uses unscaled time so the pop shrinks even while the tutorial freezes timeScale. It
			// only shrinks on frames where the number is still animating.
			objectScore.transform.localScale = Vector3.Lerp(objectScore.transform.localScale, Vector3.one, Time.unscaledDeltaTime * 3f);
		}

		// The score animation runs in every state, but collisions are resolved only during the
		// EVENT state.
		if (RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.EVENT)
			return;

		// Taken together, a red hit passes only with the brake held and the accelerator released.
		// Red is checked first; if a blue flag is also set, it waits for the next frame.
		if ((IsPressedAccel && IsCollisionRed) || (IsCollisionRed && !IsPressedBreak)) { //레드를 누르고 있거나 또는 누르고 있지 않은데도 충돌이 발생한 경우.
			IsCollisionRed = false;
			ResetScoreByRedCollision();
			lastTime = Time.time;
			return;
		}

		// Mirror of the red rule: a blue hit passes only with the accelerator held and the brake
		// released.
		if ((IsPressedBreak && IsCollisionBlue) || (IsCollisionBlue && !IsPressedAccel)) { //블루를 누르고 있거나 또는 누르고 있지 않은데도 충돌이 발생한 경우
			IsCollisionBlue = false;
			ResetScoreByBlueCollision();
			lastTime = Time.time;
			return;
		}

		//어느 한쪽이라도 충돌인 경우
		if (IsCollisionRed || IsCollisionBlue) {
			//충돌하지 않은 고정된 시간동안 쌓이는 이벤트 점수를 계산한다.
			int tempScore = (int)((Time.time - lastTime) * 100f * ((RunCarLogic.self.Speed * RunCarLogic.self.Speed) / 30f));
			eventScore += (tempScore * RunMainLogic.self.scoreMultiple);

			scoreSuccess++;
			// The reward rate is looked up from the running success count, not added to per
			// success.
			rewardRateSuccess = AppGlobal.self.GetRewardRateBySuccessInRush(scoreSuccess);

			lastTime = Time.time;
			IsCollisionRed = false;
			IsCollisionBlue = false;
			SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 8);
			// Pops the score to 1.5× scale; Update shrinks it back while the number animates.
			objectScore.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

			objectScoreSuccess.SetScore(scoreSuccess, rewardRateSuccess);
		}
	}

	/// <summary>
	/// Activation clears all flags and counters and restarts the timing. During a tutorial the
	/// buttons stay disabled on activation, to be enabled by tutorial messages. Deactivation always
	/// disables them.
	/// </summary>
	public void ActiveButton(bool active) {
		//버튼 활성화
		if (active) {
			IsPressedAccel = false;
			IsPressedBreak = false;
			IsCollisionRed = false;
			IsCollisionBlue = false;

			eventScore = 0;
			animationScore = 0;
			scoreSuccess = 0;
			rewardRateSuccess = 0f;
			lastTime = Time.time;

			objectBreak.SetActive(true);
			objectAccel.SetActive(true);

			objectScore.SetActive(true);
			objectScore.GetComponent<UILabel>().text = "0";
			objectScoreSuccess.Init();

			GetComponent<TweenPosition>().PlayForward();
		}
		else {
			GetComponent<TweenPosition>().PlayReverse();
			StartCoroutine("TaskScoreEffect");
		}

		//튜토리얼 진행중엔 메세지로 처리한다.
		if (active){
			if (!AppGlobal.self.IsPlayTutorial()) {
				objectBreak.GetComponent<UIImageButton>().isEnabled = active;
				objectAccel.GetComponent<UIImageButton>().isEnabled = active;
			}
		}
		else {
			objectBreak.GetComponent<UIImageButton>().isEnabled = active;
			objectAccel.GetComponent<UIImageButton>().isEnabled = active;
		}

	}

	public void BestEnter() {
		objectBestEnter.SetActive(true);
		// The bonus scales with the score multiplier, so a multiplier of 2 gives 20000.
		int reward = 10000 * RunMainLogic.self.scoreMultiple;
		objectBestEnterScore.GetComponent<UILabel>().text = reward.ToString();
		StartCoroutine("TaskBestEnter", reward);
	}

	/// <summary>
	/// Plays the HUD effect after 0.8 seconds, then adds the bonus to scoreEvent 0.4 seconds later.
	/// </summary>
	IEnumerator TaskBestEnter(int reward) {
		yield return new WaitForSeconds(0.8f);
		hudBestEnterScoreLogic.Add(objectBestEnter.transform);

		yield return new WaitForSeconds(0.4f);
		RunMainLogic.self.scoreEvent += reward;
	}

	IEnumerator TaskScoreEffect() {
		// A zero score shows no effect and leaves scoreEvent and eventPassScore untouched.
		if (eventScore > 0) {
			objectScore.GetComponent<UILabel>().text = eventScore.ToString();
			hudScoreLogic.Add(objectScore.transform);
		}

		yield return new WaitForSeconds(0.4f);
		if (eventScore > 0) {
			RunMainLogic.self.scoreEvent += eventScore;
			RunMainLogic.self.eventPassScore = eventScore;
		}
		// The buttons are hidden only after the wait, so they stay visible while the reverse tween
		// plays.
		objectBreak.SetActive(false);
		objectAccel.SetActive(false);

		//성공회수 초기화 등으로 필요한 처리
		objectScoreSuccess.Clear();
	}

	private void ResetScoreByRedCollision() {
		//충돌했을때의 효과 처리(쉐이드 페인트)

		SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 9);
		//카메라 쉐이드 효과
		objectCameraShake.GetComponent<ShakeCamera>().DoShake(0.15f, 0.01f);
		// animationScore is not reset, so on the following frames Update counts the label down
		// from its old value to 0.
		eventScore = 0;
		objectScore.GetComponent<UILabel>().text = eventScore.ToString();
	}

	/// <summary>
	/// Same effect as the red reset: a sound, a short camera shake, and the score set back to 0.
	/// </summary>
	private void ResetScoreByBlueCollision() {
		SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 9);
		//카메라 쉐이드 효과
		objectCameraShake.GetComponent<ShakeCamera>().DoShake(0.15f, 0.01f);
		eventScore = 0;
		objectScore.GetComponent<UILabel>().text = eventScore.ToString();
	}
}
