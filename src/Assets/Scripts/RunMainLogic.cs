/*
 * Runs one race from setup to result screen as a state machine kept in gameState. Awake picks the
 * rush mode from the global game mode and zeroes the shared result fields. Start loads the XML
 * pit-in reward and in-game mission tables. TaskSlowStart then waits for the track, rolls one
 * reward per stage and one mission, and runs the countdown into START. Each frame, Update first
 * moves the car's speed toward a boost-dependent target and then advances the car in the states
 * that allow it. Events and pit-ins move the state away from START and back through chains of
 * coroutines. GameOver writes the score and bonus totals into AppGlobal for the result window, and
 * the tutorial methods act only when the global tutorial step matches their own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Keeps one live instance in the static self, set in Awake. Public methods drive state changes
/// such as boosters, events, pit-ins, continue and game over, and other code can read GameState,
/// RushMode and the mission counters.
/// </summary>
public class RunMainLogic : MonoBehaviour
{
    // 게임 플레이시 전체적인 내용을 제어.
    public static RunMainLogic self;

    /// <summary>
    /// Created by both countdown coroutines at the car's position. Each copy destroys itself four
    /// seconds after it is spawned.
    /// </summary>
    public GameObject prefabCount;
    /// <summary>
    /// UseBooster shows this label with the current boostStep. StopBooster hides it and sets its
    /// text to "0".
    /// </summary>
    public GameObject objectBoostLabel;
    public GameObject objectAskController;
    public GameObject objectPintinReadyWindow;
    /// <summary>
    /// Update turns this on in PITIN mode once the car has coasted to a stop in PREOVER, and puts
    /// the state into CONTINUE.
    /// </summary>
    public GameObject objectContinuePlay;

    /// <summary>
    /// Turned on only by GameOver, after the result fields in AppGlobal have been filled.
    /// </summary>
    public GameObject objectDalligoResultWindow;

    /// <summary>
    /// Start forces this window's GameObject active. TaskSlowStart and TaskAfterPitout run its info
    /// coroutines.
    /// </summary>
    public PitinRewardInfoWindowLogic objectPitinRewardInfoWindow;
    public PitinRewardBoardLogic objectPitinRewardBoard;

    public PauseButtonLogic objectPauseBtn;
    public IngameMissionBoardLogic objectIngameMissionBoard;

    public ChallengeMissionButtonLogic objectMissionButton;

    public DalligoLButtonLogic objectLButton;
    public DalligoRButtonLogic objectRButton;

    public ChallengeMissionSucessWindowLogic missionSuccessWindow;
    public ChallengeMissionContentsLogic missionWindow;
    public DalligoShopWindowLogic shopWindow;
    public DalligoPackageNewbieWindowLogic packageNewbieWindow;
    public DalligoPackageLuxuryWindowLogic packageLuxuryWindow;
    public DalligoPackageGemWindowLogic packageGemWindow;
    public DalligoCommonPopup commonWindow;
    public KlaxonButtonLogic klaxonBtnWindow;

    /// <summary>
    /// Turned on during a pit-in. Its GetRewardCount value multiplies the current stage's reward
    /// count in ProvidePitinReward.
    /// </summary>
    public PitMachineLogic pitMachineLogic;
    public PitinRewardEffectLogic pitinRewardEffect;

    /// <summary>
    /// Plays the event score effect at the end of an event and the pit-in effect just before
    /// Pitout.
    /// </summary>
    public EventResultEffectLogic eventResultEffect;

    /// <summary>
    /// TunnelOut opens this only in MAXIMUM mode, and only after two or more pit-ins.
    /// </summary>
    public MaximumFinishWindowLogic maximumFinishWindow;

    /// <summary>
    /// Stage number, starting at 1. The current stage's reward is pitinRewardList[runLevel - 1].
    /// Pitout raises the value by one on each pit-out until it reaches 15.
    /// </summary>
    public int runLevel = 1;

    /// <summary>
    /// Awake only ever picks PITIN or MAXIMUM. PITIN mode offers a continue when the car stops,
    /// while MAXIMUM uses a fixed car and finishes after the second pit-in.
    /// </summary>
    public enum RUSH_MODE
    {
        PITIN,
        MAXIMUM,
        BATTLE,
        TIME
    }

    /// <summary>
    /// Ambient colours for the pit-in lighting fades. originalColor is captured from the scene in
    /// Start, pitinColor is the near-black target of the fade-out, and tunnelOutColor is white,
    /// which the fade-in passes through before it returns to the original.
    /// </summary>
    private Color originalColor;
    private Color pitinColor;
    private Color tunnelOutColor;

    private RUSH_MODE rushMode;
    public RUSH_MODE RushMode { get { return this.rushMode; } }   // 게임 모드에 따른 different rule

    /// <summary>
    /// The usual path is READY, then SIGNAL, then START. From START the run goes to PITIN_READY and
    /// PITIN, or to EVENT, and then back to START. Game over runs PREOVER, then CONTINUE in PITIN
    /// mode, or RESET.
    /// </summary>
    public enum GAMESTATE
    {
        READY,              // 레디 상태
        SIGNAL,             // 시그널 상태
        START,              // 게임 스타트
        PREOVER,            // 스코어를 감산하기 시작할때
        OVER,               // 곧 있으면 게임 오버가 되겠군요..
        RESET,              // 게임이 오버시.
        PITIN_READY,        // 피트인 준비 상태
        PITIN,              // 피트인 상태
        EVENT_READY,        // Event 들어갈 예정
        EVENT,              // Event 들어간 상태
        CONTINUE            // 게임 오버 직전 continue 를 선택할 수 있는 상태.
    }

    /// <summary>
    /// Awake sets this to READY. Only this class writes it, and most public entry points return
    /// early while it is PREOVER.
    /// </summary>
    GAMESTATE gameState;
    public GAMESTATE GameState { get { return this.gameState; } }

    /// <summary>
    /// Start fills this from AppGlobal. It is used there to hide the pause button, which
    /// TutorialFinish shows again.
    /// </summary>
    public bool isTutorial;
    private bool isPlayTrapTutorial;

    /// <summary>
    /// Taken from the parent of the main camera in Awake. The drift and pit-in boosters and the
    /// event-end sequence all use it, so the camera rig must carry a SmoothFollow component.
    /// </summary>
    private SmoothFollow smoothFollowCamera;

    /// <summary>
    /// This class only writes the value: 0.9 when a normal run starts from Start, and 1.0 once an
    /// event ends.
    /// </summary>
    public float energyConsumeBonus;

    /// <summary>
    /// Worked out again every frame in UpdateRun, and only while the state is START.
    /// </summary>
    private float boostSpeed;

    /// <summary>
    /// Score multiplier, doubled by each Pitout while it is below 32: 1, 2, 4, 8, 16, 32, and it
    /// then stays at 32.
    /// </summary>
    [HideInInspector]
    public int scoreMultiple = 1;
    /// <summary>
    /// Manual booster level from 0 to 3. UseBooster raises it and caps it at 3, StopBooster resets
    /// it, and PauseBooster keeps it so that ResumeBooster can bring the effect back.
    /// </summary>
    [HideInInspector]
    public int boostStep;
    /// <summary>
    /// True between StartBoostEffect and StopBoostEffect.
    /// </summary>
    [HideInInspector]
    public bool boostEffect;
    /// <summary>
    /// Set while an event or a pit-in is in progress and cleared once play goes on. UpdateRun does
    /// not read it; the START state check alone decides whether boosts apply.
    /// </summary>
    [HideInInspector]
    public bool boostPause;
    [HideInInspector]
    public bool manualBoost;
    /// <summary>
    /// Set for about ten seconds after an event ends, adding 5 to the speed target.
    /// </summary>
    [HideInInspector]
    public bool driftBoost;
    /// <summary>
    /// Set for about ten seconds after a pit-out, adding 5 to the speed target.
    /// </summary>
    [HideInInspector]
    public bool pitinBoost;
    /// <summary>
    /// Adds 5 to the speed target when set; this class never sets it itself.
    /// </summary>
    [HideInInspector]
    public bool signalBoost;


    /// <summary>
    /// Kept as a float, and cut to an int only when TotalScore and GameOver read it.
    /// </summary>
    [HideInInspector]
    public float scoreDistance;
    [HideInInspector]
    public int scoreBolt;
    [HideInInspector]
    public int scoreEvent;
    [HideInInspector]
    public int scoreBreak;


    // Status
    [HideInInspector]
    public bool confuseControl;
    [HideInInspector]
    public float confuseControlTime;

    /// <summary>
    /// The counters from here to magneticCount are mission tallies. SetMissionCountInGame raises
    /// them and GetMissionCountInGame reads them back.
    /// </summary>
    [HideInInspector]
    public int boltCount;
    [HideInInspector]
    public int coinCount;
    [HideInInspector]
    public int batteryCount;
    [HideInInspector]
    public int tireCount;
    [HideInInspector]
    public int motorCount;
    [HideInInspector]
    public int boosterCount;
    [HideInInspector]
    public int klaxonCount;
    [HideInInspector]
    public int breakTrapCount;
    [HideInInspector]
    public int boosterMaxCount;
    [HideInInspector]
    public int eventPassScore;
    /// <summary>
    /// Raised by PitinReady on every pit-in in every mode. MAXIMUM mode uses it to skip the reward
    /// info after the second pit-in and to open the finish window.
    /// </summary>
    [HideInInspector]
    public int pitinCount;
    /// <summary>
    /// Holds the PITIN mission tally. Unlike pitinCount, it stays unchanged in tutorial and MAXIMUM
    /// runs, because SetMissionCountInGame returns early there.
    /// </summary>
    [HideInInspector]
    public int tutorialPitinCount;
    [HideInInspector]
    public int chargePartsCount;
    [HideInInspector]
    public int shieldCount;
    [HideInInspector]
    public int magneticCount;

    /// <summary>
    /// These three flags are set once by SetMissionCountInGame and reported as 1 or 0 by
    /// GetMissionCountInGame.
    /// </summary>
    [HideInInspector]
    public bool isUseStartBooster;
    [HideInInspector]
    public bool isUseEnhancedParts;
    [HideInInspector]
    public bool isUseEnhancedSpeed;

    [HideInInspector]
    public bool eventPass;

    /// <summary>
    /// Sum of the four score parts with the distance cut to an int, without the mission bonus. For
    /// example, distance 1234.8, bolt 50, event 200 and break 0 give 1484.
    /// </summary>
    public int TotalScore
    {
        get
        {
            return (int)scoreDistance + scoreBolt + scoreEvent + scoreBreak;
        }
    }

    /////////////////////////////////////////////////////////////////
    /////////////////////////////////////////////////////////////////
    /////////////////////////////////////////////////////////////////

    void Awake()
    {
        // Set before anything else so that other objects' Start methods can already reach this
        // instance.
        self = this;

        // Game mode 0 means PITIN, and any other value means MAXIMUM.
        if (AppGlobal.self.gameMode == 0)
        {
            rushMode = RUSH_MODE.PITIN;
        }
        else
        {
            rushMode = RUSH_MODE.MAXIMUM;
        }

        gameState = GAMESTATE.READY;

        // Reset
        AppGlobal.self.resultDistance = 0;
        // The result fields live on the global AppGlobal object, so they are zeroed here. GameOver
        // adds a bonus onto resultCoin, and pit-in rewards are appended to resultPitinReward, so
        // both must start empty for this run.
        AppGlobal.self.resultBolt = 0;
        AppGlobal.self.resultTotalScore = 0;
        AppGlobal.self.resultBonusScore = 0;
        AppGlobal.self.resultCoin = 0;
        AppGlobal.self.resultBonusCoin = 0;
        AppGlobal.self.resultExp = 0;
        AppGlobal.self.resultGem = 0;

        AppGlobal.self.resultPitinReward.Clear();
        AppGlobal.self.eventTouchCount = 0;  // 이벤트를 무시하고 지나치지 않게 하기 위한 부분.

        // Throws at startup if the main camera has no parent, and later camera calls fail if that
        // parent has no SmoothFollow.
        smoothFollowCamera = Camera.main.transform.parent.GetComponent<SmoothFollow>();


    }

    //...........................................................................
    void Start()
    {
        // kakao analytics
        LogManager.self.LogEventByPlayGame();

        // Captured before any pit-in fade changes the ambient light, because TaskAmbiantFadeIn
        // returns to this value.
        originalColor = RenderSettings.ambientLight;
        pitinColor = new Color(0.02f, 0.02f, 0.02f);
        tunnelOutColor = new Color(1, 1, 1);

        // 소형에 가려져 있는 UI창.
        if (!objectPitinRewardInfoWindow.gameObject.activeInHierarchy)
        {
            // Makes sure the info window object is active before TaskSlowStart shows the game info
            // through it.
            objectPitinRewardInfoWindow.gameObject.SetActive(true);
        }
        // Both boards stay hidden until CountDown turns them on at START.
        objectPitinRewardBoard.SetActiveWindow(false);	// 아이템 보상 .
        objectIngameMissionBoard.SetActiveWindow(false);

        // Klaxon window를 활성화.
        klaxonBtnWindow.InitWindow();

        // 방향 제어 .
        objectLButton.SetActiveController(true);
        objectRButton.SetActiveController(true);

        // 진화 정보. ( 한시 리와드 ) 읽어 들이는 부분.
        LoadPitinRewardData();
        LoadIngameAdditionalInfoData();

        // Mission에 대한 정보 및 보상(AppGlobal.self.clearMissionList.Count) 에 대한 정보가 별도로 있습니다. 읽어 들이고.
        missionWindow.SetItems();
        // The second argument is 0 during the race; GameOver and the result-state calls pass 1
        // instead.
        objectMissionButton.SetActiveDeco(AppGlobal.self.clearMissionList.Count > 0, 0);

        isTutorial = AppGlobal.self.IsPlayTutorial();


        if (rushMode == RUSH_MODE.PITIN)
        {
            // Tutorial tooltips are prepared only in PITIN mode.
            DalligoTooltipWindowLogic.self.InitTutorial();
        }

        if (isTutorial == true)
        {
            objectPauseBtn.SetActive(false);
        }

        // On the very first tutorial step the run does not start here. The tooltip for choosing
        // controls is shown instead, and StartByManual launches the same TaskSlowStart later.
        if (AppGlobal.self.TutorialStep == TUTORIAL_STEP.INIT)
        {
            AppGlobal.self.MoveNextTutorial();
            DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.SEL_CONTROL);
        }
        else
        {
            energyConsumeBonus = 0.9f;

            // 게임 시작시.
            StartCoroutine("TaskSlowStart");
        }
    }

    //...........................................................................
    void Update()
    {
        // The speed is adjusted first so that the car update in the same frame already uses this
        // frame's speed.
        UpdateRun();

        // 달리고기 게임 상태에 따른 관리
        if (gameState == GAMESTATE.START)
        {
            RunCarLogic.self.UpdateRun();
        }
        else if (gameState == GAMESTATE.PREOVER)
        {
            // In PREOVER, UpdateRun lowers the speed toward zero. Once it falls below 0.1 it is
            // snapped to zero. PITIN mode then waits in CONTINUE for the player's choice, and
            // other modes end at once.
            if (RunCarLogic.self.Speed < 0.1f)
            {
                RunCarLogic.self.Speed = 0;
                if (RushMode == RUSH_MODE.PITIN)
                {
                    gameState = GAMESTATE.CONTINUE;
                    objectContinuePlay.SetActive(true);
                }
                else
                {
                    // 속도가 0이 되면 .
                    GameOver();
                }
            }
            else
            {
                RunCarLogic.self.UpdateRun();
            }
        }
        else if (gameState == GAMESTATE.PITIN_READY)
        {
            // UpdateRun brings the speed toward zero here at rate 10. Pitin is called when it
            // drops below 1, and it switches the state to PITIN right away, so it fires only once
            // per pit-in.
            if (RunCarLogic.self.Speed < 1)
            {
                Pitin();
            }
            RunCarLogic.self.UpdateRun();
        }
        else if (gameState == GAMESTATE.PITIN)
        {
            RunCarLogic.self.UpdateRun();
        }
        else if (gameState == GAMESTATE.EVENT)
        {
            RunCarLogic.self.UpdateRun();
        }

    }
    //...........................................................................
    public void StartByManual()
    {
        // Same start as a normal run. The track wait, the reward and mission rolls and the info
        // window all happen in TaskSlowStart.
        StartCoroutine("TaskSlowStart");
    }

    /// <summary>
    /// Skips the track wait, the table rolls and the info window, and goes straight to the
    /// countdown after the optional delay.
    /// </summary>
    public void GameStartByManual(float delay = 0)
    {
        manualBoost = false;
        boostStep = 0;
        StartCoroutine(CountDown(delay));   // Count Down.
    }

    //...........................................................................
    IEnumerator TaskSlowStart()
    {
        // Waits frame by frame until the track exists and reports it has loaded, then waits one
        // more frame before using it.
        while (RunTrackLogic.self == null || !RunTrackLogic.self.trackLoad)
        {
            yield return 0;
        }

        yield return 0;

        // The rolls must run before the board windows below index pitinRewardList and
        // ingameMissionList.
        SetPitinReward();		// pitin	// 리와드 .
        SetIngameMission();

        RunTrackLogic.self.ManualInit(rushMode);

        yield return new WaitForSeconds(1);

        // 달리고기 .
        if (rushMode != RUSH_MODE.MAXIMUM)
        {
            // MAXIMUM mode always races the fixed car type and grade from AppGlobal, whatever car
            // the player chose.
            RunCarLogic.self.SetCar(AppGlobal.self.MyCarID, AppGlobal.self.SelectModel);
        }
        else
        {
            RunCarLogic.self.SetCar(AppGlobal.MAXIMUM_MODE_CAR_TYPE, AppGlobal.MAXIMUM_MODE_CAR_GRADE);
        }


        // runLevel is 1 at this point, so the board shows the reward rolled for the first stage.
        objectPitinRewardBoard.SetWindow(pitinRewardList[runLevel - 1]);
        objectIngameMissionBoard.SetWindow(ingameMissionList[curIngameMissionIndex]);

        // Pitin reward
        yield return StartCoroutine(objectPitinRewardInfoWindow.ActiveGameInfoWindow(pitinRewardList[runLevel - 1], ingameMissionList[curIngameMissionIndex]));

        yield return new WaitForSeconds(.5f);

        // Clears any leftover manual boost so the race starts at step 0.
        manualBoost = false;
        boostStep = 0;
        MapWindowLogic.self.InitMap();

        // Not awaited: TaskSlowStart ends here and the countdown goes on by itself.
        StartCoroutine(CountDown(0));   // Count Down.

    }

    /// <summary>
    /// Timing after the optional delay: the state turns to SIGNAL and the countdown object appears,
    /// the count sound plays 1 second later, and the state turns to START 3 seconds after the
    /// object appeared. The object's "end" animation plays 0.1 seconds after that, before it is
    /// destroyed at 4 seconds.
    /// </summary>
    IEnumerator CountDown(float delay)
    {
        // 신호 대기.
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        gameState = GAMESTATE.SIGNAL;

        RunCarLogic.self.SetStatusGamePreStart();   // 신호 대기 상태로 변경.

        GameObject count = (GameObject)Instantiate(prefabCount);
        // Parenting to the car and then unparenting places the object at the car's pose with the
        // prefab's height and depth offsets, and leaves it standing in the world instead of
        // following the car.
        count.transform.parent = RunCarLogic.self.gameObject.transform;
        count.transform.localRotation = Quaternion.identity;
        count.transform.localPosition = new Vector3(0, prefabCount.transform.localPosition.y, prefabCount.transform.localPosition.z);
        count.transform.parent = null;
        Destroy(count, 4);
        yield return new WaitForSeconds(1);
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, 1);   // 카운트 다운.
        yield return new WaitForSeconds(2);

        // Mission access is closed once the race begins.
        if (objectMissionButton != null)
        {
            objectMissionButton.ActiveButton(false);
        }

        gameState = GAMESTATE.START;	    // 게임 시작.
        RunCarLogic.self.SetStatusGameStart();
        objectPitinRewardBoard.SetActiveWindow(true);
        objectIngameMissionBoard.SetActiveWindow(true);
        klaxonBtnWindow.ActiveWindow();

        yield return new WaitForSeconds(0.1f);
        count.GetComponent<Animation>().Play("end");
    }

    /// <summary>
    /// Same timing as CountDown but with no delay. It leaves the boards, klaxon and mission button
    /// as they are and starts the car through its continue-specific start state.
    /// </summary>
    IEnumerator CountDownByContinue()
    {
        gameState = GAMESTATE.SIGNAL;

        GameObject count = (GameObject)Instantiate(prefabCount);
        count.transform.parent = RunCarLogic.self.gameObject.transform;
        count.transform.localRotation = Quaternion.identity;
        count.transform.localPosition = new Vector3(0, prefabCount.transform.localPosition.y, prefabCount.transform.localPosition.z);
        count.transform.parent = null;
        Destroy(count, 4);
        yield return new WaitForSeconds(1);
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, 1);   // 카운트 다운.
        yield return new WaitForSeconds(2);

        gameState = GAMESTATE.START;
        RunCarLogic.self.SetStatusGameStartByContinue();

        yield return new WaitForSeconds(0.1f);
        count.GetComponent<Animation>().Play("end");
    }
    /// <summary>
    /// Calling it again while already in PREOVER does nothing. The manual booster and the booster
    /// button are reset so no boost carries into the slowdown.
    /// </summary>
    public void GamePreOver()
    {
        if (gameState == GAMESTATE.PREOVER)
        {
            // You are preover.
            return;
        }
        gameState = GAMESTATE.PREOVER;
        StopBooster();
        RunCarLogic.self.SetStatusPreOver();
        BoosterButtonLogic.self.Reset();

    }
    /// <summary>
    /// Zeroing the speed directly means the next Update finds it below 0.1, so PITIN mode goes
    /// straight to the continue prompt and other modes to GameOver. Unlike GamePreOver, it leaves
    /// the booster state alone.
    /// </summary>
    public void GameOverByGiveup()
    {
        if (gameState == GAMESTATE.PREOVER)
        {
            // You are preover.
            return;
        }

        gameState = GAMESTATE.PREOVER;
        RunCarLogic.self.SetStatusPreOver();
        RunCarLogic.self.Speed = 0;
    }
    /// <summary>
    /// RESET ends Update's car updates for good, unless something sets the state again.
    /// </summary>
    public void GameOver()
    {
        gameState = GAMESTATE.RESET;

        RunCarLogic.self.SetStatusGameOver();

        // 결과를 보여주도록 한다. 		
        AppGlobal.self.resultDistance = (int)scoreDistance;
        // Only one of the two bonus rates can be above zero, because a mission has one reward
        // type. For example, TotalScore 10000 with a met SCORE mission worth 20 gives a bonus of
        // 2000 and a total of 12000. Coins 500 with a met GOLD mission worth 10 give 50 extra, for
        // 550.
        AppGlobal.self.resultBonusScore = (int)(TotalScore * GetScoreBonusRate());
        AppGlobal.self.resultTotalScore = TotalScore + AppGlobal.self.resultBonusScore;
        AppGlobal.self.resultBonusCoin = (int)(AppGlobal.self.resultCoin * GetGoldBonusRate());
        AppGlobal.self.resultCoin = AppGlobal.self.resultCoin + AppGlobal.self.resultBonusCoin;

        // 미션 완료가 되어 있으면 버튼 강조
        objectMissionButton.SetActiveDeco(AppGlobal.self.clearMissionList.Count > 0, 1);	// Is result

        // Opened only after every result field has been written, since the window shows them.
        objectDalligoResultWindow.SetActive(true);

        // 사운드 리셋
        SoundLogic.self.ResetAll();
    }

    public void ContinueGame()
    {
        // kakao analytics log
        LogManager.self.LogEventByContinueGame();

        // Resets the manual booster and runs the shorter countdown, which puts the state back to
        // START.
        RunCarLogic.self.SetStatusContinuePlay();
        manualBoost = false;
        boostStep = 0;
        StartCoroutine("CountDownByContinue");
    }

    /// <summary>
    /// Hides the HUD and pauses boosting before the event. The state stays as it was until EventIn
    /// sets EVENT.
    /// </summary>
    public void EventReady()
    {
        if (gameState == GAMESTATE.PREOVER)
        {
            // You are preover.
            return;
        }

        objectPitinRewardBoard.SetActiveWindow(false);
        objectIngameMissionBoard.SetActiveWindow(false);
        objectLButton.SetActiveController(false);
        objectRButton.SetActiveController(false);
        klaxonBtnWindow.InActiveWindow();

        // 이벤트 게임을 위해 Boost를 일시 정지.
        boostPause = true;

        SteeringWindowLogic.self.EventIn();
        DalligoEventWindowLogic.self.ActiveButton(true);
    }

    public void EventIn()
    {
        if (gameState == GAMESTATE.PREOVER)
        {
            // You are preover.
            return;
        }

        // Entering with the manual booster at full level 3 triggers the event window's best-entry
        // handling.
        RunCarLogic.self.SetStatusEventIn();
        gameState = GAMESTATE.EVENT;

        if (self.boostStep >= 3)
        {
            DalligoEventWindowLogic.self.BestEnter();
        }
    }

    public void EventEnd()
    {
        if (gameState == GAMESTATE.PREOVER)
        {
            // You are preover.
            return;
        }

        // In tutorial runs the tooltip is hidden before the event result plays.
        if (AppGlobal.self.IsPlayTutorial() == true)
        {
            DalligoTooltipWindowLogic.self.HideTutorial();
        }

        StartCoroutine("TaskEventEnd");
    }
    /// <summary>
    /// Slows the game to 0.05 speed while the event result shows. Each wait is multiplied by
    /// Time.timeScale, so it lasts 0.1 and 0.4 real seconds at whatever scale is in effect. Normal
    /// speed comes back only after the result effect coroutine finishes.
    /// </summary>
    IEnumerator TaskEventEnd()
    {
        smoothFollowCamera.StartEventOut();

        DalligoEventWindowLogic.self.objectScoreSuccess.Hide();
        energyConsumeBonus = 1.0f;
        AppGlobal.self.SetTimeScale(0.05f);
        yield return new WaitForSeconds(0.1f * Time.timeScale);
        DalligoEventWindowLogic.self.ActiveButton(false);
        yield return new WaitForSeconds(0.4f * Time.timeScale);

        yield return StartCoroutine(eventResultEffect.TaskPlayEffect(DalligoEventWindowLogic.self.ScoreSuccess, DalligoEventWindowLogic.self.RewardRateSuccess));

        // 게임속도 정상으로 .
        AppGlobal.self.SetTimeScale(1.0f);

        smoothFollowCamera.StartEventOutEnd();
    }

    public void EventOut()
    {
        if (gameState == GAMESTATE.PREOVER)
        {
            // You are preover.
            return;
        }

        // Returns to START at once. The HUD comes back a moment later in TaskEventOutDelay.
        RunCarLogic.self.SetStatusEventOut();
        gameState = GAMESTATE.START;

        StartCoroutine("TaskEventOutDelay");

    }
    /// <summary>
    /// The drift booster starts at once and lasts 0.3 + 0.3 + 9.4 = 10 seconds in total. The HUD
    /// comes back after 0.3 seconds, and boostPause clears after 0.6 seconds.
    /// </summary>
    IEnumerator TaskEventOutDelay()
    {
        StartDriftBooster();

        yield return new WaitForSeconds(0.3f);
        SteeringWindowLogic.self.EventOut();

        objectPitinRewardBoard.SetActiveWindow(true);
        objectIngameMissionBoard.SetActiveWindow(true);
        objectLButton.SetActiveController(true);
        objectRButton.SetActiveController(true);
        klaxonBtnWindow.ActiveWindow();


        yield return new WaitForSeconds(0.3f);   // Ready To Go...

        boostPause = false;

        yield return new WaitForSeconds(9.4f);

        StopDriftBooster();
    }

    /// <summary>
    /// Hides the HUD and pauses the manual booster, keeping its step, then enters PITIN_READY so
    /// Update brakes the car until Pitin fires.
    /// </summary>
    public void PitinReady()
    {
        if (gameState == GAMESTATE.PREOVER)
        {
            // You are preover.
            return;
        }


        objectPitinRewardBoard.SetActiveWindow(false);
        objectIngameMissionBoard.SetActiveWindow(false);
        objectLButton.SetActiveController(false);
        objectRButton.SetActiveController(false);
        klaxonBtnWindow.InActiveWindow();

        PauseBooster();

        RunCarLogic.self.SetStatusPitinReady();
        gameState = GAMESTATE.PITIN_READY;

        // Count Pitin For UI.
        self.pitinCount++;
        // Counts toward the PITIN mission, which is ignored in tutorial and MAXIMUM runs.
        self.SetMissionCountInGame(MISSION_TYPE.PITIN, 1);
    }

    public void Pitin()
    {
        // Also refuses to run after game over. Because Update calls this repeatedly while the car
        // slows, the early switch to PITIN in both branches is what keeps it from running twice.
        if (gameState == GAMESTATE.PREOVER ||
            gameState == GAMESTATE.RESET)
        {
            // You are preover.
            return;
        }

        if (AppGlobal.self.IsPlayTutorial())
        {
            // The tutorial sets PITIN and moves the tooltip on, but does not start
            // TaskBeforePitin. The pit-in then goes on through the public tutorial coroutines.
            gameState = GAMESTATE.PITIN;
            TutorialPitin2();
        }
        else
        {
            StartCoroutine("TaskBeforePitin");
        }

        // The ambient fade-out starts in both branches.
        StartCoroutine("TaskAmbiantFadeOut");
    }

    /// <summary>
    /// Full pit-in sequence. It pauses boosting, switches the car and steering into pit mode, turns
    /// fog off and plays the pit machine. It then grants the current stage's reward times the
    /// machine's count and shows the next stage's reward on the board. Last, it fades the lighting
    /// back and calls Pitout, which raises runLevel.
    /// </summary>
    IEnumerator TaskBeforePitin()
    {
        boostPause = true;

        gameState = GAMESTATE.PITIN;

        yield return new WaitForSeconds(0.2f);

        // Set status pitin.
        RunCarLogic.self.SetStatusPitin();

        yield return new WaitForSeconds(0.3f);

        SteeringWindowLogic.self.Pitin();

        yield return new WaitForSeconds(0.5f);

        RenderSettings.fog = false;

        pitMachineLogic.gameObject.SetActive(true);
        yield return StartCoroutine(pitMachineLogic.PlayPitmachine());

        // The machine's count multiplies the stage reward. For example, a stage reward of 3 with a
        // machine count of 2 stores 6.
        int rewardCount = pitMachineLogic.GetRewardCount();
        ProvidePitinReward(pitinRewardList[runLevel - 1], rewardCount);

        yield return new WaitForSeconds(1);

        StartCoroutine(pitinRewardEffect.TaskPlayEffect(pitinRewardList[runLevel - 1], rewardCount));

        yield return new WaitForSeconds(2);

        // The result animation is started without waiting. Only the machine stop is awaited before
        // the board changes.
        StartCoroutine(pitMachineLogic.TaskMachaineResult());

        yield return StartCoroutine(pitMachineLogic.TaskMachaineStop());

        // runLevel has not been raised yet, so index runLevel is the next stage's reward.
        objectPitinRewardBoard.SetWindow(pitinRewardList[runLevel]);

        StartCoroutine(TaskAmbiantFadeIn());

        yield return StartCoroutine(eventResultEffect.TaskPlayPitinEffect(1.0f));

        Pitout();
    }

    /// <summary>
    /// First half of the TaskBeforePitin sequence. It stops after turning the pit machine on,
    /// without playing it, and TaskAfterPitinForTutorial picks up from reward collection.
    /// </summary>
    public IEnumerator TaskBeforePitinForTutorial()
    {
        boostPause = true;

        gameState = GAMESTATE.PITIN;

        yield return new WaitForSeconds(0.2f);

        // Set status pitin
        RunCarLogic.self.SetStatusPitin();

        yield return new WaitForSeconds(0.3f);

        SteeringWindowLogic.self.Pitin();

        yield return new WaitForSeconds(0.5f);

        RenderSettings.fog = false;

        pitMachineLogic.gameObject.SetActive(true);
    }

    /// <summary>
    /// Second half of the tutorial pit-in. It matches the end of TaskBeforePitin, except that
    /// TutorialPitin6 is shown before the machine result.
    /// </summary>
    public IEnumerator TaskAfterPitinForTutorial()
    {
        int rewardCount = pitMachineLogic.GetRewardCount();
        ProvidePitinReward(pitinRewardList[runLevel - 1], rewardCount);

        yield return new WaitForSeconds(1);

        StartCoroutine(pitinRewardEffect.TaskPlayEffect(pitinRewardList[runLevel - 1], rewardCount));

        yield return new WaitForSeconds(2);

        TutorialPitin6();

        StartCoroutine(pitMachineLogic.TaskMachaineResult());

        yield return StartCoroutine(pitMachineLogic.TaskMachaineStop());

        objectPitinRewardBoard.SetWindow(pitinRewardList[runLevel]);

        StartCoroutine(TaskAmbiantFadeIn());

        yield return StartCoroutine(eventResultEffect.TaskPlayPitinEffect(1.0f));

        Pitout();
    }


    /// <summary>
    /// Eases the ambient light from the saved colour toward near-black, closing 2·deltaTime of the
    /// remaining gap each frame. Only the red channel is checked. At 60 fps, a red value of 0.5
    /// takes roughly 115 frames to come within 0.01 of 0.02. The light stops just short of
    /// pitinColor and is not snapped to it.
    /// </summary>
    IEnumerator TaskAmbiantFadeOut()
    {
        Color fColor = originalColor;
        Color tColor = pitinColor;

        while (Mathf.Abs(fColor.r - tColor.r) > 0.01f)
        {
            fColor = Color.Lerp(fColor, tColor, Time.deltaTime * 2.0f);

            RenderSettings.ambientLight = fColor;
            yield return 0;
        }

    }

    public void Pitout()
    {
        // Stages stop rising at 15, matching the size of the reward table read by runLevel.
        if (runLevel < 15)
        {
            runLevel++;
        }

        if (scoreMultiple < 32)  // 스코어는 32배수 까지.
          {
            scoreMultiple = scoreMultiple * 2;
        }


        // The state goes back to START only 0.7 seconds later, in TaskAfterPitout.
        RunCarLogic.self.SetStatusPitout();
        StartCoroutine("TaskAfterPitout");
    }

    /// <summary>
    /// After 0.7 seconds play resumes: state START, the manual booster effect comes back if a step
    /// was kept, and the pit-in booster starts. The pit-in booster lasts 2 + 8 = 10 seconds. In
    /// MAXIMUM mode the reward info is skipped once pitinCount has reached 2.
    /// </summary>
    IEnumerator TaskAfterPitout()
    {
        yield return new WaitForSeconds(0.7f);

        SteeringWindowLogic.self.Pitout();
        gameState = GAMESTATE.START;
        boostPause = false;

        ResumeBooster();
        StartPitinBooster();

        yield return new WaitForSeconds(2);

        if (RushMode != RUSH_MODE.MAXIMUM || pitinCount < 2)
        {
            // runLevel has already been raised, so runLevel - 1 is the reward of the stage just
            // entered.
            StartCoroutine(objectPitinRewardInfoWindow.ActiveRewardInfoWindow(pitinRewardList[runLevel - 1]));
        }

        objectLButton.SetActiveController(true);
        objectRButton.SetActiveController(true);

        yield return new WaitForSeconds(8);

        StopPitinBooster();
    }

    public void TunnelOut()
    {
        // Runs on every tunnel exit, but acts only when the tutorial is at its FINISH step.
        TutorialFinish();
        objectPitinRewardBoard.SetActiveWindow(true);
        objectIngameMissionBoard.SetActiveWindow(true);
        klaxonBtnWindow.ActiveWindow();

        RunCarLogic.self.SetStatusTunnelOut();

        if (RushMode == RUSH_MODE.MAXIMUM)
        {
            if (pitinCount >= 2)
            {
                maximumFinishWindow.OpenPopup();
            }
        }
    }

    /// <summary>
    /// Turns fog back on and brightens in two stages: from near-black to white, then from white
    /// back to the saved colour with a looser 0.1 stop. Both rates scale with car speed, so at
    /// speed 30 the factors are 3 and 10 per second. While the car stands still the colour does not
    /// change.
    /// </summary>
    IEnumerator TaskAmbiantFadeIn()
    {
        RenderSettings.fog = true;

        // 색상 전환
        Color fColor = pitinColor;
        Color tColor = tunnelOutColor;

        while (Mathf.Abs(fColor.r - tColor.r) > 0.01f)
        {
            fColor = Color.Lerp(fColor, tColor, Time.deltaTime * (3.0f * RunCarLogic.self.Speed / 30.0f));

            RenderSettings.ambientLight = fColor;
            yield return 0;
        }

        fColor = tunnelOutColor;
        tColor = originalColor;

        while (Mathf.Abs(fColor.r - tColor.r) > 0.1f)
        {
            fColor = Color.Lerp(fColor, tColor, Time.deltaTime * (10.0f * RunCarLogic.self.Speed / 30.0f));

            RenderSettings.ambientLight = fColor;
            yield return 0;
        }
    }

    /// <summary>
    /// In START the target is SpeedMax plus every active boost. Manual steps add 5, 7.5 or 9, and
    /// the drift, pit-in and signal boosts add 5 each. For example, step 2 with a drift boost aims
    /// 12.5 above SpeedMax and eases toward it at 10·deltaTime per frame, while no boost eases at
    /// deltaTime.
    /// </summary>
    private void UpdateRun()
    {
        if (gameState == GAMESTATE.START)
        {

            boostSpeed = 0;

            if (manualBoost == true)
            {
                if (boostStep == 1)
                {
                    boostSpeed += 5;
                }
                else if (boostStep == 2)
                {
                    boostSpeed += 7.5f;
                }
                else if (boostStep >= 3)
                {
                    boostSpeed += 9f;
                }
            }

            if (driftBoost == true)
            {
                boostSpeed += 5;
            }

            if (pitinBoost == true)
            {
                boostSpeed += 5;
            }
            if (signalBoost == true)
            {
                boostSpeed += 5;
            }

            if (boostSpeed > 0)
            {
                RunCarLogic.self.Speed = Mathf.Lerp(RunCarLogic.self.Speed, RunCarLogic.self.SpeedMax + boostSpeed, Time.deltaTime * 10.0f);
            }
            else
            {
                RunCarLogic.self.Speed = Mathf.Lerp(RunCarLogic.self.Speed, RunCarLogic.self.SpeedMax, Time.deltaTime);
            }
        }
        else if (gameState == GAMESTATE.PREOVER)
        {
            // The slowdown before game over is gentler, at rate 5, than the pit-in braking at rate
            // 10.
            RunCarLogic.self.Speed = Mathf.Lerp(RunCarLogic.self.Speed, 0, Time.deltaTime * 5.0f);
        }
        else if (gameState == GAMESTATE.PITIN_READY)
        {
            RunCarLogic.self.Speed = Mathf.Lerp(RunCarLogic.self.Speed, 0, Time.deltaTime * 10.0f);
        }
    }

    /// <summary>
    /// One row of the in-game mission table: what to collect, how many, and a reward given as a
    /// percentage of score or gold.
    /// </summary>
    public class IngameMissionInfo
    {
        public INGAME_MISSION_TYPE missionType;
        public int goalCount;
        public int rewardCount;
        public INGAME_MISSION_REWARD_TYPE rewardType;
    }

    public enum INGAME_MISSION_REWARD_TYPE
    {
        GOLD,
        SCORE
    }

    public enum INGAME_MISSION_TYPE
    {
        COIN,
        BOLT
    }

    /// <summary>
    /// rewardCount is read as a percentage, so 20 gives 0.2. The result is zero unless the mission
    /// pays in score and its goal has been reached.
    /// </summary>
    public float GetScoreBonusRate()
    {
        float rate = 0;
        if (ingameMissionList[curIngameMissionIndex].rewardType == INGAME_MISSION_REWARD_TYPE.SCORE &&
            curIngameMissionCnt >= ingameMissionList[curIngameMissionIndex].goalCount)
        {
            rate += ingameMissionList[curIngameMissionIndex].rewardCount * 0.01f;
        }

        return rate;
    }

    /// <summary>
    /// Same rule as GetScoreBonusRate, but for missions that pay in gold.
    /// </summary>
    public float GetGoldBonusRate()
    {
        float rate = 0;
        if (ingameMissionList[curIngameMissionIndex].rewardType == INGAME_MISSION_REWARD_TYPE.GOLD &&
            curIngameMissionCnt >= ingameMissionList[curIngameMissionIndex].goalCount)
        {
            rate += ingameMissionList[curIngameMissionIndex].rewardCount * 0.01f;
        }

        return rate;
    }

    /// <summary>
    /// The camera's booster flag is shared with the pit-in booster. Each Stop call sets it to false
    /// no matter whether the other boost is still running.
    /// </summary>
    public void StartDriftBooster()
    {
        driftBoost = true;
        smoothFollowCamera.UseBooster = true;
    }

    public void StopDriftBooster()
    {
        driftBoost = false;
        smoothFollowCamera.UseBooster = false;
    }

    public void StartPitinBooster()
    {
        pitinBoost = true;
        smoothFollowCamera.UseBooster = true;
    }

    public void StopPitinBooster()
    {
        pitinBoost = false;
        smoothFollowCamera.UseBooster = false;
    }

    /// <summary>
    /// Each use raises the step, capped at 3, and counts toward the GET_BOOSTER mission. The effect
    /// and sounds restart on every call, even at the cap.
    /// </summary>
    public void UseBooster()
    {
        self.SetMissionCountInGame(MISSION_TYPE.GET_BOOSTER, 1);

        boostStep++;
        if (boostStep > 3)
        {
            boostStep = 3;
        }
        manualBoost = true;

        StartBoostEffect();

        objectBoostLabel.SetActive(true);
        objectBoostLabel.GetComponent<UILabel>().text = string.Format("{0}", boostStep);

        RunCarLogic.self.PlayBoosterStartEffect(boostStep);
    }

    /// <summary>
    /// Clears the manual boost completely. UpdateRun drops its part of the speed target on the next
    /// frame.
    /// </summary>
    public void StopBooster()
    {
        StopBoostEffect();

        manualBoost = false;
        boostStep = 0;
        RunCarLogic.self.DetachBoosterEffect();

        objectBoostLabel.SetActive(false);
        objectBoostLabel.GetComponent<UILabel>().text = string.Format("0");
    }

    /// <summary>
    /// Stops the visuals but keeps manualBoost and boostStep, so ResumeBooster can restore the same
    /// level after a pit-in.
    /// </summary>
    private void PauseBooster()
    {
        boostPause = true;
        StopBoostEffect();

        RunCarLogic.self.DetachBoosterEffect();
    }

    /// <summary>
    /// The effect comes back only if a manual step was kept across the pause.
    /// </summary>
    private void ResumeBooster()
    {
        boostPause = false;

        if (boostStep > 0)
        {
            RunCarLogic.self.AtachBoosterEffect();
            StartBoostEffect();
        }
    }

    /// <summary>
    /// Sends the car-effect and run-loop sound cues for boosting. StopBoostEffect sends the same
    /// car cue and switches the run loop back to index 0.
    /// </summary>
    private void StartBoostEffect()
    {
        boostEffect = true;

        RunCarLogic.self.UseBooster();

        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 4);
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIORUN, 1);
    }

    private void StopBoostEffect()
    {
        boostEffect = false;

        RunCarLogic.self.StopBooster();

        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 4);
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIORUN, 0);
    }

    /// <summary>
    /// Changes only the label text; the boost step and speed stay as they are.
    /// </summary>
    public void SetBoosterLabelForTutorial(int boosterStep)
    {
        objectBoostLabel.GetComponent<UILabel>().text = string.Format("{0}", boosterStep);
    }

    /////////////////////////////////////////////////////////////////
    #region PitinRewardTable

    List<List<PitinRewardInfo>> pitinRewardRateTable = null;

    /// <summary>
    /// Reads the pit-in reward table from Resources. Each &lt;pitin&gt; element becomes one list of
    /// &lt;reward&gt; entries, in file order, and the list's place in the outer table is its stage
    /// index. Type names must match PITIN_REWARD_TYPE exactly, or Enum.Parse throws and the method
    /// returns false with a partly filled table. Any table from an earlier call is thrown away
    /// first.
    /// </summary>
    public bool LoadPitinRewardData()
    {
        // clear list
        if (pitinRewardRateTable != null)
        {
            int count = pitinRewardRateTable.Count;
            for (int n = 0; n < count; n++)
            {
                if (pitinRewardRateTable[n] != null)
                {
                    pitinRewardRateTable[n].Clear();	// 피팅 보상.
                    pitinRewardRateTable[n] = null;
                }
            }
            pitinRewardRateTable.Clear();
            pitinRewardRateTable = null;
        }

        // alloc mem
        pitinRewardRateTable = new List<List<PitinRewardInfo>>();

        PitinRewardInfo rewardInfo = null;
        List<PitinRewardInfo> listReward = null;
        string str = string.Empty;

        string filePath = "AppGlobal/Data/PitinRewardTable";

        TextAsset Doc = Resources.Load(filePath) as TextAsset;

        byte[] byteBuffer = Doc.bytes;

        MemoryStream stream = new MemoryStream(byteBuffer, 0, byteBuffer.Length);

        XmlTextReader xmlRead = new XmlTextReader(stream);
        // With no resolver, the reader does not fetch external entities or DTDs named by the
        // document.
        xmlRead.XmlResolver = null;

        try
        {
            while (xmlRead.Read())
            {
                if (xmlRead.NodeType == XmlNodeType.Element)
                {
                    switch (xmlRead.Name)
                    {
                        case "pitin":
                            listReward = new List<PitinRewardInfo>();
                            break;
                        case "reward":
                            rewardInfo = new PitinRewardInfo();
                            break;
                        case "rewardtype":
                            str = xmlRead.ReadElementContentAsString();
                            rewardInfo.rewardType = (PITIN_REWARD_TYPE)System.Enum.Parse(typeof(PITIN_REWARD_TYPE), str);
                            break;
                        case "rewarditemcode":
                            rewardInfo.rewardItemCode = xmlRead.ReadElementContentAsString();
                            break;
                        case "rewardcount":
                            rewardInfo.rewardCount = xmlRead.ReadElementContentAsInt();
                            break;
                        case "rewardrate":
                            rewardInfo.rewardRate = xmlRead.ReadElementContentAsInt();
                            break;
                    }
                }
                else if (xmlRead.NodeType == XmlNodeType.EndElement)
                {
                    switch (xmlRead.Name)
                    {
                        case "pitin":
                            // A stage list and a reward entry are stored only when their closing
                            // tag is read.
                            pitinRewardRateTable.Add(listReward);
                            break;
                        case "reward":
                            listReward.Add(rewardInfo);
                            break;
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            return false;
        }

        return true;
    }

    PitinRewardInfo[] pitinRewardList = null;

    /// <summary>
    /// For each stage, rolls 0 to 9999 and takes the first entry, in file order, whose rewardRate
    /// is at or below the roll, so each rate works as a threshold. For example, with rates 9000,
    /// 5000 and 0, a roll of 9500 picks the first, 6000 the second, and 100 the third. If no entry
    /// qualifies, the stage keeps an empty PitinRewardInfo.
    /// </summary>
    public bool SetPitinReward()
    {
        if (pitinRewardRateTable == null ||
           pitinRewardRateTable.Count <= 0)
        {
            return false;
        }

        int count = pitinRewardRateTable.Count;
        int ranNum = 0;

        // One slot per stage read from the table.
        pitinRewardList = new PitinRewardInfo[count];

        for (int n = 0; n < count; n++)
        {
            pitinRewardList[n] = new PitinRewardInfo();
            ranNum = Random.Range(0, 10000);
            for (int k = 0; k < pitinRewardRateTable[n].Count; k++)
            {
                if (ranNum >= pitinRewardRateTable[n][k].rewardRate)
                {
                    pitinRewardList[n].rewardType = pitinRewardRateTable[n][k].rewardType;
                    pitinRewardList[n].rewardItemCode = pitinRewardRateTable[n][k].rewardItemCode;
                    pitinRewardList[n].rewardCount = pitinRewardRateTable[n][k].rewardCount;
                    pitinRewardList[n].rewardRate = pitinRewardRateTable[n][k].rewardRate;
                    break;
                }
            }
        }

        // In the tutorial the first stage always pays 5 gems, whatever was rolled.
        if (AppGlobal.self.IsPlayTutorial() == true)
        {
            pitinRewardList[0].rewardType = PITIN_REWARD_TYPE.GEM;
            pitinRewardList[0].rewardItemCode = "NONE";
            pitinRewardList[0].rewardCount = 5;
            pitinRewardList[0].rewardRate = 0;
        }

        return true;
    }

    public PitinRewardInfo GetPitinReward(int pitinIndex)
    {
        // Indexes at or past the end give null instead of throwing.
        if (pitinRewardList.Length <= pitinIndex)
        {
            return null;
        }

        return pitinRewardList[pitinIndex];
    }

    /// <summary>
    /// Multiplies the entry's count in place and appends that same object to the result list, so
    /// the stage entry in pitinRewardList now holds the multiplied count.
    /// </summary>
    public void ProvidePitinReward(PitinRewardInfo rewardInfo, int rewardCount)
    {
        if (rewardInfo != null)
        {
            rewardInfo.rewardCount = rewardInfo.rewardCount * rewardCount;
        }

        AppGlobal.self.resultPitinReward.Add(rewardInfo);
    }
    #endregion


    #region IngameMissionInfo

    /// <summary>
    /// Table read by LoadIngameAdditionalInfoData. SetIngameMission picks one row per run through
    /// curIngameMissionIndex, and curIngameMissionCnt counts progress on it.
    /// </summary>
    List<IngameMissionInfo> ingameMissionList = null;
    int curIngameMissionIndex = 0;
    int curIngameMissionCnt = 0;

    /// <summary>
    /// Reads the mission table from Resources. The list is rebuilt when the
    /// &lt;ingame_mission_table&gt; element opens, and each &lt;ingame_mission&gt; is added when
    /// its closing tag is read. Type names must match the enums, or the method returns false with
    /// the list partly filled.
    /// </summary>
    public bool LoadIngameAdditionalInfoData()
    {
        IngameMissionInfo ingameMission = null;
        string str = string.Empty;

        string filePath = "AppGlobal/Data/IngameAdditionalInfo";

        TextAsset Doc = Resources.Load(filePath) as TextAsset;

        byte[] byteBuffer = Doc.bytes;

        MemoryStream stream = new MemoryStream(byteBuffer, 0, byteBuffer.Length);

        XmlTextReader xmlRead = new XmlTextReader(stream);
        xmlRead.XmlResolver = null;

        try
        {
            while (xmlRead.Read())
            {
                if (xmlRead.NodeType == XmlNodeType.Element)
                {
                    switch (xmlRead.Name)
                    {
                        case "ingame_mission_table":
                            {
                                // clear list
                                if (ingameMissionList != null)
                                {
                                    ingameMissionList.Clear();
                                    ingameMissionList = null;
                                }

                                // alloc mem
                                ingameMissionList = new List<IngameMissionInfo>();
                            }
                            break;
                        case "ingame_mission":
                            ingameMission = new IngameMissionInfo();
                            break;
                        case "ingame_mission_type":
                            str = xmlRead.ReadElementContentAsString();
                            ingameMission.missionType = (INGAME_MISSION_TYPE)System.Enum.Parse(typeof(INGAME_MISSION_TYPE), str);
                            break;
                        case "ingame_mission_goalcnt":
                            ingameMission.goalCount = xmlRead.ReadElementContentAsInt();
                            break;
                        case "ingame_mission_rewardcnt":
                            ingameMission.rewardCount = xmlRead.ReadElementContentAsInt();
                            break;
                        case "ingame_mission_rewardtype":
                            str = xmlRead.ReadElementContentAsString();
                            ingameMission.rewardType = (INGAME_MISSION_REWARD_TYPE)System.Enum.Parse(typeof(INGAME_MISSION_REWARD_TYPE), str);
                            break;
                    }
                }
                else if (xmlRead.NodeType == XmlNodeType.EndElement)
                {
                    switch (xmlRead.Name)
                    {
                        case "ingame_mission":
                            ingameMissionList.Add(ingameMission);
                            break;
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Chooses one mission uniformly at random and resets its progress.
    /// </summary>
    public bool SetIngameMission()
    {
        if (ingameMissionList == null || ingameMissionList.Count <= 0)
        {
            return false;
        }

        curIngameMissionIndex = Random.Range(0, ingameMissionList.Count);
        curIngameMissionCnt = 0;

        return true;
    }

    /// <summary>
    /// Returns false only when no mission table is loaded. Calls with a different type, or after
    /// the goal is reached, do nothing and return true. For example, with a goal of 3, the third
    /// matching call marks the board complete, and the first two update its count.
    /// </summary>
    public bool UdpateIngameMission(INGAME_MISSION_TYPE missionType)
    {
        if (ingameMissionList == null ||
           ingameMissionList.Count <= 0 ||
           curIngameMissionIndex >= ingameMissionList.Count)
        {
            return false;
        }
        if (curIngameMissionCnt >= ingameMissionList[curIngameMissionIndex].goalCount)
        {
            return true;
        }
        if (missionType != ingameMissionList[curIngameMissionIndex].missionType)
        {
            return true;
        }

        curIngameMissionCnt++;	// 미션수행 횟수 + 1

        if (curIngameMissionCnt >= ingameMissionList[curIngameMissionIndex].goalCount)
        {
            objectIngameMissionBoard.SetComplete();
        }
        else
        {
            objectIngameMissionBoard.UpdateWindow(curIngameMissionCnt);
        }

        return true;
    }

    public bool IsIngameMissionSuccess()
    {
        return curIngameMissionCnt >= ingameMissionList[curIngameMissionIndex].goalCount;
    }

    #endregion IngameMissionInfo



    #region Others

    /// <summary>
    /// Reads the tally for a mission type; flag types give 1 or 0, and unlisted types give 0.
    /// GET_SCORE reads resultTotalScore, which stays 0 from Awake until GameOver fills it.
    /// </summary>
    public int GetMissionCountInGame(MISSION_TYPE missionType)
    {
        switch (missionType)
        {
            case MISSION_TYPE.GET_BATTERY:
                return batteryCount;
            case MISSION_TYPE.GET_MOTOR:
                return motorCount;
            case MISSION_TYPE.GET_TIRE:
                return tireCount;
            case MISSION_TYPE.GET_BOOSTER:
                return boosterCount;
            case MISSION_TYPE.USE_KLAXON:
                return klaxonCount;
            case MISSION_TYPE.PITIN:
                return tutorialPitinCount;
            case MISSION_TYPE.GET_BOLT:
                return boltCount;
            case MISSION_TYPE.GET_COIN:
                return coinCount;
            case MISSION_TYPE.GET_CHARGE_PARTS:
                return chargePartsCount;
            case MISSION_TYPE.GET_SHIELD:
                return shieldCount;
            case MISSION_TYPE.GET_MAGNETIC:
                return magneticCount;

            case MISSION_TYPE.USE_START_BOOSTER:
                return isUseStartBooster == true ? 1 : 0;
            case MISSION_TYPE.USE_ENHANCED_PARTS:
                return isUseEnhancedParts == true ? 1 : 0;
            case MISSION_TYPE.USE_ENHANCED_SPEED:
                return isUseEnhancedSpeed == true ? 1 : 0;

            case MISSION_TYPE.GET_SCORE:
                return (int)AppGlobal.self.resultTotalScore;
        }

        return 0;
    }
    public void SetMissionCountInGame(MISSION_TYPE missionType, int addCnt)
    {
        // Nothing is counted in tutorial or MAXIMUM runs. Flag types are set whatever addCnt is,
        // and GET_SCORE is not counted here.
        if (AppGlobal.self.IsPlayTutorial() || self.RushMode == RUSH_MODE.MAXIMUM)
        {
            return;
        }

        switch (missionType)
        {
            case MISSION_TYPE.GET_BATTERY:
                batteryCount += addCnt;
                break;
            case MISSION_TYPE.GET_MOTOR:
                motorCount += addCnt;
                break;
            case MISSION_TYPE.GET_TIRE:
                tireCount += addCnt;
                break;
            case MISSION_TYPE.GET_BOOSTER:
                boosterCount += addCnt;
                break;
            case MISSION_TYPE.USE_KLAXON:
                klaxonCount += addCnt;
                break;
            case MISSION_TYPE.PITIN:
                tutorialPitinCount += addCnt;
                break;
            case MISSION_TYPE.GET_BOLT:
                boltCount += addCnt;
                break;
            case MISSION_TYPE.GET_COIN:
                coinCount += addCnt;
                break;
            case MISSION_TYPE.GET_CHARGE_PARTS:
                chargePartsCount += addCnt;
                break;
            case MISSION_TYPE.GET_SHIELD:
                shieldCount += addCnt;
                break;
            case MISSION_TYPE.GET_MAGNETIC:
                magneticCount += addCnt;
                break;
            case MISSION_TYPE.USE_START_BOOSTER:
                isUseStartBooster = true;
                break;
            case MISSION_TYPE.USE_ENHANCED_PARTS:
                isUseEnhancedParts = true;
                break;
            case MISSION_TYPE.USE_ENHANCED_SPEED:
                isUseEnhancedSpeed = true;
                break;
        }
    }

    /// <summary>
    /// Re-sorts the missions and refreshes the list. The button highlight uses flag 1 on the result
    /// screen and 0 otherwise.
    /// </summary>
    public void UpdateMission()
    {
        AppGlobal.self.SortMission();
        missionWindow.SetItems();
        objectMissionButton.SetActiveDeco(AppGlobal.self.clearMissionList.Count > 0, GameState == GAMESTATE.RESET ? 1 : 0);
    }

    public bool GettingRewardMission(MISSION_TYPE missionType)
    {
        // Nothing happens unless there is a current mission of this type and AppGlobal reports
        // reward result 1 for it.
        MissionInfo missionInfo = AppGlobal.self.GetCurMission(missionType);

        if (missionInfo == null)
        {
            return false;
        }

        int rewardType = AppGlobal.self.GettingRewardMission(missionType);

        if (rewardType != 1)
        {
            return false;
        }

        missionSuccessWindow.WindowActive(missionInfo);
        AppGlobal.self.SortMission();
        missionWindow.SetItems();
        objectMissionButton.SetActiveDeco(AppGlobal.self.clearMissionList.Count > 0, GameState == GAMESTATE.RESET ? 1 : 0);

        return true;
    }

    /// <summary>
    /// True means only that the purchase request was sent, not that it has finished.
    /// </summary>
    public bool PurchaseGem(SKU_TYPE sku)
    {
        if (AppGlobal.self.IsEnablePurchase == false)
        {
            return false;
        }

        PlatformManager._self.PurchaseWithoutPayload(sku);

        return true;
    }

    /// <summary>
    /// Only closes the shop window; this method grants no gems itself.
    /// </summary>
    public void ProvideGemByPurchase(SKU_TYPE sku)
    {
        if (shopWindow != null)
        {
            shopWindow.ClosePopup();
        }
    }

    /// <summary>
    /// Returns -1 for no package, 0 if it was already bought, and 1 once the purchase request has
    /// been sent.
    /// </summary>
    public int PurchasePackage(PackageInfo packageInfo)
    {
        if (packageInfo == null)
        {
            return -1;
        }

        if (AppGlobal.self.IsPurchasedPackage(packageInfo.type) == true)
        {
            return 0;
        }

        // 결제 진행.
        PlatformManager._self.PurchaseWithoutPayload(packageInfo.sku);

        return 1;
    }

    public void ProvideRewardByPackage(PACKAGE_TYPE packageType)
    {
        if (packageType == PACKAGE_TYPE.NEWBIE && packageNewbieWindow != null)
        {
            packageNewbieWindow.ClosePopup();
        }
        else if (packageType == PACKAGE_TYPE.LUXURY && packageLuxuryWindow != null)
        {
            packageLuxuryWindow.ClosePopup();
        }
        else if (packageType == PACKAGE_TYPE.GEM && packageGemWindow != null)
        {
            packageGemWindow.ClosePopup();
        }
    }

    /// <summary>
    /// continue 시 재화가 모자를 때 처리
    /// </summary>
    public void ProcessLackGemByContinue()
    {
        // 팝업 오픈할 수 있는 상황이면 패키지 팝업으로
        if (AppGlobal.self.IsCanOpenPackage(PACKAGE_TYPE.GEM) == true)
        {
            // When the gem package may be offered it is opened in place of the shop, and the shop
            // stays closed.
            packageGemWindow.OpenPopup();
            return;
        }

        shopWindow.OpenPopup();

    }

    /// <summary>
    /// Lets a caller yield until the common popup's own coroutine ends, then read the choice
    /// through GetCommonPopupMessage.
    /// </summary>
    public IEnumerator OpenPopupCommonMessage(string comment, string strOkBtn, float bgAlpha, int btnNum = 1)
    {
        yield return StartCoroutine(commonWindow.TaskOpenPopup(comment, strOkBtn, bgAlpha, btnNum));
    }

    public COMMON_POPUP_MESSAGE GetCommonPopupMessage()
    {
        return commonWindow.CurPopupMsg;
    }

    #endregion

    #region Tutorial

    /// <summary>
    /// Each tutorial method acts only when the global step equals the step it handles. It then
    /// moves the global step on and shows that step's tooltip, so calls made out of order or
    /// repeated do nothing.
    /// </summary>
    public void TutorialBooster1()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.BOOSTER_STEP1)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.BOOSTER_STEP1);
    }

    public void TutorialBooster2()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.BOOSTER_STEP2)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.BOOSTER_STEP2);
    }

    public void TutorialBooster3()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.BOOSTER_STEP3)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        // This step also puts the car into its booster tutorial state before the tooltip appears.
        RunCarLogic.self.SetStatusTutorialBoosterStep3();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.BOOSTER_STEP3);
    }

    public void TutorialBooster4()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.BOOSTER_STEP4)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.BOOSTER_STEP4);
    }

    public void TutorialBooster5()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.BOOSTER_STEP5)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.BOOSTER_STEP5);
    }

    public void TutorialBooster6()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.BOOSTER_STEP6)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.BOOSTER_STEP6);
    }

    public void TutorialBooster7()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.BOOSTER_STEP7)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.BOOSTER_STEP7);
    }

    public void TutorialBooster8()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.BOOSTER_STEP8)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.BOOSTER_STEP8);
    }

    public void TutorialBooster9()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.BOOSTER_STEP9)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.BOOSTER_STEP9);
    }

    public void TutorialEnergy1()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.ENERGY_STEP1)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.ENERGY_STEP1);
    }

    public void TutorialEnergy2()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.ENERGY_STEP2)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.ENERGY_STEP2);
    }

    /// <summary>
    /// Hides the HUD and pauses boosting the same way as EventReady, but without the PREOVER check
    /// and without changing the state.
    /// </summary>
    public void TutorialEvent1()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.EVENT_STEP1)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();

        objectPitinRewardBoard.SetActiveWindow(false);
        objectIngameMissionBoard.SetActiveWindow(false);
        objectLButton.SetActiveController(false);
        objectRButton.SetActiveController(false);
        klaxonBtnWindow.InActiveWindow();


        // 이벤트 게임을 위해 Boost를 일시 정지.
        boostPause = true;

        SteeringWindowLogic.self.EventIn();
        DalligoEventWindowLogic.self.ActiveButton(true);

        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.EVENT_STEP1);
    }

    public void TutorialEvent2()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.EVENT_STEP2)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.EVENT_STEP2);
    }

    public void TutorialEvent3()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.EVENT_STEP3)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.EVENT_STEP3);
    }

    public void TutorialEvent4()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.EVENT_STEP4)
        {
            return;
        }

        AppGlobal.self.MoveNextTutorial();
        // The current tooltip is hidden before the next one is shown.
        DalligoTooltipWindowLogic.self.HideTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.EVENT_STEP4);
    }

    public void TutorialEvent5()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.EVENT_STEP5)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();

        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.EVENT_STEP5);
    }

    public void TutorialEvent6()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.EVENT_STEP6)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.EVENT_STEP6);
    }

    public void TutorialHurdleAndKlaxon1()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.HURDLE_KLAXON_STEP1)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.HURDLE_KLAXON_STEP1);
    }

    public void TutorialHurdleAndKlaxon2()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.HURDLE_KLAXON_STEP2)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.HURDLE_KLAXON_STEP2);
    }

    public void TutorialHurdleAndKlaxon3()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.HURDLE_KLAXON_STEP3)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.HURDLE_KLAXON_STEP3);
    }

    public void TutorialPitin1()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.PITIN_STEP1)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();

        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.PITIN_STEP1);
    }

    public void TutorialPitin2()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.PITIN_STEP2)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();

        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.PITIN_STEP2);
    }

    public void TutorialPitin3()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.PITIN_STEP3)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.PITIN_STEP3);
    }

    public void TutorialPitin4()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.PITIN_STEP4)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.PITIN_STEP4);
    }

    public void TutorialPitin5()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.PITIN_STEP5)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.PITIN_STEP5);
    }

    public void TutorialPitin6()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.PITIN_STEP6)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();
        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.PITIN_STEP6);
    }

    /// <summary>
    /// Shows the pause button again, which Start hid for tutorial runs, and moves the car into its
    /// tutorial-finish state.
    /// </summary>
    public void TutorialFinish()
    {
        if (AppGlobal.self.TutorialStep != TUTORIAL_STEP.FINISH)
        {
            return;
        }
        AppGlobal.self.MoveNextTutorial();

        objectPauseBtn.SetActive(true);
        RunCarLogic.self.SetStatusTutorialFinish();

        DalligoTooltipWindowLogic.self.ShowTutorial(TUTORIAL_STEP.FINISH);
    }

    #endregion Tutorial
}
