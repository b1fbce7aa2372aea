/*
 * Runs the booster tutorial animations around the steering button group. Each Play method moves
 * trSteeringBtn's grandparent under tutorialPanel and restarts the pulse tween. Steps 2, 4, 6 and
 * 7 also install a routine that Update calls every frame. The matching Stop method moves the group
 * back under oriParent, clears the routine and resets scales, the gauge and the labels. Each
 * routine is a small state machine on playStep, timed in unscaled seconds so it also runs while
 * the game is paused.
 */
using UnityEngine;

public class DalligoTutorialStreeringButton : MonoBehaviour
{
	public GameObject go;
	public Transform trSteeringBtn;
	public Transform trUIObject;
	public Transform trHudSprite;
	public HudFollowTarget hudfollowTarget;
	public BoosterButtonLogic	boosterBtn;
	public TweenScale tweenSacleSteeringBtn;
	public Transform	oriParent;
	public Transform	tutorialPanel;
	
	/// <summary>
	/// Routine that Update calls once per frame; null means no tutorial animation is running.
	/// </summary>
	delegate void delegatePlayFunction();
	delegatePlayFunction	delegateCurPlayFunction;	
	/// <summary>
	/// Seconds spent in the current playStep, counted with Time.unscaledDeltaTime.
	/// </summary>
	float playTime;
	/// <summary>
	/// State inside the active routine; every Play and Stop method sets it back to 0.
	/// </summary>
	int playStep;
	
	void Update()
	{
		if(delegateCurPlayFunction != null)
		{
			delegateCurPlayFunction();
		}
	}
	public void     SetActive(bool isActive)
	{
		go.SetActive(isActive);
	}
	
	public void     PlayAniTutorialBoosterStep2()
	{
		playStep = 0;
		playTime = 0;
		
		// Moves the grandparent, so the whole button group shows on the tutorial panel, not only
		// the button.
		trSteeringBtn.parent.parent = tutorialPanel;
		
		// Turning the object off and then on makes its components run OnDisable and OnEnable again
		// after the reparenting.
		trSteeringBtn.gameObject.SetActive(false);
		trSteeringBtn.gameObject.SetActive(true);	//보스 리로드 효과
		tweenSacleSteeringBtn.enabled = true;
		tweenSacleSteeringBtn.PlayForward();
		
		delegateCurPlayFunction = UpdateAniTutorialBoosterStep2;
	}
	
	public void     StopAniTutorialBoosterStep2()
	{
		playStep = 0;
		playTime = 0;
		
		trSteeringBtn.parent.parent = oriParent;
		
		trSteeringBtn.gameObject.SetActive(false);
		trSteeringBtn.gameObject.SetActive(true);
		tweenSacleSteeringBtn.enabled = false;
		trSteeringBtn.localScale = Vector3.one;
		// Hides the flying sprite and restores the 1.2 target scale, in case the routine was
		// stopped mid-flight.
		trHudSprite.localScale = Vector3.zero;
		trUIObject.localScale = new Vector3(1.2f , 1.2f , 1.0f);
		RunCarLogic.self.boosterGuageWindowLogic.SetGaugeForTutorial(0);

		delegateCurPlayFunction = null;
	}
	
