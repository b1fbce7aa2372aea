/*
 * Runs an in-game tutorial and a separate random box guide as tooltip overlays on top of the race.
 * InitTutorial fills a list of show/hide handlers in a fixed order. ShowTutorial uses a
 * TUTORIAL_STEP's numeric value as the index into that list, calls the handler with true and
 * remembers the step. HideTutorial calls the same handler with false, or hides the random box
 * guide first if it is up. Most handlers pause the game with SetTimeScale(0) on show and call
 * RestoreToOldTimeScale on hide, and many hand control back to RunMainLogic or RunCarLogic to
 * start the next step. Handlers that call SetTouchBtnDelay ignore hide requests until Update,
 * running on unscaled time, has counted past 0.8 seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// 튜토리얼을 구현하는 스크립트
public class DalligoTooltipWindowLogic : MonoBehaviour
{
  // Static member
  public static DalligoTooltipWindowLogic self;

  // Public member
  public Transform trComment;
  public UISprite spriteCommentBG;
  public UILabel labelComment;
  public GameObject objectNextBtn;
  public Transform trNextBtnLabel;
  /// <summary>
  /// Full-screen background whose alpha ShowComment sets on each call: 1 for most steps, 0.04 for
  /// the second pit-in step.
  /// </summary>
  public UISprite spriteBG;
  public Transform trArrowSprite;
  /// <summary>
  /// ShowArrow rewrites this tween's from and to on every call, so its own serialized endpoints are
  /// overwritten.
  /// </summary>
  public TweenPosition tweenPosArrowSprite;
  public GameObject objectTutorialWing;
  public DalligoTutorialStreeringButton objectTutorialStreeringBtn;
  public GameObject objectTutorialEnergy;
  public DalligoTutorialEnergyLogic objectTutorialEnergyWindow;
  public DalligoTutorialEventLogic objectTutorialEventWindow;
  public GameObject objectTutorialKlaxon;
  public DalligoTutorialKlaxonButton objectTutorialKlaxonBtn;
  public DalligoTutorialPitinLogic objectTutorialPitinWindow;
  public GameObject objectTutorialRandomBox;
  /// <summary>
  /// Last step passed to ShowTutorial; HideTutorial indexes the handler list with it, so a hide
  /// always reaches the handler of the most recently shown step.
  /// </summary>
  private TUTORIAL_STEP curTutorialStep;
  /// <summary>
  /// Raised by ShowTutorial and by each handler's show branch, cleared by each hide branch that
  /// actually runs; read from outside through IsShowTutorial.
  /// </summary>
  private bool isShowTutorial = false;
  /// <summary>
  /// While set, HideTutorial routes to HideRandomBoxGuide instead of the current tutorial step's
  /// handler.
  /// </summary>
  private bool isShowRandomBoxGuide = false;

  /// <summary>
  /// Unscaled seconds since SetTouchBtnDelay last ran; only advanced while touch is locked.
  /// </summary>
  private float waitTime = 0f;
  /// <summary>
  /// False during the post-show lock; hide branches guarded by it return without doing anything.
  /// </summary>
  private bool isEnableTouch = true;

  /// <summary>
  /// One handler per tutorial step: true shows the step's overlay, false tears it down.
  /// </summary>
  delegate void delegateDalligoTutorial(bool isShow);
  /// <summary>
  /// Order of entries defines the step-to-handler mapping: index 0 is TutorialSelectController, 1
  /// to 9 the booster steps, 10 to 11 energy, 12 to 17 event, 18 to 20 klaxon, 21 to 26 pit-in, 27
  /// TutorialFinish.
  /// </summary>
  private List<delegateDalligoTutorial> delegateTutorialList = new List<delegateDalligoTutorial>();

  // Public method
  public bool IsShowTutorial
  {
    // Lets other scripts check whether a tutorial step is on screen.
    get { return isShowTutorial; }
  }

  void Awake()
  {
    // Single-instance access point; the last instance to wake becomes self.
    self = this;
  }

  void Update()
  {
    // Counting uses Time.unscaledDeltaTime because the steps that lock touch also set the time
    // scale to 0, which would stop scaled time and keep the lock forever.
    if (isEnableTouch == false) {
      waitTime += Time.unscaledDeltaTime;
      // Strictly greater than 0.8, so a hide becomes possible on the first frame after 0.8
      // unscaled seconds have passed since SetTouchBtnDelay.
      if (waitTime > 0.8f)
        isEnableTouch = true;
    }
  }

  /// 튜토리얼 초기화
  public void InitTutorial()
  {
    // 'Controller 선택창'
    delegateTutorialList.Add(TutorialSelectController);
    // '아이템 사용 하기'
    delegateTutorialList.Add(TutorialBoosterStep1);
    delegateTutorialList.Add(TutorialBoosterStep2);
    delegateTutorialList.Add(TutorialBoosterStep3);
    delegateTutorialList.Add(TutorialBoosterStep4);
    delegateTutorialList.Add(TutorialBoosterStep5);
    delegateTutorialList.Add(TutorialBoosterStep6);
    delegateTutorialList.Add(TutorialBoosterStep7);
    delegateTutorialList.Add(TutorialBoosterStep8);
    delegateTutorialList.Add(TutorialBoosterStep9);
    // '에너지 충전 목표'
    delegateTutorialList.Add(TutorialEnergyStep1);
    delegateTutorialList.Add(TutorialEnergyStep2);
    // '기어보드와 이벤트 보드 살펴보기'
    delegateTutorialList.Add(TutorialEventStep1);
    delegateTutorialList.Add(TutorialEventStep2);
    delegateTutorialList.Add(TutorialEventStep3);
    delegateTutorialList.Add(TutorialEventStep4);
    delegateTutorialList.Add(TutorialEventStep5);
    delegateTutorialList.Add(TutorialEventStep6);
    // '클랙슨으로 소 피하기'
    delegateTutorialList.Add(TutorialHurdleAndKlaxonStep1);
    delegateTutorialList.Add(TutorialHurdleAndKlaxonStep2);
    delegateTutorialList.Add(TutorialHurdleAndKlaxonStep3);
    // '피팅으로 에너지 충전하기'
    delegateTutorialList.Add(TutorialPitinStep1);
    delegateTutorialList.Add(TutorialPitinStep2);
    delegateTutorialList.Add(TutorialPitinStep3);
    delegateTutorialList.Add(TutorialPitinStep4);
    delegateTutorialList.Add(TutorialPitinStep5);
    delegateTutorialList.Add(TutorialPitinStep6);
    // '튜토리얼 마치기'
    delegateTutorialList.Add(TutorialFinish);

    // Resets the flags, but the list itself is not cleared: a second call appends another 28
    // handlers after the first set, leaving indices 0 to 27 unchanged.
    isShowTutorial = false;
    isShowRandomBoxGuide = false;
    waitTime = 0f;
    isEnableTouch = true;
  }

  /// 버튼 클릭이 막히지 않도록 시간값 셋팅
  private void SetTouchBtnDelay()
  {
    // Restarts the lock from zero; calling it again while locked extends the wait to a fresh 0.8
    // seconds.
    waitTime = 0f;
    isEnableTouch = false;
  }

  /// 튜토리얼 보여주기
  public void ShowTutorial(TUTORIAL_STEP step)
  {
    // A step whose numeric value is not below the list count, including any step before
    // InitTutorial has run, is ignored and leaves curTutorialStep unchanged.
    int index = (int)step;
    if (index < delegateTutorialList.Count)
    {
      isShowTutorial = true;
      curTutorialStep = step;
      // The handler also sets isShowTutorial itself, so the flag is raised even when a handler is
      // invoked from elsewhere.
      delegateTutorialList[index](true);
    }
  }

  /// 튜토리얼 없애기
  public bool HideTutorial()
  {
    // Reports true on both paths, even when a touch lock made the handler or HideRandomBoxGuide
    // return without hiding anything.
    if (isShowRandomBoxGuide == true)
    {
      HideRandomBoxGuide();
      return true;
    }
    else
    {
      delegateTutorialList[(int)curTutorialStep](false);
      return true;
    }
  }

  #region 튜토리얼 - 툴팁 보여주기와 없애기
  /// 툴팁 보여주기
  private void ShowComment(string comment, float yPos, int height, float bgAlpha, bool isShowNextBtn)
  {
    // 툴팁의 위치 설정
    Vector3 pos = trComment.localPosition;
    // Only y changes; the tooltip keeps its x and z from the prefab.
    pos.y = yPos;
    trComment.localPosition = pos;

    // 툴팁 박스의 크기 설정
    spriteCommentBG.height = height;

    // '다음으로' 라벨의 위치는 밑에 고정
    Vector3 labelPos = trNextBtnLabel.localPosition;
    // Places the label 20 units below the box's bottom edge, assuming the box is centred on yPos;
    // with yPos 200 and height 220 this gives 200 - (110 + 20) = 70, and with -360 and 300 it
    // gives -530.
    labelPos.y = yPos - (height * 0.5f + 20f);
    trNextBtnLabel.localPosition = labelPos;

    labelComment.text = comment;
    // The background sprite is shown together with the tooltip, so every step that uses
    // ShowComment also gets a backdrop at this alpha.
    spriteBG.alpha = bgAlpha;

    trComment.gameObject.SetActive(true);
    objectNextBtn.SetActive(isShowNextBtn);
    spriteBG.gameObject.SetActive(true);
  }

  /// 툴팁 숨기기
  private void HideComment()
  {
    // Leaves the arrow alone; steps that used ShowArrow must also call HideArrow.
    trComment.gameObject.SetActive(false);
    objectNextBtn.SetActive(false);
    spriteBG.gameObject.SetActive(false);
  }

  /// 화살표 보여주기
  private void ShowArrow(Vector3 arrowWorldPos, Vector3 offset)
  {
    // Setting the world position first lets localPosition below be read in the arrow parent's
    // space, which is the space the tween works in.
    trArrowSprite.position = arrowWorldPos;
    Vector3 from = trArrowSprite.localPosition + offset;
    tweenPosArrowSprite.from = from;
    // The tween runs from target plus offset to 40 units above that; with offset (0, 50, 0) and a
    // local target y of L, the arrow moves between L + 50 and L + 90.
    from.y += 40f;
    tweenPosArrowSprite.to = from;
    trArrowSprite.gameObject.SetActive(true);
  }

  /// 화살표 숨기기
  private void HideArrow()
  {
    trArrowSprite.gameObject.SetActive(false);
  }
  #endregion
  // Private method
  #region 튜토리얼 - Controller 선택창
  private void TutorialSelectController(bool isActive)
  {
    if (isActive == true)
    {
      isShowTutorial = true;
      // Opens RunMainLogic's controller-choice window; this step neither pauses time nor shows a
      // tooltip.
      RunMainLogic.self.objectAskController.SetActive(true);
    }
    else
    {
      // Hiding only clears the flag; the controller window is not closed here.
      isShowTutorial = false;
    }
  }
  #endregion

  #region 튜토리얼 - '아이템 사용 하기'
  private void TutorialBoosterStep1(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      // Pauses the game under the tooltip; the matching RestoreToOldTimeScale runs only in the
      // hide branch once the touch lock has expired.
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialBooster1");
      ShowComment(msg, 200f, 220, 1f, true);
      objectTutorialWing.SetActive(true);
    }
    else
    {
      // A hide within 0.8 unscaled seconds of showing is dropped, and the overlay stays up until a
      // later hide call.
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        objectTutorialWing.SetActive(false);
        AppGlobal.self.RestoreToOldTimeScale();
      }
    }
  }

  private void TutorialBoosterStep2(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialBooster2");
      ShowComment(msg, 200f, 220, 1f, true);
      objectTutorialStreeringBtn.SetActive(true);
      objectTutorialStreeringBtn.PlayAniTutorialBoosterStep2();
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        objectTutorialStreeringBtn.StopAniTutorialBoosterStep2();
        objectTutorialStreeringBtn.SetActive(false);
        AppGlobal.self.RestoreToOldTimeScale();
        // Hands control back to RunMainLogic, which starts the next booster step after this
        // overlay is gone.
        RunMainLogic.self.TutorialBooster3();
      }
    }
  }

  private void TutorialBoosterStep3(bool isActive)
  {
    if (isActive == true)
    {
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialBooster3");
      // No next button and no touch lock here: the arrow points at the steering button, and the
      // hide branch runs on the first request.
      ShowComment(msg, 200f, 220, 1f, false);
      objectTutorialStreeringBtn.SetActive(true);
      objectTutorialStreeringBtn.PlayAniTutorialBoosterStep3();
      ShowArrow(objectTutorialStreeringBtn.trUIObject.position, new Vector3(0f, 50f, 0f));
    }
    else
    {
      isShowTutorial = false;
      HideComment();
      objectTutorialStreeringBtn.StopAniTutorialBoosterStep3();
      objectTutorialStreeringBtn.SetActive(false);
      HideArrow();
      AppGlobal.self.RestoreToOldTimeScale();
    }
  }

  private void TutorialBoosterStep4(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialBooster4");
      ShowComment(msg, 200f, 220, 1f, true);
      objectTutorialStreeringBtn.SetActive(true);
      objectTutorialStreeringBtn.PlayAniTutorialBoosterStep4();
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        objectTutorialStreeringBtn.StopAniTutorialBoosterStep4();
        objectTutorialStreeringBtn.SetActive(false);
        AppGlobal.self.RestoreToOldTimeScale();
      }
    }
  }

  private void TutorialBoosterStep5(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialBooster5");
      ShowComment(msg, 200f, 220, 1f, true);
      objectTutorialWing.SetActive(true);
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        objectTutorialWing.SetActive(false);
        AppGlobal.self.RestoreToOldTimeScale();
      }
    }
  }

  private void TutorialBoosterStep6(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialBooster6");
      ShowComment(msg, 200f, 220, 1f, true);
      objectTutorialStreeringBtn.SetActive(true);
      objectTutorialStreeringBtn.PlayAniTutorialBoosterStep6();
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        objectTutorialStreeringBtn.StopAniTutorialBoosterStep6();
        objectTutorialStreeringBtn.SetActive(false);
        AppGlobal.self.RestoreToOldTimeScale();
        // Closing this step changes the car's state in RunCarLogic rather than calling
        // RunMainLogic.
        RunCarLogic.self.SetStatusTutorialBoosterStep6();
      }
    }
  }

  private void TutorialBoosterStep7(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialBooster7");
      ShowComment(msg, 200f, 220, 1f, true);
      objectTutorialStreeringBtn.SetActive(true);
      objectTutorialStreeringBtn.PlayAniTutorialBoosterStep7();
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        objectTutorialStreeringBtn.StopAniTutorialBoosterStep7();
        objectTutorialStreeringBtn.SetActive(false);
        AppGlobal.self.RestoreToOldTimeScale();
        // RunMainLogic starts booster step 8, the second arrow-guided step, once this one has been
        // closed.
        RunMainLogic.self.TutorialBooster8();
      }
    }
  }

  private void TutorialBoosterStep8(bool isActive)
  {
    if (isActive == true)
    {
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialBooster8");
      // Taller box than earlier steps (260 instead of 220) with the same centre, so the next label
      // drops to 200 - (130 + 20) = 50.
      ShowComment(msg, 200f, 260, 1f, false);
      objectTutorialStreeringBtn.SetActive(true);
      objectTutorialStreeringBtn.PlayAniTutorialBoosterStep8();
      ShowArrow(objectTutorialStreeringBtn.trUIObject.position, new Vector3(0f, 50f, 0f));
    }
    else
    {
      isShowTutorial = false;
      HideComment();
      objectTutorialStreeringBtn.StopAniTutorialBoosterStep8();
      objectTutorialStreeringBtn.SetActive(false);
      HideArrow();
      AppGlobal.self.RestoreToOldTimeScale();
    }
  }

  private void TutorialBoosterStep9(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialBooster9");
      ShowComment(msg, 200f, 260, 1f, true);
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        AppGlobal.self.RestoreToOldTimeScale();
      }
    }
  }
  #endregion

  #region 튜토리얼 - '에너지 충전 목표'
  private void TutorialEnergyStep1(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialEnergy1");
      ShowComment(msg, 200f, 260, 1f, true);
      objectTutorialEnergyWindow.PlayAniTutorialEnergyStep1();
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        objectTutorialEnergyWindow.StopAniTutorialEnergyStep1();
        AppGlobal.self.RestoreToOldTimeScale();
        // Closing the first energy step asks RunMainLogic to start the second one.
        RunMainLogic.self.TutorialEnergy2();
      }
    }
  }

  private void TutorialEnergyStep2(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      // Enabled before the tooltip is shown and disabled in the hide branch before time is
      // restored.
      objectTutorialEnergy.SetActive(true);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialEnergy2");
      ShowComment(msg, 200f, 220, 1f, true);
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        objectTutorialEnergy.SetActive(false);
        AppGlobal.self.RestoreToOldTimeScale();
      }
    }
  }
  #endregion

  #region 튜토리얼 - '기어보드와 이벤트 보드 살펴보기'
  private void TutorialEventStep1(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialEvent1");
      ShowComment(msg, 200f, 220, 1f, true);
      objectTutorialEventWindow.PlayAniTutorialEventStep1();
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        objectTutorialEventWindow.StopAniTutorialEventStep1();
        AppGlobal.self.RestoreToOldTimeScale();
      }
    }
  }

  private void TutorialEventStep2(bool isActive)
  {
    if (isActive == true)
    {
      isShowTutorial = true;
      // Unlike the tooltip steps, the animation starts before time is paused, and no tooltip or
      // touch lock is used.
      objectTutorialEventWindow.PlayAniTutorialEventStep2();
      AppGlobal.self.SetTimeScale(0f);
    }
    else
    {
      isShowTutorial = false;
      objectTutorialEventWindow.StopAniTutorialEventStep2();
      AppGlobal.self.RestoreToOldTimeScale();
      // RunMainLogic starts event step 3 after time has been restored.
      RunMainLogic.self.TutorialEvent3();
    }
  }

  private void TutorialEventStep3(bool isActive)
  {
    if (isActive == true)
    {
      isShowTutorial = true;
      // Shows without pausing, yet its hide branch still calls RestoreToOldTimeScale.
      objectTutorialEventWindow.PlayAniTutorialEventStep3();
    }
    else
    {
      isShowTutorial = false;
      AppGlobal.self.RestoreToOldTimeScale();
      objectTutorialEventWindow.StopAniTutorialEventStep3();
    }
  }

  private void TutorialEventStep4(bool isActive)
  {
    if (isActive == true)
    {
      isShowTutorial = true;
      objectTutorialEventWindow.PlayAniTutorialEventStep4();
      AppGlobal.self.SetTimeScale(0f);
    }
    else
    {
      isShowTutorial = false;
      objectTutorialEventWindow.StopAniTutorialEventStep4();
      AppGlobal.self.RestoreToOldTimeScale();
      // RunMainLogic starts event step 5 after time has been restored.
      RunMainLogic.self.TutorialEvent5();
    }
  }

  private void TutorialEventStep5(bool isActive)
  {
    if (isActive == true)
    {
      isShowTutorial = true;
      objectTutorialEventWindow.PlayAniTutorialEventStep5();
    }
    else
    {
      isShowTutorial = false;
      AppGlobal.self.RestoreToOldTimeScale();
      objectTutorialEventWindow.StopAniTutorialEventStep5();
    }
  }

  private void TutorialEventStep6(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      // Uses the localisation key "TutorialEvent2" even though this is the sixth event step.
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialEvent2");
      ShowComment(msg, 200f, 220, 1f, true);
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        AppGlobal.self.RestoreToOldTimeScale();
      }
    }
  }
  #endregion

  #region 튜토리얼 - '클랙슨으로 소 피하기'
  private void TutorialHurdleAndKlaxonStep1(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialHurdleAndKlaxon1");
      ShowComment(msg, 200f, 220, 1f, true);
      objectTutorialKlaxon.SetActive(true);
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        objectTutorialKlaxon.SetActive(false);
        AppGlobal.self.RestoreToOldTimeScale();
        // RunMainLogic starts the arrow step that points at the klaxon button.
        RunMainLogic.self.TutorialHurdleAndKlaxon2();
      }
    }
  }

  private void TutorialHurdleAndKlaxonStep2(bool isActive)
  {
    if (isActive == true)
    {
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialHurdleAndKlaxon2");
      ShowComment(msg, 200f, 220, 1f, false);
      objectTutorialKlaxonBtn.PlayAniTutorialHurdleAndKlaxonStep2();
      // The arrow target is the klaxon button's transform rather than the steering button used in
      // the booster steps.
      ShowArrow(objectTutorialKlaxonBtn.trKlaxonBtn.position, new Vector3(0f, 50f, 0f));
    }
    else
    {
      isShowTutorial = false;
      HideComment();
      objectTutorialKlaxonBtn.StopAniTutorialHurdleAndKlaxonStep2();
      HideArrow();
      AppGlobal.self.RestoreToOldTimeScale();
    }
  }

  private void TutorialHurdleAndKlaxonStep3(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialHurdleAndKlaxon3");
      ShowComment(msg, 200f, 220, 1f, true);
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        AppGlobal.self.RestoreToOldTimeScale();
      }
    }
  }
  #endregion

  #region 튜토리얼 - '피팅으로 에너지 충전하기'
  private void TutorialPitinStep1(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      // Time is not paused here; the coroutine pauses it after its delay.
      StartCoroutine(TaskTutorialPitinStep1());
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        AppGlobal.self.RestoreToOldTimeScale();
      }
    }
  }
  private IEnumerator TaskTutorialPitinStep1()
  {
    // WaitForSeconds uses scaled time, so this runs while the game is still moving, before the
    // coroutine pauses it.
    yield return new WaitForSeconds(0.1f);
    AppGlobal.self.SetTimeScale(0f);
    string comment = AppGlobal.GetLocalizeStringByKey("TutorialPitin1");
    ShowComment(comment, 200f, 260, 1f, true);
  }

  private void TutorialPitinStep2(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      StartCoroutine(TaskTutorialPitinStep2());
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        // This hide branch does not restore the time scale, because the show branch never changed
        // it.
        objectTutorialPitinWindow.StopAniTutorialPitiinStep2();
        // RunMainLogic starts the first arrow step at the pit machine.
        RunMainLogic.self.TutorialPitin3();
      }
    }
  }
  private IEnumerator TaskTutorialPitinStep2()
  {
    // Waits for RunMainLogic's pre-pit-in coroutine to finish before the pit window animation
    // starts.
    yield return StartCoroutine(RunMainLogic.self.TaskBeforePitinForTutorial());
    objectTutorialPitinWindow.PlayAniTutorialPitinStep2();

    // Scaled-time wait, so this tooltip appears one second of game time after the animation
    // starts.
    yield return new WaitForSeconds(1f);
    string comment = AppGlobal.GetLocalizeStringByKey("TutorialPitin2");
    // Tooltip sits low on screen with a nearly transparent backdrop (alpha 0.04), so the pit
    // window stays visible around it.
    ShowComment(comment, -360f, 300, 0.04f, true);
  }

  private void TutorialPitinStep3(bool isActive)
  {
    if (isActive == true)
    {
      isShowTutorial = true;
      // Pit-in steps 3 to 5 all point at the same pit machine button, and each one's hide branch
      // starts the next step through RunMainLogic.
      ShowArrow(objectTutorialPitinWindow.trPitMachineBtn.position, new Vector3(0f, 50f, 0f));
      objectTutorialPitinWindow.PlayAniTutorialPitinStep3();
    }
    else
    {
      isShowTutorial = false;
      HideArrow();
      objectTutorialPitinWindow.StopAniTutorialPitiinStep3();
      RunMainLogic.self.TutorialPitin4();
    }
  }

  private void TutorialPitinStep4(bool isActive)
  {
    if (isActive == true)
    {
      isShowTutorial = true;
      ShowArrow(objectTutorialPitinWindow.trPitMachineBtn.position, new Vector3(0f, 50f, 0f));
      objectTutorialPitinWindow.PlayAniTutorialPitinStep4();
    }
    else
    {
      isShowTutorial = false;
      HideArrow();
      objectTutorialPitinWindow.StopAniTutorialPitiinStep4();
      RunMainLogic.self.TutorialPitin5();
    }
  }

  private void TutorialPitinStep5(bool isActive)
  {
    if (isActive == true)
    {
      isShowTutorial = true;
      ShowArrow(objectTutorialPitinWindow.trPitMachineBtn.position, new Vector3(0f, 50f, 0f));
      objectTutorialPitinWindow.PlayAniTutorialPitinStep5();
    }
    else
    {
      isShowTutorial = false;
      HideArrow();
      objectTutorialPitinWindow.StopAniTutorialPitiinStep5();
      // The closing pit-in coroutine runs on this component, so it stops if this object is
      // disabled or destroyed.
      StartCoroutine(RunMainLogic.self.TaskAfterPitinForTutorial());
    }
  }

  private void TutorialPitinStep6(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialPitin3");
      // Uses the key "TutorialPitin3", placed at y -240 instead of the usual 200.
      ShowComment(msg, -240f, 260, 1f, true);
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        AppGlobal.self.RestoreToOldTimeScale();
      }
    }
  }
  #endregion

  #region 튜토리얼 - '튜토리얼 마치기'
  private void TutorialFinish(bool isActive)
  {
    if (isActive == true)
    {
      SetTouchBtnDelay();
      isShowTutorial = true;
      AppGlobal.self.SetTimeScale(0f);
      string msg = AppGlobal.GetLocalizeStringByKey("TutorialFinish");
      ShowComment(msg, 200f, 220, 1f, true);
    }
    else
    {
      if (isEnableTouch == true)
      {
        isShowTutorial = false;
        HideComment();
        // Marks the tutorial complete in AppGlobal before restoring time; nothing here advances to
        // a further step.
        AppGlobal.self.CompleteTutorial();
        AppGlobal.self.RestoreToOldTimeScale();
      }
    }
  }
  #endregion

  #region RandomBox
  /// 랜덤박스 가이드 보여주기
  public void ShowRandomBoxGuide()
  {
    SetTouchBtnDelay();
    // Only this flag is raised, not isShowTutorial, so IsShowTutorial stays false while the guide
    // is up.
    isShowRandomBoxGuide = true;
    AppGlobal.self.SetTimeScale(0f);
    string msg = AppGlobal.GetLocalizeStringByKey("TutorialRandomBox");
    ShowComment(msg, 200f, 260, 1f, true);
    objectTutorialRandomBox.SetActive(true);
  }

  /// 랜덤박스 가이드 없애기
  public void HideRandomBoxGuide()
  {
    // During the touch lock the guide stays up and isShowRandomBoxGuide stays true, so the next
    // HideTutorial call tries again.
    if (isEnableTouch == false)
      return;

    isShowRandomBoxGuide = false;
    HideComment();
    objectTutorialRandomBox.SetActive(false);
    // The guide is recorded as complete in AppGlobal only after the lock check passes.
    AppGlobal.self.SetCompleteGuide(GUIDE_TYPE.RANDOMBOX);
    AppGlobal.self.RestoreToOldTimeScale();
  }
  #endregion
}
