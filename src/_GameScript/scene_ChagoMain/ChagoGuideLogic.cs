/*
 * Runs the tutorial overlays for the performance, skill and car-look upgrade screens as a chain of
 * numbered steps. InitGuide fills a list of step handlers, and ShowGuide calls the handler for a
 * step with true to show its comment box, its arrow and any animation on the matching helper. A
 * handler called with false hides that step's UI and asks ChagoMainLogic for the next step, so the
 * chain advances one step per dismissal. Two step values are kept apart: the step whose UI is on
 * screen, and the tutorial step set by callers, which other scripts check. Most steps ignore
 * dismissal for 0.8 seconds after they appear, so one tap cannot skip several steps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChagoGuideLogic : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so any script that reads it must run after this object has awoken.
	/// </summary>
	public static ChagoGuideLogic self;
	public Transform trComment;
	public UISprite spriteCommentBG;
	public UILabel labelComment;
	public GameObject objectNextBtn;
	public Transform trNextBtnLabel;
	public UISprite spriteBG;

	public Transform trArrowSprite;
	public TweenPosition tweenPosArrowSprite;

	public ChagoGuideUpgradePerformanceLogic guideUpgradePerformance;
	public ChagoGuideUpgradeCarLookLogic guideUpgradeCarLook;
	public ChagoGuideUpgradeSkillLogic guideUpgradeSkill;

	delegate void delegateChagoGuide(bool isShow);

	/// <summary>
	/// Position in this list is the mapping from a GUIDE_STEP value to its handler: value n calls
	/// entry n-1. The order of the Add calls in InitGuide must therefore match the enum's
	/// numbering.
	/// </summary>
	List<delegateChagoGuide> delegateGuideList = new List<delegateChagoGuide>();

	/// <summary>
	/// The step whose UI is on screen. HideGuide uses it to find the handler to dismiss, and each
	/// handler's hide branch resets it to NONE.
	/// </summary>
	GUIDE_STEP curShowGuideStep;
	/// <summary>
	/// The tutorial step that callers set, advance and clear. Nothing in this class changes it
	/// while a step is shown or hidden.
	/// </summary>
	GUIDE_STEP curGuideStep;

	/// <summary>
	/// While false, the hide branches of delayed steps return early without dismissing. Update sets
	/// it back to true once waitTime passes 0.8 seconds.
	/// </summary>
	bool isEnableTouch = true;
	float waitTime;

	public GUIDE_STEP CurShowGuideStep
	{
		get{ return curShowGuideStep; }
	}

	public GUIDE_STEP CurGuideStep
	{
		get{ return curGuideStep; }
	}

	void Awake()
	{
		self = this;

		curShowGuideStep = GUIDE_STEP.NONE;
		curGuideStep = GUIDE_STEP.NONE;
	}

	/// <summary>
	/// Uses unscaled time so the touch delay still runs out when Time.timeScale is 0, for example
	/// while the game is paused.
	/// </summary>
	void Update ()
	{
		if(!isEnableTouch)
		{
			waitTime += Time.unscaledDeltaTime;
			if(waitTime > 0.8f)
			{
				isEnableTouch = true;
			}
		}
	}

	/// <summary>
	/// Registers the 19 handlers in the order the enum numbers them (8 performance, 5 skill, 6 car
	/// look), then resets both step values and the touch delay.
	/// </summary>
	public void InitGuide()
	{
		delegateGuideList.Add(GuideUpgradePerformance1);
		delegateGuideList.Add(GuideUpgradePerformance2);
		delegateGuideList.Add(GuideUpgradePerformance3);
		delegateGuideList.Add(GuideUpgradePerformance4);
		delegateGuideList.Add(GuideUpgradePerformance5);
		delegateGuideList.Add(GuideUpgradePerformance6);
		delegateGuideList.Add(GuideUpgradePerformance7);
		delegateGuideList.Add(GuideUpgradePerformance8);
		delegateGuideList.Add(GuideUpgradeSkill1);
		delegateGuideList.Add(GuideUpgradeSkill2);
		delegateGuideList.Add(GuideUpgradeSkill3);
		delegateGuideList.Add(GuideUpgradeSkill4);
		delegateGuideList.Add(GuideUpgradeSkill5);
		delegateGuideList.Add(GuideUpgradeCarLook1);
		delegateGuideList.Add(GuideUpgradeCarLook2);
		delegateGuideList.Add(GuideUpgradeCarLook3);
		delegateGuideList.Add(GuideUpgradeCarLook4);
		delegateGuideList.Add(GuideUpgradeCarLook5);
		delegateGuideList.Add(GuideUpgradeCarLook6);

		curShowGuideStep = GUIDE_STEP.NONE;
		curGuideStep = GUIDE_STEP.NONE;
		waitTime = 0.0f;
		isEnableTouch = true;
	}

	/// <summary>
	/// Starts the 0.8 second window during which the current step cannot be dismissed.
	/// </summary>
	void SetTouchBtnDelay()
	{
		waitTime = 0.0f;
		isEnableTouch = false;
	}

	/// <summary>
	/// The enum value is used as a one-based index. Values above the list count are ignored, so
	/// nothing is shown for them.
	/// </summary>
	public void ShowGuide(GUIDE_STEP step)
	{
		int stepIndex = (int)step;
		if(stepIndex <= delegateGuideList.Count)
		{
			curShowGuideStep = step;
			delegateGuideList[stepIndex-1](true);
		}
	}

	/// <summary>
	/// Dismisses whichever step is shown. While a delayed step is still in its 0.8 second window,
	/// the handler returns early, the step stays on screen and curShowGuideStep is left unchanged.
	/// </summary>
	public void HideGuide()
	{
		delegateGuideList[(int)curShowGuideStep-1](false);
	}

	public void SetGuideStep(GUIDE_STEP step)
	{
		curGuideStep = step;
	}

	/// <summary>
	/// Adds one to the raw enum value, so it relies on the steps being numbered one after another.
	/// </summary>
	public void MoveNextGuideStep()
	{
		curGuideStep = (GUIDE_STEP)((int)curGuideStep + 1);
	}

	public void ClearGuideStep()
	{
		curGuideStep = GUIDE_STEP.NONE;
	}

	/// <summary>
	/// Places the comment box at yPos, sizes its background to height, and puts the next-button
	/// label below the box. bgAlpha sets how strongly the full-screen background covers the scene.
	/// </summary>
	void ShowComment(string comment, float yPos, int height, float bgAlpha, bool isShowNextBtn)
	{
		Vector3 pos = trComment.localPosition;
		pos.y = yPos;
		trComment.localPosition = pos;

		spriteCommentBG.height = height;

		Vector3 nextBtnPos = trNextBtnLabel.localPosition;
		// Puts the label 20 units below the box's lower edge. For example, yPos 200 and height 220
		// give 200 - (110 + 20) = 70, and yPos -380 gives -510.
		nextBtnPos.y = yPos - ((height*0.5f) + 20.0f);
		trNextBtnLabel.localPosition = nextBtnPos;

		labelComment.text = comment;

		spriteBG.alpha = bgAlpha;

		trComment.gameObject.SetActive(true);
		objectNextBtn.SetActive(isShowNextBtn);
		spriteBG.gameObject.SetActive(true);
	}

	void HideComment()
	{
		trComment.gameObject.SetActive(false);
		objectNextBtn.SetActive(false);
		spriteBG.gameObject.SetActive(false);
	}

	/// <summary>
	/// Moves the arrow onto a world-space target, then makes it bob 40 units upward from a point
	/// offset from that target.
	/// </summary>
	void ShowArrow(Vector3 arrowWorldPos, Vector3 offset)
	{
		trArrowSprite.position = arrowWorldPos;
		// The world position has to be set first so that localPosition already reflects the target
		// before the offset is added.
		Vector3 pos = trArrowSprite.localPosition + offset;
		tweenPosArrowSprite.from = pos;
		pos.y += 40.0f;
		tweenPosArrowSprite.to = pos;

		trArrowSprite.gameObject.SetActive(true);
	}

	void HideArrow()
	{
		trArrowSprite.gameObject.SetActive(false);
	}

	// 퍼포먼스 튜토리얼 설명
	public void GuideUpgradePerformance1(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradePerformance1");
			ShowComment(comment, 200.0f, 220, 1.0f, true);
		}
		else
		{
			// A dismiss that arrives within 0.8 seconds of the step appearing is dropped. The step
			// stays shown and the chain does not advance.
			if(!isEnableTouch)
				return;
		
			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();

			// Hands control back to ChagoMainLogic, which chooses what the next step shows.
			ChagoMainLogic.self.GuideUpgradePerformance2();
		}
	}

	// 속도 업그레이드 설명
	public void GuideUpgradePerformance2(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradePerformance2");
			ShowComment(comment, 200.0f, 220, 1.0f, true);

			guideUpgradePerformance.PlayAniGuideUpgradePerformance2();
		}
		else
		{
			if(!isEnableTouch)
				return;

			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();

			guideUpgradePerformance.StopAniGuideUpgradePerformance2();
			ChagoMainLogic.self.GuideUpgradePerformance3();
		}
	}

	// 가속 강화 설명
	public void GuideUpgradePerformance3(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradePerformance3");
			ShowComment(comment, 200.0f, 220, 1.0f, true);

			guideUpgradePerformance.PlayAniGuideUpgradePerformance3();
		}
		else
		{
			if(!isEnableTouch)
				return;
		
			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();

			guideUpgradePerformance.StopAniGuideUpgradePerformance3();
			ChagoMainLogic.self.GuideUpgradePerformance4();
		}
	}

	// 속도 증가 설명 팝업표시
	public void GuideUpgradePerformance4(bool isActive)
	{
		// This step starts no touch delay and its hide branch has no isEnableTouch check. It also
		// shows no next button, so it is dismissed as soon as HideGuide is called.
		if(isActive)
		{
			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradePerformance4");
			ShowComment(comment, 200.0f, 220, 1.0f, false);
			ShowArrow(guideUpgradePerformance.trSpeedOpenButton.position, new Vector3(0.0f,50.0f,0.0f));

			guideUpgradePerformance.PlayAniGuideUpgradePerformance4();
		}
		else
		{
			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();
			HideArrow();
			guideUpgradePerformance.StopAniGuideUpgradePerformance4();

			ChagoMainLogic.self.GuideUpgradePerformance5();
		}
	}

	// 1레벨 강화 설명
	public void GuideUpgradePerformance5(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradePerformance5");
			// The low background alpha leaves the screen behind mostly visible while the box sits
			// near the bottom of the screen.
			ShowComment(comment, -380.0f, 220, 0.04f, true);
		}
		else
		{
			if(!isEnableTouch)
				return;
	
			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();

			ChagoMainLogic.self.GuideUpgradePerformance6();
		}
	}

	// 업그레이드 버튼 소개
	public void GuideUpgradePerformance6(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradePerformance6");
			ShowComment(comment, -380.0f, 220, 0.04f, true);
			ShowArrow(guideUpgradePerformance.trSpeedUpgradeButton.position, new Vector3(0.0f,50.0f,0.0f));
		}
		else
		{
			if(!isEnableTouch)
				return;

			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();
			HideArrow();

			ChagoMainLogic.self.GuideUpgradePerformance7();
		}
	}

	// 업그레이드 고속강화 버튼 소개
	public void GuideUpgradePerformance7(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradePerformance7");
			ShowComment(comment, -380.0f, 220, 0.04f, true);
			ShowArrow(guideUpgradePerformance.trSpeedRapidUpgradeButton.position, new Vector3(0.0f,50.0f,0.0f));
		}
		else
		{
			if(!isEnableTouch)
				return;

			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();
			HideArrow();

			ChagoMainLogic.self.GuideUpgradePerformance8();
		}
	}

	// 고속강화 설명
	public void GuideUpgradePerformance8(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradePerformance8");
			ShowComment(comment, -380.0f, 220, 0.04f, true);
		}
		else
		{
			if(!isEnableTouch)
				return;
		
			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();

			ChagoMainLogic.self.GuideUpgradePerformanceFinish();
		}
	}

	// 스킬 튜토리얼 설명
	public void GuideUpgradeSkill1(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradeSkill1");
			ShowComment(comment, -380.0f, 220, 1.0f, true);
		}
		else
		{
			if(!isEnableTouch)
				return;

			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();

			ChagoMainLogic.self.GuideUpgradeSkill2();
		}
	}

	// 버튼 선택
	public void GuideUpgradeSkill2(bool isActive)
	{
		// Like the speed-open step, this step has no touch delay and no next button. It ends when
		// the skill tab is clicked during UPGRADE_SKILL_STEP3, which calls HideGuide.
		if(isActive)
		{
			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradeSkill2");
			ShowComment(comment, -380.0f, 220, 0.04f, false);
			ShowArrow(guideUpgradeSkill.trSkillTab.position, new Vector3(0.0f,50.0f,0.0f));

			guideUpgradeSkill.PlayAniGuideUpgradeSkill2();
		}
		else
		{
			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();
			HideArrow();
			guideUpgradeSkill.StopAniGuideUpgradeSkill2();

			ChagoMainLogic.self.GuideUpgradeSkill3();
		}
	}

	// 최대 장착 설명
	public void GuideUpgradeSkill3(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradeSkill3");
			ShowComment(comment, -380.0f, 220, 0.04f, true);
		}
		else
		{
			if(!isEnableTouch)
				return;
	
			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();

			ChagoMainLogic.self.GuideUpgradeSkill4();
		}
	}

	// 업그레이드 버튼 소개
	public void GuideUpgradeSkill4(bool isActive)
	{
		// This step shows a next button but starts no touch delay, so its hide branch dismisses
		// immediately.
		if(isActive)
		{
			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradeSkill4");
			ShowComment(comment, -380.0f, 220, 0.04f, true);
			ShowArrow(guideUpgradeSkill.trSkillUpgradeButton.position, new Vector3(0.0f,50.0f,0.0f));
		}
		else
		{
			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();
			HideArrow();

			ChagoMainLogic.self.GuideUpgradeSkill5();
		}
	}

	// 설정 완료 설명
	public void GuideUpgradeSkill5(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradeSkill5");
			ShowComment(comment, -380.0f, 220, 0.04f, true);
		}
		else
		{
			if(!isEnableTouch)
				return;

			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();

			ChagoMainLogic.self.GuideUpgradeSkillFinish();
		}
	}

	// 모양 업그레이드 튜토리얼 설명
	public void GuideUpgradeCarLook1(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();
			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradeCarLook1");
			ShowComment(comment, 420.0f, 220, 1.0f, true);
		}
		else
		{
			if(!isEnableTouch)
				return;

			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();

			ChagoMainLogic.self.GuideUpgradeCarLook2();
		}
	}

	// 모양 다음 버튼 설명
	public void GuideUpgradeCarLook2(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradeCarLook2");
			ShowComment(comment, 420.0f, 220, 1.0f, false);
			ShowArrow(guideUpgradeCarLook.trRightArrowBtn.position, new Vector3(0.0f,50.0f,0.0f));

			guideUpgradeCarLook.PlayAniGuideUpgradeCarLook2();
		}
		else
		{
			if(!isEnableTouch)
				return;

			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();
			HideArrow();
			guideUpgradeCarLook.StopAniGuideUpgradeCarLook2();

			ChagoMainLogic.self.GuideUpgradeCarLook3();
		}
	}

	// 모양 강화 버튼 설명 팝업표시
	public void GuideUpgradeCarLook3(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradeCarLook3");
			// The box is taller here, which lowers the next-button label to 420 - (130 + 20) =
			// 270.
			ShowComment(comment, 420.0f, 260, 1.0f, false);
			ShowArrow(guideUpgradeCarLook.trUpgradeBtn.position, new Vector3(0.0f,50.0f,0.0f));

			guideUpgradeCarLook.PlayAniGuideUpgradeCarLook3();
		}
		else
		{
			if(!isEnableTouch)
				return;

			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();
			HideArrow();
			guideUpgradeCarLook.StopAniGuideUpgradeCarLook3();

			ChagoMainLogic.self.GuideUpgradeCarLook4();
		}
	}

	// 1레벨 강화 설명
	public void GuideUpgradeCarLook4(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradeCarLook4");
			ShowComment(comment, 420.0f, 220, 0.04f, true);
		}
		else
		{
			if(!isEnableTouch)
				return;

			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();

			ChagoMainLogic.self.GuideUpgradeCarLook5();
		}
	}

	// 이동 버튼 설명
	public void GuideUpgradeCarLook5(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradeCarLook5");
			ShowComment(comment, 420.0f, 220, 0.04f, true);
		}
		else
		{
			if(!isEnableTouch)
				return;

			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();

			ChagoMainLogic.self.GuideUpgradeCarLook6();
		}
	}

	// 둘러보기 설명
	public void GuideUpgradeCarLook6(bool isActive)
	{
		if(isActive)
		{
			SetTouchBtnDelay();

			string comment = AppGlobal.GetLocalizeStringByKey("GuideUpgradeCarLook6");
			ShowComment(comment, 420.0f, 220, 0.04f, true);
		}
		else
		{
			if(!isEnableTouch)
				return;

			curShowGuideStep = GUIDE_STEP.NONE;
			HideComment();

			ChagoMainLogic.self.GuideUpgradeCarLookFinish();
		}
	}
}