	/// <summary>
	/// Loop: wait 0.5 s, fill the gauge and play a voice and an item sound, fly trHudSprite from
	/// the HUD follow point to trUIObject, shrink it away, hold 1 s, empty the gauge, and start
	/// again until stopped.
	/// </summary>
	void     UpdateAniTutorialBoosterStep2()
	{
		if(playStep == 0)
		{	//딜레이
			if(playTime > 0.5f)
			{
				 playStep++;
				 playTime = 0;
			}
			else
			{
				playTime += Time.unscaledDeltaTime;
			}
		}
		else if(playStep == 1)
		{	//게이지 채우고 부스터 아이템획득연출 시작
			RunCarLogic.self.boosterGuageWindowLogic.ChargeGuage();
			SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOVOICE, 7);
			
			Vector3 worldPoint = hudfollowTarget.GetPosition();
			trHudSprite.position = worldPoint;
			SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 3);
			playStep++;
			playTime = 0;
		}
		else if(playStep == 2)
		{	//스프라이트 이동
			// Each lerp closes a fraction of the remaining gap per frame: at 60 fps that is about
			// 6.7% here and about 17% in the next state.
			trHudSprite.position = Vector3.Lerp(trHudSprite.position, trUIObject.position, Time.unscaledDeltaTime * 4);
			trHudSprite.localScale = Vector3.Lerp(trHudSprite.localScale, Vector3.one, Time.unscaledDeltaTime * 15);
			if(playTime > 0.2f)
			{
				 playStep++;
				 playTime = 0;
			}
			else
			{
				playTime += Time.unscaledDeltaTime;
			}
		}
		else if(playStep == 3)
		{	//스프라이트 도착해서 사라짐
			trHudSprite.position = Vector3.Lerp(trHudSprite.position, trUIObject.position, Time.unscaledDeltaTime * 10);
			trHudSprite.localScale = Vector3.Lerp(trHudSprite.localScale, Vector3.zero, Time.unscaledDeltaTime * 6);
			// A lerp never lands exactly, so arrival means a distance under 0.02, and the sprite
			// is then hidden outright.
			if(Vector3.Distance(trHudSprite.position, trUIObject.position) < 0.02f)
			{
				trHudSprite.localScale = Vector3.zero;
				trUIObject.localScale = new Vector3(1.2f , 1.2f , 1.0f);
				playStep++;
			}
		}
		else if(playStep == 4)
		{
			if(playTime > 1f)
			{
				RunCarLogic.self.boosterGuageWindowLogic.SetGaugeForTutorial(0);
				playStep = 0;
				playTime = 0;
			}
			else
			{
				playTime += Time.unscaledDeltaTime;
			}
		}
	}
	
	public void     PlayAniTutorialBoosterStep3()
	{
		playStep = 0;
		playTime = 0;
		
		trSteeringBtn.parent.parent = tutorialPanel;
		
		trSteeringBtn.gameObject.SetActive(false);
		trSteeringBtn.gameObject.SetActive(true);	//보스 리로드 효과
		tweenSacleSteeringBtn.enabled = true;
		// Reset rewinds the tween so the pulse starts from its beginning; steps 2, 6 and 8 call
		// PlayForward without it.
		tweenSacleSteeringBtn.Reset();
		tweenSacleSteeringBtn.PlayForward();
	}
	
	public void     StopAniTutorialBoosterStep3()
	{
		playStep = 0;
		playTime = 0;
		
		trSteeringBtn.parent.parent = oriParent;
		
		trSteeringBtn.gameObject.SetActive(false);
		trSteeringBtn.gameObject.SetActive(true);
		tweenSacleSteeringBtn.enabled = false;
		trSteeringBtn.localScale = Vector3.one;
	}
	
	public void     PlayAniTutorialBoosterStep4()
	{
		playStep = 0;
		playTime = 0;
		
		trSteeringBtn.parent.parent = tutorialPanel;
		
		trSteeringBtn.gameObject.SetActive(false);
		trSteeringBtn.gameObject.SetActive(true);	//보스 리로드 효과
		tweenSacleSteeringBtn.enabled = true;
		tweenSacleSteeringBtn.Reset();
		tweenSacleSteeringBtn.PlayForward();
		
		delegateCurPlayFunction = UpdateAniTutorialBoosterStep4;
	}
	
	public void     StopAniTutorialBoosterStep4()
	{
		playStep = 0;
		playTime = 0;
		
		trSteeringBtn.parent.parent = oriParent;
		
		trSteeringBtn.gameObject.SetActive(false);
		trSteeringBtn.gameObject.SetActive(true);
		tweenSacleSteeringBtn.enabled = false;
		trSteeringBtn.localScale = Vector3.one;
		// Restores full opacity, because the blinking routine may be stopped while the slider is
		// hidden.
		boosterBtn.slider.alpha = 1;
		
		delegateCurPlayFunction = null;
	}
	
	void     UpdateAniTutorialBoosterStep4()
	{
		if(playStep == 0)
		{	//딜레이
			if(playTime > 0.5f)
			{
				 playStep++;
				 playTime = 0;
			}
			else
			{
				playTime += Time.unscaledDeltaTime;
			}
		}
		else if(playStep == 1)
		{
			// After the delay, the slider blinks on a cycle of about one second: hidden while
			// playTime is 0.5 or less, shown after that, and playTime wraps to 0 once it passes 1.
			boosterBtn.slider.alpha = (playTime > 0.5f) ? 1 : 0;
			if(playTime > 1)
			{
				playTime = 0;
			}
			else
			{
				playTime += Time.unscaledDeltaTime;
			}
		}
	}
	
	public void     PlayAniTutorialBoosterStep6()
	{
		playStep = 0;
		playTime = 0;
		
		trSteeringBtn.parent.parent = tutorialPanel;
		
		trSteeringBtn.gameObject.SetActive(false);
		trSteeringBtn.gameObject.SetActive(true);	//보스 리로드 효과
		tweenSacleSteeringBtn.enabled = true;
		tweenSacleSteeringBtn.PlayForward();
		
		delegateCurPlayFunction = UpdateAniTutorialBoosterStep6;
	}
	
	public void     StopAniTutorialBoosterStep6()
	{
		playStep = 0;
		playTime = 0;
		
		trSteeringBtn.parent.parent = oriParent;
		
		trSteeringBtn.gameObject.SetActive(false);
		trSteeringBtn.gameObject.SetActive(true);
		tweenSacleSteeringBtn.enabled = false;
		trSteeringBtn.localScale = Vector3.one;
		trHudSprite.localScale = Vector3.zero;
		trUIObject.localScale = new Vector3(1.2f , 1.2f , 1.0f);
		// Leaves the gauge at 29 and the label at 1, the same values the routine returns to at the
		// end of each loop.
		RunCarLogic.self.boosterGuageWindowLogic.SetGaugeForTutorial(29);
		RunMainLogic.self.SetBoosterLabelForTutorial(1);
		
		delegateCurPlayFunction = null;
	}
	
	/// <summary>
	/// Like step 2, but it sets the booster label to 2 while the gauge is full and takes one point
	/// off the gauge. After the flight it returns the gauge to 29 and the label to 1.
	/// </summary>
	void     UpdateAniTutorialBoosterStep6()
	{
		if(playStep == 0)
		{	//딜레이
			if(playTime > 0.5f)
			{
				 playStep++;
				 playTime = 0;
			}
			else
			{
				playTime += Time.unscaledDeltaTime;
			}
		}
		else if(playStep == 1)
		{	//게이지 채우고 부스터 아이템획득연출 시작
			RunCarLogic.self.boosterGuageWindowLogic.ChargeGuage();
			RunMainLogic.self.SetBoosterLabelForTutorial(2);
			
			Vector3 worldPoint = hudfollowTarget.GetPosition();
			trHudSprite.position = worldPoint;
			SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 3);
			playStep++;
			playTime = 0;
		}
		else if(playStep == 2)
		{// 1 차감
			// This state lasts one frame, so exactly one point is taken off.
			RunCarLogic.self.boosterGuageWindowLogic.SetGaugeForTutorial(RunCarLogic.self.boosterGuageWindowLogic.GaugeValue - 1);
			playStep++;
			playTime = 0;
		}
		else if(playStep == 3)
		{	//스프라이트 이동
			trHudSprite.position = Vector3.Lerp(trHudSprite.position, trUIObject.position, Time.unscaledDeltaTime * 4);
			trHudSprite.localScale = Vector3.Lerp(trHudSprite.localScale, Vector3.one, Time.unscaledDeltaTime * 15);
			if(playTime > 0.2f)
			{
				 playStep++;
				 playTime = 0;
			}
			else
			{
				playTime += Time.unscaledDeltaTime;
			}
		}
		else if(playStep == 4)
		{	//스프라이트 도착해서 사라짐
			trHudSprite.position = Vector3.Lerp(trHudSprite.position, trUIObject.position, Time.unscaledDeltaTime * 10);
			trHudSprite.localScale = Vector3.Lerp(trHudSprite.localScale, Vector3.zero, Time.unscaledDeltaTime * 6);
			if(Vector3.Distance(trHudSprite.position, trUIObject.position) < 0.02f)
			{
				trHudSprite.localScale = Vector3.zero;
				trUIObject.localScale = new Vector3(1.2f , 1.2f , 1.0f);
				playStep++;
			}
		}
		else if(playStep == 5)
		{	// 다시 29% 로 고정
			if(playTime > 1f)
			{
				RunCarLogic.self.boosterGuageWindowLogic.SetGaugeForTutorial(29);
				RunMainLogic.self.SetBoosterLabelForTutorial(1);
				playStep = 0;
				playTime = 0;
			}
			else
			{
				playTime += Time.unscaledDeltaTime;
			}
		}
	}
	
	public void     PlayAniTutorialBoosterStep7()
	{
		playStep = 0;
		playTime = 0;
		
		trSteeringBtn.parent.parent = tutorialPanel;
		
		trSteeringBtn.gameObject.SetActive(false);
		trSteeringBtn.gameObject.SetActive(true);	//보스 리로드 효과
		tweenSacleSteeringBtn.enabled = true;
		tweenSacleSteeringBtn.PlayForward();
		
		delegateCurPlayFunction = UpdateAniTutorialBoosterStep7;
	}
	
	public void     StopAniTutorialBoosterStep7()
	{
		playStep = 0;
		playTime = 0;
		
		trSteeringBtn.parent.parent = oriParent;
		
		trSteeringBtn.gameObject.SetActive(false);
		trSteeringBtn.gameObject.SetActive(true);
		tweenSacleSteeringBtn.enabled = false;
		trSteeringBtn.localScale = Vector3.one;
		// Leaves the gauge at 11, the floor the routine counts down to.
		RunCarLogic.self.boosterGuageWindowLogic.SetGaugeForTutorial(11);
		
		delegateCurPlayFunction = null;
	}
	
	/// <summary>
	/// Loop: wait 0.5 s, set the gauge to 40, take it down one point at a time to 11, and start
	/// over.
	/// </summary>
	void     UpdateAniTutorialBoosterStep7()
	{
		// Read on every frame, so a change in the gauge's split time applies at the next point.
		float spliteTime = RunCarLogic.self.boosterGuageWindowLogic.GetSpliteTimeForTutorial();
		
		if(playStep == 0)
		{	//딜레이
			if(playTime > 0.5f)
			{
				 playStep++;
				 playTime = 0;
			}
			else
			{
				playTime += Time.unscaledDeltaTime;
			}
		}
		else if(playStep == 1)
		{	//게이지 채우고 부스터 아이템획득연출 시작
			RunCarLogic.self.boosterGuageWindowLogic.SetGaugeForTutorial(40);
			playStep++;
			playTime = 0;
		}
		else if(playStep == 2)
		{// 1 차감
			if(playTime >= spliteTime)
			{
				RunCarLogic.self.boosterGuageWindowLogic.SetGaugeForTutorial(RunCarLogic.self.boosterGuageWindowLogic.GaugeValue - 1);
				playTime = 0;
			}
			else
			{
				// playTime runs at twice real speed, so each point takes at least half of
				// spliteTime: with spliteTime 0.1 the fall from 40 to 11 is 29 points of at least
				// 0.05 s each.
				playTime += Time.unscaledDeltaTime * 2;
			}
			
			// Checked on every frame of this state, so the loop restarts as soon as the gauge is
			// 11 or less.
			if(RunCarLogic.self.boosterGuageWindowLogic.GaugeValue <= 11)
			{
				playStep = 0;
				playTime = 0;
			}
		}
	}
	
	/// <summary>
	/// Mirrors step 3 but does not rewind the tween, and installs no per-frame routine.
	/// </summary>
	public void     PlayAniTutorialBoosterStep8()
	{
		playStep = 0;
		playTime = 0;
		
		trSteeringBtn.parent.parent = tutorialPanel;
		
		trSteeringBtn.gameObject.SetActive(false);
		trSteeringBtn.gameObject.SetActive(true);	//보스 리로드 효과
		tweenSacleSteeringBtn.enabled = true;
		tweenSacleSteeringBtn.PlayForward();
	}
	
	public void     StopAniTutorialBoosterStep8()
	{
		playStep = 0;
		playTime = 0;
		
		trSteeringBtn.parent.parent = oriParent;
		
		trSteeringBtn.gameObject.SetActive(false);
		trSteeringBtn.gameObject.SetActive(true);
		tweenSacleSteeringBtn.enabled = false;
		trSteeringBtn.localScale = Vector3.one;
	}
}
