using UnityEngine;
using System.Collections;

public class BoosterGuageWindowLogic : MonoBehaviour
{
	public UISlider slider;

	private float resetElapseTime;	//게이지 초기화 소요시간
	private bool usingBooster;		//부스터 사용중인지 확인
	private float guageValue;		//게이지 수치(0 ~ 100).  (0 ~ 1.0의 값으로 변신)
	private readonly float guageIncValue = 5f;	//값 증가/감소시 증/감할 % (5 = 5%)
	public readonly float maxGuageValue = 100f;	//최대 게이지 값(100으로 고정.)


	public float GaugeValue
	{
		get { return guageValue; }
	}

	/// <summary>
	/// 초기화
	/// </summary>
	void Start() {
		guageValue = 0f;
		resetElapseTime = AppGlobal.self.GetCarBoosterTime();

	}

	public void IncreaseGuage() {
		// The gauge does not grow while the booster drains.
		if (usingBooster)
			return;

		//포인트 증가
		guageValue += guageIncValue;
		if (guageValue > maxGuageValue)
			guageValue = maxGuageValue;
		
		// At full gauge the slider fills only half its track: 100 shows as 0.5, and 50 as 0.25.
		slider.value = (guageValue / maxGuageValue) / 2f;
	}

	public void DecreaseGuage() {
		if (guageValue <= 0f)
			return;
		
		//포인트 감소
		guageValue -= guageIncValue;
		if (guageValue < 0f)
			guageValue = 0f;
		
		slider.value = (guageValue / maxGuageValue) / 2f;
	}

	public void ChargeGuage() {
		guageValue = maxGuageValue;
		slider.value = (guageValue / maxGuageValue) / 2f;
	}
	
	public void ClearGauge() {
		guageValue = 0f;
		slider.value = 0f;
	}
	
	//튜토리얼에서 수동 부스트 쓸때 스텝별로 게이지 양 지정
	public void SetGaugeForTutorial(float gaugeValue) {
		guageValue = gaugeValue;
		slider.value = (guageValue / maxGuageValue) / 2f;
	}

	public float GetSpliteTimeForTutorial() {
		return (resetElapseTime / (int)maxGuageValue);
	}

	/// <summary>
	/// * 부스터 버튼 사용 안함
	/// </summary>
	public void ReChargeGuage() {
		guageValue = maxGuageValue;
		slider.value = (guageValue / maxGuageValue) / 2f;

		if (!usingBooster) {
			usingBooster = true;
			StartCoroutine("TaskGuageResetAnimation");
		}
	}

	/// <summary>
	/// 게이지 초기화 사용
	/// </summary>
	public void UseBooster() {
		if (usingBooster)
			return;

		usingBooster = true;
		StartCoroutine("TaskGuageResetAnimation");
	}
	
	//게이지 초기화 에니메이션
	IEnumerator TaskGuageResetAnimation() {
		// Seconds per one-point drain step; 10 s over a gauge of 100 gives 0.1 s.
		float spliteTime = resetElapseTime / (int)guageValue;
		while (true) {
			// Leaving manual boost empties the gauge at once and ends the drain.
			if (!RunMainLogic.self.manualBoost) {
				guageValue = 0f;
				slider.value = 0f;
				usingBooster = false;				
				yield break;
			}

			//일시정지중엔 계산하지 않는다
			if (RunMainLogic.self.boostPause) {
				// While paused, the gauge holds and the check repeats every frame.
				yield return 0;
				continue;
			}
			
			guageValue -= 1f;
			slider.value = (guageValue / maxGuageValue) / 2f;

			if (guageValue <= 0f) {
				usingBooster = false;
				yield break;
			}

			yield return new WaitForSeconds(spliteTime);
		}
	}

	//게임이 시작되면 게이지가 줄어듬 (부스터 스킬 리캐스팅)
	public void GameStart() {
		// Adds the car's boost skill time to the drain duration, and adds it again on each call.
		resetElapseTime += RunCarLogic.self.SkillBoosterDuration;
		StartCoroutine("GuageChargeAnimation");
	}
	
	IEnumerator GuageChargeAnimation() {
		for (int i = 0; i < 100; i += 5) {
			// Twenty steps of 0.025 lower the slider by 0.5, which is a full gauge, one step per
			// frame.
			slider.value -= 0.025f;
			yield return 0;
		}
	}

	public void ContinuePlay() {
		slider.value = 0f;
	}
	
	public void GameOver() {
		// Stops any running drain first so only one drain runs from the current gauge.
		StopCoroutine("TaskGuageResetAnimation");
		StartCoroutine("TaskGuageResetAnimation");
	}
}
