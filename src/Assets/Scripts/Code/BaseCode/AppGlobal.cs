/*
 * Keeps the game's process-wide state in one persistent MonoBehaviour singleton: option values
 * mirrored to PlayerPrefs, XML balance tables read from Resources at startup, and the player's
 * progress held in a SaveData object. Awake loads the tables and resets runtime state.
 * ParseUserDataFromString later fills SaveData from a versioned Base64 string and copies it into
 * the working fields. SaveDataToStorage copies those fields back and hands the encoded string to
 * PlatformManager. Garage, shop and run code call the query, purchase, upgrade, mission and result
 * methods, many of which change working fields and then persist through the MyGem or MyCoin
 * setters or an explicit save. Tables must be loaded before any getter indexes them, and the save
 * must be parsed before car, mission and currency methods see real progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml;

using UnityEngine;


/// <summary>
/// Meant to exist once per process; the static self points at the surviving instance, and other
/// code reaches shared state through it.
/// </summary>
public class AppGlobal : MonoBehaviour
{

    //scene의 개수가 늘어나면 .cs로 만들고, 
    //늘어난 .cs를 상속받는 base scene 클래스를 만들어준다.
    //static 함수에 추가해준다.
    private const string SCENE_TITLE_NAME = "scene_title";
    /// <summary>
    /// Scene names compared with Application.loadedLevelName in OnLevelWasLoaded to set curScene; a
    /// loaded scene whose name is not among these leaves curScene as it was.
    /// </summary>
    private const string SCENE_CHAGO_NAME = "scene_chago";
    private const string SCENE_MANDLGO_NAME = "scene_mandlgo";
    private const string SCENE_DALLIGO_NAME = "scene_dalligo";
    private const string SCENE_DALLIGO_MAXIMUM_NAME = "scene_dalligo_maximum";

    /// <summary>
    /// Number of playable cars: the car loaders read one CarNN and one CarLookNN file per index
    /// below it, and the per-car getters treat any index outside 0..MAX_CAR-1 as invalid.
    /// </summary>
    public const int MAX_CAR = 6;
    /// <summary>
    /// Sizes myCar and the copy loop in SaveDataToStorage; SetDataFromSaveData copies only the
    /// first MAX_CAR entries back.
    /// </summary>
    public const int MAX_SAVECAR = 15;
    public const int MAX_SKILL_GRADE = 5;
    public const int NUM_MISSION = 29;    
    public const int MAX_MISSION_STEP = 5;

    /// <summary>
    /// MAX_GRADE bounds look grades to 0..4. MAX_LEVEL is also the base of the mission packing,
    /// where each slot stores count * 10 + step, and the threshold of the one-in-ten gem roll after
    /// a run.
    /// </summary>
    public const int MAX_GRADE = 5;
    public const int MAX_LEVEL = 10;

    /// <summary>
    /// Car levels run from 1 up to MAX_CAR_LEVEL. Stat levels run from 0 to MAX_LVSTAT inclusive,
    /// so the stat getters read indexes 0..5 of each CarInfo array.
    /// </summary>
    public const int MAX_CAR_LEVEL = 15;
    public const int MAX_LVSTAT = 5;

    public const int MAXIMUM_MODE_CAR_TYPE = 4;
    public const int MAXIMUM_MODE_CAR_GRADE = 4;

    [HideInInspector]
    public string _os;

    [HideInInspector]
    public static string _resourcePath;
    [HideInInspector]
    public static string _documentPath;

    private string curVersion = "0.23"; //점마다 초기화

    /// <summary>
    /// Set by the first Awake to run; any later instance finds it non-null and destroys itself.
    /// </summary>
    private static AppGlobal _self = null;
    public static AppGlobal self
    {
        get { return _self; }
    }

    #region valuable
    private float oldTimeScale = 1.0f;
    private LANGUAGE_TYPE curLanguage;
    private bool isEnablePurchase;
    private bool isEnableGem4;
    #endregion

    #region Option - Local
    private int vibrateActive = 1;
    private float soundBGM = 1.0f;
    private float soundFX = 1.0f;
    private float swipeSensitivity = 0.5f;
    #endregion

    #region UserData - Storage
    /// <summary>
    /// Serialized progress record: Awake creates an empty one, ParseUserDataFromString replaces it,
    /// and SaveDataToStorage writes the working fields back into it before encoding.
    /// </summary>
    private SaveData _saveData;
    /// <summary>
    /// Three-digit prefix read from the save string and written back unchanged on every save.
    /// </summary>
    private int _saveDataVersion;
    private CarInfo[][] carInfo;
    /// <summary>
    /// Base stats and prices per car, indexed by car type in file order Car00..Car05.
    /// </summary>
    private List<CarInfo> carTable = null;
    /// <summary>
    /// Look bonuses and prices: the outer index is the car type, the inner index is the look grade
    /// in the order listed in that car's CarLookNN file.
    /// </summary>
    private List<List<CarLookInfo>> carLookTable = null;
    /// <summary>
    /// Each skill type maps to its grade entries in file order; GetSkillInfo and
    /// GetPriceSkillUpgrade index this list directly by grade.
    /// </summary>
    private Dictionary<SKILL_TYPE, List<SkillInfo>> skillTable = null;
    /// <summary>
    /// Each mission type maps to its step entries in file order; GetMission reads a 1-based step at
    /// index step-1.
    /// </summary>
    private Dictionary<MISSION_TYPE, List<MissionInfo>> missionTable = null;
    private Dictionary<ITEM_TYPE, ItemInfo> itemTable = null;
    private Dictionary<SKU_TYPE, PurchaseInfo> purchaseItemTable = null;
    /// <summary>
    /// ExpByLevel holds the experience of each level entry and ExpTotalByLevel the running sum,
    /// both indexed by level as listed in CarExpTable.
    /// </summary>
    private int[] ExpByLevel;
    private int[] ExpTotalByLevel;
    private Dictionary<PACKAGE_TYPE, PackageInfo> packageTable = null;


    public SKU_TYPE sku = SKU_TYPE.NONE;
    public string orderId = "";
    public string payLoad = "";    

    /// <summary>
    /// Bit set of PACKAGE_TYPE values already bought, saved with SaveData.
    /// </summary>
    private int packageState = 0;
    /// <summary>
    /// Times after which each package offer may be shown again; Awake sets them three minutes ahead
    /// and SetPackageOpenState pushes one ten minutes ahead.
    /// </summary>
    private DateTime packageLuxuryNextOpenTime;
    private DateTime packageNewbieNextOpenTime;
    private DateTime packageGemNextOpenTime;

    public bool guestLogin = false;

    /// <summary>
    /// Current step entry for each mission type, rebuilt by SetDataFromSaveData and advanced by
    /// GettingRewardMission.
    /// </summary>
    private Dictionary<MISSION_TYPE, MissionInfo> curMissionList = null;

    
    #endregion

    #region Logic & State

    [HideInInspector]
    public int gameMode = 0;

    [HideInInspector]
    private SCENE curScene = SCENE.scene_title;

    /// <summary>
    /// Filled by SortMission: cleared but unclaimed, in progress ordered by step, and finished.
    /// </summary>
    public List<MISSION_TYPE> clearMissionList = null;
    public List<MISSION_TYPE> inprogressMissionList = null;
    public List<MISSION_TYPE> completeMissionList = null;    

    // for play controller type
    [HideInInspector]
    public int controllerType = 1;

    // for result state
    [HideInInspector]
    public int resultDistance = 0;
    [HideInInspector]
    public int resultBolt = 0;
    [HideInInspector]
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt resultTotalScore = 0;
    [HideInInspector]
	public int resultBonusScore = 0;
    [HideInInspector]
	public int resultCoin = 0;
    [HideInInspector]
	public int resultBonusCoin = 0;
    [HideInInspector]
	public int resultExp = 0;
    [HideInInspector]
	public int resultGem = 0;

    [HideInInspector]
    public List<PitinRewardInfo> resultPitinReward;

    //최고 점수 저장을 위해서
    [HideInInspector]
    public int resultTotalScoreBest = 0;
    [HideInInspector]
    public int resultTotalScoreBestMaximum = 0;

    [HideInInspector]
    public int eventTouchCount = 0; // for curious event

	/// <summary>
	/// A value of zero or more replaces the computed speed in GetCurSpeedGauge; a negative value
	/// leaves the table-based speed in effect.
	/// </summary>
	public float manualSpeed = -1f;


    #endregion

    #region Tutorial & Guide
    /// <summary>
    /// Read from PlayerPrefs in Awake; MoveNextTutorial advances it in memory and only
    /// CompleteTutorial writes it back.
    /// </summary>
    private TUTORIAL_STEP tutorialStep = TUTORIAL_STEP.NONE;
    /// <summary>
    /// Bit set of GUIDE_TYPE values already shown, written to PlayerPrefs on each change.
    /// </summary>
    private int guideState = 0;

    public bool localDataReset = false;
    public bool storageDataReset = false;
    public bool tutorialPrefReset = false;

    public bool tutoriaSkip = false;

    public bool nodieForTest;

    #endregion

    #region UserData - Local
    private int myGem = 0;
    private int myCoin = 0;
    private short mySBooster = 0;
    private short enhancedParts = 0;
    private short enhancedSpeed = 0;
    /// <summary>
    /// selectModel is the look grade being previewed; selectModelLast is the grade applied to the
    /// driving car and used by the GetCur*Gauge methods.
    /// </summary>
    private int selectModel = -1;
    private int selectModelLast = 0;
    // 0 : elk, 1: bison, 2 : bear, 3 : tiger, 4 : rhino, 5 : lion
    private int myCarID = 0;
    /// <summary>
    /// myCarTempID is the car being viewed, which may be unowned; myCarID is the car that runs,
    /// levels and stat upgrades use, and SetSelectCar moves it only to an owned car.
    /// </summary>
    private int myCarTempID = 0;

    // for skill
    private int coinGrade = 0;
    private int boltGrade = 0;
    private int boosterGrade = 0;
    private int klaxonGrade = 0;
    private int chargePartsGrade = 0;
    private int magneticGrade = 0;
    private int shieldGrade = 0;

    // attendance
    private DateTime attendanceTime;
    /// <summary>
    /// Capped at 5 by the AttendanceCount setter.
    /// </summary>
    private int attCount = 0;

    #endregion

    /// <summary>
    /// Working copies of per-car progress; replaced from SaveData in SetDataFromSaveData and copied
    /// back on save.
    /// </summary>
    [HideInInspector]
    public Car[] myCar;

    #region Local Enum - Key

    public readonly float LIMIT_SPEED = 60.0f;
    public readonly float LIMIT_BATTERY = 100.0f;
    public readonly float LIMIT_TIRE = 200.0f;
    public readonly float LIMIT_MOTOR = 200.0f;

    public readonly float BATTERY_CONSUME_TIME = 0.1f;
    public readonly float MOTOR_CONSUME_TIME = 0.1f;
    public readonly float TIRE_CONSUME_TIME = 0.1f;

	public readonly float BATTERY_CONSUME_MOUNT = 0.04f;
	public readonly float MOTOR_CONSUME_MOUNT = 0.078f;
    public readonly float TIRE_CONSUME_MOUNT = 0.078f;

    public readonly float BATTERY_CONSUME_MOUNT_BATTLE = 0.025f;
    public readonly float MOTOR_CONSUME_MOUNT_BATTLE = 0.031f;
    public readonly float TIRE_CONSUME_MOUNT_BATTLE = 0.031f;
    #endregion
    /// <summary>
    /// Reward bonus by number of successes: 0 gives 0%, each success adds 5%, up to 25% at five;
    /// GetRewardRateBySuccessInRush handles counts outside the table.
    /// </summary>
    private float[] RewardRateBySuccessInRush = new float[] { 0.0f, 0.05f, 0.10f, 0.15f, 0.20f, 0.25f };

    #region Static Variable
    /// <summary>
    /// Set by HandleNotification from push payload fields and cleared in Start.
    /// </summary>
    private static string extraMessage;
    #endregion
    #region public Function
    #region AppGlobal
    public float OldTimeScale { get { return oldTimeScale; } }
    public string CurVersion { get { return curVersion; } }

    public LANGUAGE_TYPE CurLanguage { get { return curLanguage; } }
    public bool IsEnablePurchase { get { return isEnablePurchase; } }
    public bool IsEnableGem4 { get { return isEnableGem4; } }
    
    public SCENE CurScene { get { return curScene; } }

    /// <summary>
    /// Each option setter writes the value to PlayerPrefs at once, so it survives a restart without
    /// a SaveData round trip; Awake reads the same keys with the same defaults as these fields.
    /// </summary>
    public int VibrateActive
    {
        get { return vibrateActive; }
        set { vibrateActive = value; PlayerPrefs.SetInt(LOCAL_DATA_KEY.OPTION_VIBRATE_ACTIVE.ToString(), vibrateActive); }
    }
    
    public float SoundBGM 
    { 
        get { return soundBGM; } 
        set 
        { 
            soundBGM = value;
            PlayerPrefs.SetFloat(LOCAL_DATA_KEY.OPTION_SOUND_BGM.ToString(), soundBGM);
        } 
    }
    
    public float SoundFX 
    { 
        get { return soundFX; } 
        set 
        { 
            soundFX = value;
            PlayerPrefs.SetFloat(LOCAL_DATA_KEY.OPTION_SOUND_FX.ToString(), soundFX);
        } 
    }

    public float SwipeSensitivity
    {
        get { return swipeSensitivity; }
        set
        {
            swipeSensitivity = value;
            PlayerPrefs.SetFloat(LOCAL_DATA_KEY.OPTION_SWIPE_SENSITIVITY.ToString(), swipeSensitivity);
        }
    }

    /// <summary>
    /// Stored in SaveData rather than PlayerPrefs, so setting it triggers a full SaveDataToStorage.
    /// </summary>
    public byte IsPlayMaximumMode
    {
        get { return _saveData.isPlayMaximumMode; }
        set
        {
            _saveData.isPlayMaximumMode = value;
            SaveDataToStorage();
        }
    }
    
    public TUTORIAL_STEP TutorialStep { get { return tutorialStep; } }
    /// <summary>
    /// Increases are added to accGem as lifetime earnings; decreases leave it alone. Example: myGem
    /// 10 set to 15 adds 5 to accGem, then set to 12 adds nothing. Every assignment, even of the
    /// same value, saves through SaveDataToStorage.
    /// </summary>
    public int MyGem 
    { 
        get { return myGem; } 
        set 
        { 
            if (value > myGem) 
            { 
                _saveData.accGem += value - myGem; 
            } 
            myGem = value; 
            SaveDataToStorage(); 
        } 
    }
    /// <summary>
    /// Same rule as MyGem, using accCoin: gains are accumulated, spending is not, and each
    /// assignment saves.
    /// </summary>
    public int MyCoin 
    { 
        get { return myCoin; }
        set 
        {
            if (value > myCoin)
            {
                _saveData.accCoin += value - myCoin;
            }
            myCoin = value;
            SaveDataToStorage(); 
        } 
    }
    /// <summary>
    /// These setters do not save; the value reaches storage on the next SaveDataToStorage, often
    /// triggered by a MyGem or MyCoin change right after.
    /// </summary>
    public short MySBooster { get { return mySBooster; } set { mySBooster = value; } }
    public short EnhancedParts { get { return enhancedParts; } set { enhancedParts = value; } }
    public short EnhancedSpeed { get { return enhancedSpeed; } set { enhancedSpeed = value; } }
    #region Skill Data

    /// <summary>
    /// Skill grades also change only memory here; SaveDataToStorage stores each as a byte.
    /// </summary>
    public int CoinGrade { get { return coinGrade; } set { coinGrade = value; } }
    public int BoltGrade { get { return boltGrade; } set { boltGrade = value; } }
    public int BoosterGrade { get { return boosterGrade; } set { boosterGrade = value; } }
    public int KlaxonGrade { get { return klaxonGrade; } set { klaxonGrade = value; } }
    public int ChargePartsGrade { get { return chargePartsGrade; } set { chargePartsGrade = value; } }
    public int MagneticGrade { get { return magneticGrade; } set { magneticGrade = value; } }
    public int ShieldGrade { get { return shieldGrade; } set { shieldGrade = value; } }

    #endregion

    /// <summary>
    /// Reads and writes SaveData directly, with no working copy, and is stored on the next save.
    /// </summary>
    public int AccumulatedRun { get { return _saveData.accRun; } set { _saveData.accRun = value; } }

    public DateTime AttendanceTime { get { return attendanceTime; } set { attendanceTime = value; } }
    /// <summary>
    /// Values above 5 are stored as 5, so setting 7 leaves 5.
    /// </summary>
    public int AttendanceCount { get { return attCount; } set { attCount = value; if (attCount > 5) attCount = 5; } }


    public int SelectModel { get { return selectModel; } }
    public int SelectModelLast { get { return selectModelLast; } }
    public int MyCarID { get { return myCarID; } }
    public int MyCarTempID { get { return myCarTempID; } }

    #endregion

    #endregion

    #region AppGlobal, System Method
    /// <summary>
    /// The reset flags are applied before the singleton check, and the check comes before any state
    /// is initialised, so a duplicate created by reloading a scene leaves the first instance's data
    /// as it is.
    /// </summary>
    void Awake()
    {
        tutoriaSkip = false;
        localDataReset = false;

        tutorialPrefReset = false;

        storageDataReset = false;
        


        if (localDataReset)
        {
            DeleteLocalData();
        }

        if (tutorialPrefReset)
        {
            PlayerPrefs.DeleteKey(LOCAL_DATA_KEY.TUTORIAL_STEP.ToString());
        }


        // First instance survives scene loads; any later one is destroyed and returns at once.
        if (_self == null)
        {
            DontDestroyOnLoad(gameObject);
            _self = this;
            
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        Application.targetFrameRate = 40;
        _os = Application.platform.ToString();


        // Records the starting time scale so RestoreToOldTimeScale has a value even if
        // SetTimeScale was never called.
        oldTimeScale = Time.timeScale;

        isEnablePurchase = true;
        isEnableGem4 = false;

        // Defaults match the field initialisers, so a missing key gives the same value as a fresh
        // install.
        vibrateActive = PlayerPrefs.GetInt(LOCAL_DATA_KEY.OPTION_VIBRATE_ACTIVE.ToString(), 1);
        soundBGM = PlayerPrefs.GetFloat(LOCAL_DATA_KEY.OPTION_SOUND_BGM.ToString(), 1.0f);
        soundFX = PlayerPrefs.GetFloat(LOCAL_DATA_KEY.OPTION_SOUND_FX.ToString(), 1.0f);
        swipeSensitivity = PlayerPrefs.GetFloat(LOCAL_DATA_KEY.OPTION_SWIPE_SENSITIVITY.ToString(), 0.5f);
        controllerType = PlayerPrefs.GetInt(LOCAL_DATA_KEY.OPTION_PLAY_CONTROLLER_TYPE.ToString(), 1);

        clearMissionList = new List<MISSION_TYPE>();
        inprogressMissionList = new List<MISSION_TYPE>();
        completeMissionList = new List<MISSION_TYPE>();
        

        // Tables load before anything reads them. Each loader returns false on a parse error, but
        // the results are not checked here, so a bad file leaves that table partly filled.
        LoadCarData();

        LoadCarLookData();
        LoadSkillData();
        LoadMissionData();
        LoadCarExpData();
        LoadPriceData();

        resultTotalScoreBestMaximum = PlayerPrefs.GetInt(LOCAL_DATA_KEY.BEST_SCORE_MAXIMUM.ToString(), 0);

        // Empty save in place until ParseUserDataFromString supplies real progress; code that
        // reads SaveData before then sees its initial values.
        _saveData = new SaveData();
        _saveDataVersion = 0;

        guestLogin = false;

        curMissionList = null;

        //init state
        resultDistance = 0;
        resultBolt = 0;
        resultTotalScore = 0;
        resultBonusScore = 0;
        resultCoin = 0;
        resultBonusCoin = 0;
        resultExp = 0;
        resultGem = 0;
        resultPitinReward = new List<PitinRewardInfo>();
        resultTotalScoreBest = 0;
        
        eventTouchCount = 0;

        //init local data
        myCarID = 0;
        myCarTempID = 0;
        myGem = 0;
        myCoin = 0;
        mySBooster = 0;
        EnhancedParts = 0;
        EnhancedSpeed = 0;

        coinGrade = 0;
        boltGrade = 0;
        boosterGrade = 0;
        klaxonGrade = 0;
        chargePartsGrade = 0;
        magneticGrade = 0;
        shieldGrade = 0;

        attendanceTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        attCount = 0;

        // Fills every slot with a new Car so the array is usable before the save is parsed.
        myCar = new Car[MAX_SAVECAR];
        for (int i = 0; i < MAX_SAVECAR; i++)
        {
            //Unity성능향상을 위해서 변경
            myCar[i] = new Car();
        }

        //init select model
        selectModel = 0;
        selectModelLast = 0;
        myCarID = 0;
        myCarTempID = 0;

        // for test
        gameMode = 0;

        // tutoriaSkip forces COMPLETE; otherwise the stored step is used, or NONE when no key
        // exists.
        tutorialStep = (TUTORIAL_STEP)(tutoriaSkip ? (int)TUTORIAL_STEP.COMPLETE : PlayerPrefs.GetInt(LOCAL_DATA_KEY.TUTORIAL_STEP.ToString(), (int)TUTORIAL_STEP.NONE));
        guideState = PlayerPrefs.GetInt(LOCAL_DATA_KEY.GUIDE_STATE.ToString(), 0);

        // Package offers become available three minutes after launch (see IsCanOpenPackage).
        packageNewbieNextOpenTime = DateTime.Now.AddMinutes(3.0);
        packageLuxuryNextOpenTime = DateTime.Now.AddMinutes(3.0);
        packageGemNextOpenTime = DateTime.Now.AddMinutes(3.0);
    }



    /// <summary>
    /// Language is set here, after Awake has created the singleton. Deleting stored progress goes
    /// through PlatformManager because SaveDataToStorage sends the save string there, not to
    /// PlayerPrefs.
    /// </summary>
    void Start()
    {
        SetLanguage();

        if (storageDataReset)
        {
            PlatformManager._self.DeleteData();
        }

        extraMessage = null;
    }
    /// <summary>
    /// Push-notification callback: checks payload keys in the order discount, bonusCredits,
    /// actionSelected and records a message for the first one present; a null payload or none of
    /// these keys leaves extraMessage unchanged.
    /// </summary>
    static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        print("GameControllerExample:HandleNotification");
        print(message);
        if (additionalData != null)
        {
            if (additionalData.ContainsKey("discount"))
            {
                extraMessage = (string)additionalData["discount"];
                
            }
            else if (additionalData.ContainsKey("bonusCredits"))
            {
                extraMessage = "BONUS CREDITS!";

            }
            else if (additionalData.ContainsKey("actionSelected"))
            {
                extraMessage = "Pressed ButtonId: " + additionalData["actionSelected"];

            }
        }
    }
    private void OnApplicationFocus(bool focusStatus) // 앱 처음실행하면서 무조건 호출됨
    {
        if (focusStatus == false)
        {
            // application이 focus를 잃었을 때
            if (curScene == SCENE.scene_dalligo || curScene == SCENE.scene_dalligo_maximum) {
                // Pausing goes through the pause button's own click handler, so it follows the
                // same path as a player tap. It is skipped during the tutorial and in the listed
                // pre-run, ending and continue states.
                if (!IsPlayTutorial() &&
                    RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.READY &&
                    RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.SIGNAL &&
                    RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.PREOVER &&
                    RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.OVER &&
                    RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.RESET &&
                    RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.CONTINUE)
                {
                    RunMainLogic.self.objectPauseBtn.ClickPauseButton();
                }
            }
        }
    }

    /// <summary>
    /// Maps the loaded scene's name to curScene; OnApplicationFocus, ProvidePurchaseGem and
    /// ProvidePackageReward use it to decide which scene logic to notify.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName.Equals(SCENE_TITLE_NAME))
            curScene = SCENE.scene_title;
        else if (Application.loadedLevelName.Equals(SCENE_CHAGO_NAME))
            curScene = SCENE.scene_chago;
        else if (Application.loadedLevelName.Equals(SCENE_MANDLGO_NAME))
            curScene = SCENE.scene_mandlgo;
        else if (Application.loadedLevelName.Equals(SCENE_DALLIGO_NAME))
            curScene = SCENE.scene_dalligo;
        else if (Application.loadedLevelName.Equals(SCENE_DALLIGO_MAXIMUM_NAME))
            curScene = SCENE.scene_dalligo_maximum;
    }

    void OnSpeedHackDetected()
    {
    }

    void OnInjectionDetected()
    {
    }

    void OnObscuredTypeCheatingDetected()
    {
	}


    void report()
    {
    }



    /// <summary>
    /// Saves the current scale before changing it. Two calls in a row overwrite the saved value:
    /// from 1, SetTimeScale(0) saves 1, a second SetTimeScale(0) saves 0, and RestoreToOldTimeScale
    /// then sets 0.
    /// </summary>
    public void SetTimeScale(float timeScale)
    {
        oldTimeScale = Time.timeScale;
        Time.timeScale = timeScale;
    }

    public void RestoreToOldTimeScale()
    {
        Time.timeScale = oldTimeScale;
    }

    /// <summary>
    /// Language is fixed to LANGUAGE_TYPE.China; Localization takes the enum name as its language
    /// key.
    /// </summary>
    private void SetLanguage()
    {
        curLanguage = LANGUAGE_TYPE.China;
        Localization.instance.currentLanguage = curLanguage.ToString();
    }

    #endregion
    #region Save and Restore
    /// <summary>
    /// Copies SaveData into the working fields, rebuilds curMissionList from the packed mission
    /// slots and restores the selected car; ParseUserDataFromString calls it on both the empty and
    /// the parsed path.
    /// </summary>
    private void SetDataFromSaveData()
    {
        myGem = _saveData.gem;
        myCoin = _saveData.coin;
        mySBooster = _saveData.sbooster;
        EnhancedParts = _saveData.enhancedParts;
        EnhancedSpeed = _saveData.enhancedSpeed;
        resultTotalScoreBest = _saveData.bestscore;

        coinGrade = _saveData.coinGrade;
        boltGrade = _saveData.boltGrade;
        boosterGrade = _saveData.boosterGrade;
        klaxonGrade = _saveData.klaxonGrade;
        chargePartsGrade = _saveData.chargePartsGrade;
        magneticGrade = _saveData.magneticGrade;
        shieldGrade = _saveData.shieldGrade;

        attCount = _saveData.attCount;
        attendanceTime = _saveData.attendanceTime;

        AccumulatedRun = _saveData.accRun;

        packageState = _saveData.packageState;

        if (curMissionList != null)
        {
            curMissionList.Clear();
            curMissionList = null;
        }

        int missionStep = 0;

        curMissionList = new Dictionary<MISSION_TYPE, MissionInfo>();
        // For each mission type the stored step picks its entry in missionTable. The first type
        // with no table, a negative step or a step past its list ends the loop, so types after it
        // get no entry in curMissionList.
        foreach (MISSION_TYPE missionType in Enum.GetValues(typeof(MISSION_TYPE)))
        {
            missionStep = GetCurMissionStep(missionType);

            if (!missionTable.ContainsKey(missionType) || missionStep < 0 || missionTable[missionType].Count <= missionStep)
            {
                break;
            }

            curMissionList.Add(missionType, missionTable[missionType][missionStep]);
        }

        for (int i = 0; i < MAX_CAR; i++)
        {
            myCar[i] = _saveData._car[i];
            // A stored level of 0 is raised to 1; xlevel is then aligned so CheckLevelup reports
            // only levels gained after loading.
            if (myCar[i].level == 0)
                myCar[i].level = 1;
            myCar[i].xlevel = myCar[i].level;     //keep current level 
        }

        myCarTempID = myCarID = _saveData.lastcar;

        selectModel = selectModelLast = _saveData.lastmodel;
        
        // If the saved car is not owned, both the car and the look selection fall back to index 0.
        if (myCar[myCarID].purchased!= 1)   //not purchased
        {
            myCarTempID = myCarID = 0;
            selectModel = selectModelLast = 0;
        }

    }

    /// <summary>
    /// Null or empty input starts a new game. Otherwise the first three characters are the version
    /// and the rest is Base64 of a BinaryFormatter SaveData, so "002" followed by the Base64 text
    /// gives version 2.
    /// </summary>
    public void ParseUserDataFromString(string data)
    {
        if (String.IsNullOrEmpty(data))
        {
            _saveData = new SaveData();
            for (int i = 0; i < _saveData._car.Length; i++)
            {
                _saveData._car[i] = new Car();
            }

            SetDataFromSaveData();
            return;
        }

        try
        {
            string saveVersion = data.Substring(0, 3);
            string savedData = data.Substring(3, data.Length - 3);

            _saveDataVersion = int.Parse(saveVersion);

            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(savedData));

            SaveData saveData = (SaveData)bf.Deserialize(stream);
            _saveData = saveData;
        }
        catch (Exception)
        {
            // unreadable save: the new game that Awake made stays
        }

        SetDataFromSaveData();
    }

    /// <summary>
    /// Copies the working fields into SaveData, serializes it and sends version prefix plus Base64
    /// to PlatformManager; every currency setter and most purchase paths end here.
    /// </summary>
    public void SaveDataToStorage()
    {
        _saveData.gem = myGem;
        _saveData.coin = myCoin;
        _saveData.sbooster = mySBooster;
        _saveData.enhancedParts = EnhancedParts;
        _saveData.enhancedSpeed = EnhancedSpeed;
        _saveData.bestscore = resultTotalScoreBest;

        // SaveData holds grades as bytes; the Buy*Upgrade methods stop at MAX_SKILL_GRADE, well
        // inside that range.
        _saveData.coinGrade = (byte)coinGrade;
        _saveData.boltGrade = (byte)boltGrade;
        _saveData.boosterGrade = (byte)boosterGrade;
        _saveData.klaxonGrade = (byte)klaxonGrade;
        _saveData.chargePartsGrade = (byte)chargePartsGrade;
        _saveData.magneticGrade = (byte)magneticGrade;
        _saveData.shieldGrade = (byte)shieldGrade;

        _saveData.attCount = attCount;
        _saveData.attendanceTime = attendanceTime;

        _saveData.packageState = packageState;

        for (int i = 0; i < MAX_SAVECAR; i++)
        {
            _saveData._car[i] = myCar[i];
        }

        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        bf.Serialize(stream, _saveData);
        string savedData = Convert.ToBase64String(stream.GetBuffer());
        // Version is written zero-padded to three digits, so 7 becomes "007", matching the three
        // characters ParseUserDataFromString reads back.
        string result = string.Format("{0:000}", _saveDataVersion);
        
        PlatformManager._self.SaveData(result + savedData);
    }

    /// <summary>
    /// Removes only the PlayerPrefs keys listed; progress in SaveData is untouched and is cleared
    /// through PlatformManager.DeleteData.
    /// </summary>
    public void DeleteLocalData()
    {
        PlayerPrefs.DeleteKey(LOCAL_DATA_KEY.OPTION_VIBRATE_ACTIVE.ToString());
        PlayerPrefs.DeleteKey(LOCAL_DATA_KEY.OPTION_SOUND_BGM.ToString());
        PlayerPrefs.DeleteKey(LOCAL_DATA_KEY.OPTION_SOUND_FX.ToString());
        PlayerPrefs.DeleteKey(LOCAL_DATA_KEY.OPTION_SWIPE_SENSITIVITY.ToString());
        PlayerPrefs.DeleteKey(LOCAL_DATA_KEY.OPTION_PLAY_CONTROLLER_TYPE.ToString());
        PlayerPrefs.DeleteKey(LOCAL_DATA_KEY.GAME_VERSION.ToString());
        PlayerPrefs.DeleteKey(LOCAL_DATA_KEY.TUTORIAL_STEP.ToString());
        PlayerPrefs.DeleteKey(LOCAL_DATA_KEY.GUIDE_STATE.ToString());
        PlayerPrefs.DeleteKey(LOCAL_DATA_KEY.BEST_SCORE_MAXIMUM.ToString());
        PlayerPrefs.DeleteKey(LOCAL_DATA_KEY.PITIN_DIFFICULT.ToString());
        PlayerPrefs.DeleteKey(LOCAL_DATA_KEY.MANDLGO_PLAY.ToString());
    }
    #endregion
    #region Data XML Parser
    /// <summary>
    /// Each skill element opens a list, each skilllevel builds one SkillInfo that is appended when
    /// it closes, and a closed skill is keyed by its first entry's type. A parse error returns
    /// false, leaving the entries read so far in skillTable.
    /// </summary>
    private bool LoadSkillData() 
    {
        if (skillTable != null)
        {
            foreach (List<SkillInfo> skillList in skillTable.Values)
            {
                if (skillList != null)
                    skillList.Clear();
            }
            skillTable.Clear();
            skillTable = null;
        }

        skillTable = new Dictionary<SKILL_TYPE, List<SkillInfo>>();

        SkillInfo skillInfo = null;
        List<SkillInfo> skillInfoList = null;
        string xmlElementValue = string.Empty;

        string xmlPath = "AppGlobal/Data/SkillTable";

        TextAsset xmlAsset = Resources.Load(xmlPath) as TextAsset;

        byte[] bytes = xmlAsset.bytes;
        MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length);
        XmlTextReader reader = new XmlTextReader(stream);
        // With no resolver the reader does not fetch external resources referenced by the
        // document.
        reader.XmlResolver = null;

        try
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "skill":
                            skillInfoList = new List<SkillInfo>();
                            break;
                        case "skilllevel":
                            skillInfo = new SkillInfo();
                            break;
                        case "type": 
                            xmlElementValue = reader.ReadElementContentAsString();
                            skillInfo.skillType = (SKILL_TYPE)Enum.Parse(typeof(SKILL_TYPE), xmlElementValue);
                            break;

                        // ReadElementContentAsInt consumes the whole element, end tag included, so
                        // the outer Read never reports that end tag.
                        case "grade": skillInfo.grade = reader.ReadElementContentAsInt(); break;
                        case "value1": skillInfo.value1 = reader.ReadElementContentAsInt(); break;
                        case "value2": skillInfo.value2 = reader.ReadElementContentAsInt(); break;

                        case "upgrade_price":
                            skillInfo.upgradePrice = reader.ReadElementContentAsInt();
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    switch (reader.Name)
                    {
                        case "skill":
                            skillTable.Add(skillInfoList[0].skillType, skillInfoList);
                            break;
                        case "skilllevel":
                            skillInfoList.Add(skillInfo);
                            break;
                    }
                }
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same structure as LoadSkillData, but the list is keyed by the most recent type element read,
    /// so a mission's steps are expected to carry that mission's type.
    /// </summary>
    public bool LoadMissionData()
    {
        if (missionTable != null)
        {
            foreach (List<MissionInfo> infoList in missionTable.Values)
            {
                if (infoList != null)
                    infoList.Clear();
            }
            missionTable.Clear();
            missionTable = null;
        }

        missionTable = new Dictionary<MISSION_TYPE, List<MissionInfo>>();
        MissionInfo missionInfo = null;
        List<MissionInfo> missionInfoList = null;
        MISSION_TYPE mission_type = MISSION_TYPE.BUY_CAR;
        string xmlElementValue = string.Empty;

        string xmlPath = "AppGlobal/Data/MissionTable";

        TextAsset xmlAsset = Resources.Load(xmlPath) as TextAsset;

        byte[] bytes = xmlAsset.bytes;
        MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length);
        XmlTextReader reader = new XmlTextReader(stream);
        reader.XmlResolver = null;

        try
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "mission":
                            missionInfoList = new List<MissionInfo>();
                            break;
                        case "missionstep":
                            missionInfo = new MissionInfo();
                            break;
                        case "type":
                            xmlElementValue = reader.ReadElementContentAsString();
                            mission_type = (MISSION_TYPE)Enum.Parse(typeof(MISSION_TYPE), xmlElementValue);
                            missionInfo.missionType = mission_type;
                            break;

                        case "category":
                            xmlElementValue = reader.ReadElementContentAsString();
                            missionInfo.missionCategory = (MISSION_CATEGORY)Enum.Parse(typeof(MISSION_CATEGORY), xmlElementValue);
                            break;

                        case "step": missionInfo.step = reader.ReadElementContentAsInt(); break;
                        case "goalCnt": missionInfo.goalCnt = reader.ReadElementContentAsInt(); break;
                        case "goalTotalCnt": missionInfo.goalTotalCnt = reader.ReadElementContentAsInt(); break;
                        
                        case "rewardType":
                            xmlElementValue = reader.ReadElementContentAsString();
                            missionInfo.rewardType = (MISSION_REWARD_TYPE)Enum.Parse(typeof(MISSION_REWARD_TYPE), xmlElementValue);
                            break;

                        case "rewardCode": missionInfo.rewardCode = reader.ReadElementContentAsString(); break;
                        case "rewardCnt": missionInfo.rewardCnt = reader.ReadElementContentAsInt(); break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    switch (reader.Name)
                    {
                        case "mission":
                            missionTable.Add(mission_type, missionInfoList);
                            break;
                        case "missionstep":
                            missionInfoList.Add(missionInfo);
                            break;
                    }
                }
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Element names are matched with Contains: a name containing "count" sizes both arrays, and
    /// each name containing "explevel" fills the next index. The count element must come first,
    /// otherwise the arrays are null and the method returns false.
    /// </summary>
    private bool LoadCarExpData()
    {
        string xml_level_count = "count";
        string xml_level_exp = "explevel";
        int index = 0;
        int totalExp = 0;
        int count = 0;

        string xmlPath = "AppGlobal/Data/CarExpTable";
        TextAsset xmlAsset = Resources.Load(xmlPath) as TextAsset;

        byte[] bytes = xmlAsset.bytes;
        MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length);
        XmlTextReader reader = new XmlTextReader(stream);
        reader.XmlResolver = null;

        try
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Contains(xml_level_count))
                    {
                        count = reader.ReadElementContentAsInt();
                        ExpByLevel = new int[count];
                        ExpTotalByLevel = new int[count];
                    }
                    else if (reader.Name.Contains(xml_level_exp))
                    {
                        ExpByLevel[index] = reader.ReadElementContentAsInt();

                        // Running sum including this entry: entries 0, 100, 150 give totals 0,
                        // 100, 250.
                        totalExp += ExpByLevel[index];
                        ExpTotalByLevel[index] = totalExp;
                        index++;
                    }
                }
            }
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads three sections from PriceTable. Each wrapper element (items, purchase_items,
    /// package_items) creates a fresh dictionary, and the closing item, purchase or package tag
    /// adds the built entry. A duplicate key makes Dictionary.Add throw, which returns false.
    /// </summary>
    private bool LoadPriceData() 
    {
        int count = 0;
        string xmlElementValue = string.Empty;
        ItemInfo itemInfo = null;
        PurchaseInfo purchaseInfo = null;
        PackageInfo packageInfo = null;
        PackageRewardInfo packageRewardInfo = null;
        string[] rewardInfo = null;

        string xmlPath = "AppGlobal/Data/PriceTable";
        TextAsset xmlAsset = Resources.Load(xmlPath) as TextAsset;

        byte[] bytes = xmlAsset.bytes;
        MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length);
        XmlTextReader reader = new XmlTextReader(stream);
        reader.XmlResolver = null;

        try
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "items":
                            itemTable = new Dictionary<ITEM_TYPE, ItemInfo>();
                            break;
                        case "item":
                            itemInfo = new ItemInfo();
                            break;

                        case "itemcode":
                            xmlElementValue = reader.ReadElementContentAsString();
                            itemInfo.itemType = (ITEM_TYPE)Enum.Parse(typeof(ITEM_TYPE), xmlElementValue);
                            break;

                        case "itemprice": itemInfo.itemPrice = reader.ReadElementContentAsInt(); break;
                        case "itemcount": itemInfo.itemCount = reader.ReadElementContentAsInt(); break;
                        case "value1": itemInfo.value1 = reader.ReadElementContentAsInt(); break;

                        case "purchase_items":
                            purchaseItemTable = new Dictionary<SKU_TYPE, PurchaseInfo>();
                            break;
                        case "purchase":
                            purchaseInfo = new PurchaseInfo();
                            break;

                        case "purchase_sku":
                            xmlElementValue = reader.ReadElementContentAsString();
                            purchaseInfo.sku = (SKU_TYPE)Enum.Parse(typeof(SKU_TYPE), xmlElementValue);
                            break;

                        case "purchase_price": purchaseInfo.price = reader.ReadElementContentAsInt(); break;
                        case "purchase_value": purchaseInfo.value = reader.ReadElementContentAsInt(); break;
                        case "purchase_value2": purchaseInfo.value2 = reader.ReadElementContentAsInt(); break;

                        case "package_items":
                            packageTable = new Dictionary<PACKAGE_TYPE, PackageInfo>();
                            break;
                        case "package":
                            packageInfo = new PackageInfo();
                            packageInfo.rewardList = new List<PackageRewardInfo>();
                            break;

                        case "package_type":
                            xmlElementValue = reader.ReadElementContentAsString();
                            packageInfo.type = (PACKAGE_TYPE)Enum.Parse(typeof(PACKAGE_TYPE), xmlElementValue);
                            break;

                        case "package_sku":
                            xmlElementValue = reader.ReadElementContentAsString();
                            packageInfo.sku = (SKU_TYPE)Enum.Parse(typeof(SKU_TYPE), xmlElementValue);
                            break;

                        case "package_price":
                            packageInfo.price = reader.ReadElementContentAsInt();
                            break;
                        case "package_reward":
                            // Three '|'-separated fields: reward type name, code and count, so
                            // "GOLD|x|500" becomes type GOLD, code "x", count 500.
                            rewardInfo = reader.ReadElementContentAsString().Split('|');
                            packageRewardInfo = new PackageRewardInfo();
                            packageRewardInfo.type = (PACKAGE_REWARD_TYPE)Enum.Parse(typeof(PACKAGE_REWARD_TYPE), rewardInfo[0]);
                            packageRewardInfo.code = rewardInfo[1];
                            packageRewardInfo.count = int.Parse(rewardInfo[2]);

                            packageInfo.rewardList.Add(packageRewardInfo);
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    switch (reader.Name)
                    {
                        case "item":
                            itemTable.Add(itemInfo.itemType, itemInfo);
                            break;
                        case "purchase":
                            purchaseItemTable.Add(purchaseInfo.sku, purchaseInfo);
                            break;
                        case "package":
                            packageTable.Add(packageInfo.type, packageInfo);
                            break;
                    }
                }
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// One file per car. A group element such as car_speed resets num, and each value element
    /// writes at num and advances it, so a group's values fill its array from index 0 in file
    /// order.
    /// </summary>
    private bool LoadCarData()
    {
        int num = 0;
        CarInfo carInfo = null;

        if (carTable != null)
        {
            carTable.Clear();
            carTable = null;
        }

        carTable = new List<CarInfo>();

        for(int i = 0; i < MAX_CAR; i++)
        {
            carInfo = new CarInfo();
            // The index is zero-padded, so car 3 reads "Car03".
            string xmlPath = "AppGlobal/Data/Car" + string.Format("{0:00}", i);

            TextAsset xmlAsset = Resources.Load(xmlPath) as TextAsset;

            byte[] bytes = xmlAsset.bytes;
            MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length);
            XmlTextReader reader = new XmlTextReader(stream);
            reader.XmlResolver = null;
		
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name)
                        {
                            case "car_speed":
                            case "car_battery":
                            case "car_tire":
                            case "car_motor":
                            case "car_upgrade":
                            case "car_rapid_upgrade":
                                num = 0;
                                break;

                            case "pricecoin":
                                carInfo.priceCoin = reader.ReadElementContentAsInt();
                                break;
                            case "pricegem":
                                carInfo.priceGem = reader.ReadElementContentAsInt();
                                break;
                            case "speed":
                                carInfo.speed[num] = reader.ReadElementContentAsFloat();
                                num++;
                                break;
                            case "battery":
                                carInfo.battery[num] = reader.ReadElementContentAsFloat();
                                num++;
                                break;
                            case "tire":
                                carInfo.tire[num] = reader.ReadElementContentAsFloat();
                                num++;
                                break;
                            case "motor":
                                carInfo.motor[num] = reader.ReadElementContentAsFloat();
                                num++;
                                break;
                            case "upgrade_price":
                                carInfo.upgradePrice[num] = reader.ReadElementContentAsInt();
                                num++;
                                break;
                            case "rapid_upgrade_price":
                                carInfo.rapidUpgradePrice[num] = reader.ReadElementContentAsInt();
                                num++;
                                break;
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                    {

                    }
                }
            }
            catch (Exception)
            {
                // Returning here leaves the outer loop, so cars after a failed file are never
                // added to carTable.
                return false;
            }
            carTable.Add(carInfo);
        }

        return true;
    }

    /// <summary>
    /// Same per-car file loop for CarLookNN; each car_look element becomes one entry, so
    /// carLookTable[car][grade] follows file order.
    /// </summary>
    private bool LoadCarLookData()
    {
        int lookListCount = 0;
        List<CarLookInfo> carLookList = null;
        CarLookInfo carLookInfo = null;

        if (carLookTable != null)
        {
            lookListCount = carLookTable.Count;

            for (int i = 0; i < lookListCount; i++)
            {
                if (carLookTable[i] != null)
                    carLookTable[i].Clear();
            }
            carLookTable.Clear();
            carLookTable = null;
        }

        carLookTable = new List<List<CarLookInfo>>();
        for (int i = 0; i < MAX_CAR; i++)
        {
            carLookList = new List<CarLookInfo>();

            string xmlPath = "AppGlobal/Data/CarLook" + string.Format("{0:00}", i);

            TextAsset xmlAsset = Resources.Load(xmlPath) as TextAsset;

            byte[] bytes = xmlAsset.bytes;
            MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length);
            XmlTextReader reader = new XmlTextReader(stream);
            reader.XmlResolver = null;
            
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name)
                        {
                            case "car_look":
                                carLookInfo = new CarLookInfo();
                                break;

                            case "pricecoin": carLookInfo.priceCoin = reader.ReadElementContentAsInt(); break;
                            case "pricegem": carLookInfo.priceGem = reader.ReadElementContentAsInt(); break;
                            case "speed": carLookInfo.speed = reader.ReadElementContentAsFloat(); break;
                            case "battery": carLookInfo.battery = reader.ReadElementContentAsFloat(); break;
                            case "tire": carLookInfo.tire = reader.ReadElementContentAsFloat(); break;
                            case "motor": carLookInfo.motor = reader.ReadElementContentAsFloat(); break;
                            case "needlevel": carLookInfo.needLevel = reader.ReadElementContentAsInt(); break;
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        switch (reader.Name)
                        {
                            case "car_look":
                                carLookList.Add(carLookInfo);
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            carLookTable.Add(carLookList);
        }

        return true;
    }
    #endregion

    #region Check, Calc, Update Function
    /// <summary>
    /// Stores today's date at midnight so ElapsedDay counts calendar days, not 24-hour spans.
    /// </summary>
    public void UpdateAttendanceTime()
    {
        attendanceTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
    }

    public bool IsPlayTutorial()
    {
        return (tutorialStep < TUTORIAL_STEP.COMPLETE);
    }

    /// <summary>
    /// Advances one step in memory only; returns false once COMPLETE is reached.
    /// </summary>
    public bool MoveNextTutorial()
    {
        if (tutorialStep == TUTORIAL_STEP.COMPLETE)
        {
            return false;
        }

        tutorialStep = tutorialStep + 1;
        return true;
    }

    public void CompleteTutorial()
    {
        tutorialStep = TUTORIAL_STEP.COMPLETE;
        PlayerPrefs.SetInt(LOCAL_DATA_KEY.TUTORIAL_STEP.ToString(), (int)tutorialStep);
    }

    /// <summary>
    /// Guide flags are bit values: with guideState 5 (binary 101), a type worth 4 tests true and
    /// one worth 2 tests false.
    /// </summary>
    public bool IsCompleteGuide(GUIDE_TYPE guideType)
    {
        return (guideState & (int)guideType) > 0 ? true : false;
    }

    /// <summary>
    /// OR keeps earlier flags; setting the same flag twice changes nothing.
    /// </summary>
    public void SetCompleteGuide(GUIDE_TYPE guideType)
    {
        guideState = guideState | (int)guideType;        
        PlayerPrefs.SetInt(LOCAL_DATA_KEY.GUIDE_STATE.ToString(), guideState);
    }



    /// <summary>
    /// Settles a normal run: resets implausible scores, updates best scores, turns the score into
    /// experience, rolls a bonus gem, then pays coins and pit-in rewards. Experience is computed
    /// after the score reset, so a reset run earns none.
    /// </summary>
    public void CalcDalligoResult(RunMainLogic.RUSH_MODE mode, int runLevel)
    {
        AccumulatedRun++;

        if (resultTotalScore > 10000000 && runLevel < 7) // 고속주행 시도중 너무 높은 점수 나오면...
        {
            resultTotalScore = 0; // 강제로 꼴찌로 나온게 됨
        }
        else if (resultTotalScore > 5000000 && runLevel < 5) // 일시정지 버튼 눌렀는데 일시정지 되지 않았을때
        {
            resultTotalScore = 0; 
        }

        // The in-memory best and SaveData's best are raised together; the per-car best below is
        // kept in myCar.
        if (resultTotalScore > resultTotalScoreBest)
        {
            resultTotalScoreBest = resultTotalScore;
            _saveData.bestscore = resultTotalScore;
        }

        if (resultTotalScore > myCar[myCarID].bestScore)
        {
            myCar[myCarID].bestScore = resultTotalScore;
        }

        // Experience is 0.16% of the score, truncated: 100,000 points gives 160.
        resultExp = (int)(resultTotalScore * 0.0016f);

        // 핀틴 난이도 설정값에 따른 경험치, 코인 가산
        int difficult = PlayerPrefs.GetInt(LOCAL_DATA_KEY.PITIN_DIFFICULT.ToString(), 0);
        // Difficulty d adds d tenths: with d = 3 and 160 exp, the bonus is (int)(160 * 0.3) = 48,
        // giving 208; coins are scaled the same way.
        if (difficult > 0)
        {
            resultExp += (int)(resultExp * (difficult / 10.0f));
            resultCoin += (int)(resultCoin * (difficult / 10.0f));
        }

        UpdateExp(myCarID, resultExp);

        // Integer Random.Range excludes 100, so values are 0..99 and those below MAX_LEVEL (10)
        // give a 10% chance of one gem. AddGem does not save; the MyCoin assignment that follows
        // does.
        int rndGem = UnityEngine.Random.Range(0, 100);
        if (rndGem < MAX_LEVEL)
        {
            resultGem = 1;
            AddGem(resultGem);
        }

        MyCoin += resultCoin;

            // Pit-in coins and gems are summed first so each goes through its setter once. Item
            // rewards go to counters whose setters do not save and reach storage with the MyCoin
            // and MyGem saves after the loop. Other item codes are ignored; a code that is not an
            // ITEM_TYPE name makes Enum.Parse throw.
            int pitinRewardCount = resultPitinReward.Count;
            int tmpCoin = 0, tmpGem = 0;
            for (int i = 0; i < pitinRewardCount; i++)
            {
                switch (resultPitinReward[i].rewardType)
                {
                    case PITIN_REWARD_TYPE.GOLD:
                        tmpCoin += resultPitinReward[i].rewardCount;
                        break;
                    case PITIN_REWARD_TYPE.GEM:
                        tmpGem += resultPitinReward[i].rewardCount;
                        break;
                    case PITIN_REWARD_TYPE.ITEM:
                        ITEM_TYPE itemType = (ITEM_TYPE)Enum.Parse (typeof(ITEM_TYPE), resultPitinReward[i].rewardItemCode);

                        if (itemType == ITEM_TYPE.BOOSTER)
                        {
                            self.MySBooster += (short)resultPitinReward[i].rewardCount;
                        }
                        else if (itemType == ITEM_TYPE.ENHANCED_PARTS)
                        {
                            self.EnhancedParts += (short)resultPitinReward[i].rewardCount;
                        }
                        else if (itemType == ITEM_TYPE.ENHANCED_SPEED)
                        {
                            self.EnhancedSpeed += (short)resultPitinReward[i].rewardCount;
                        }

                        break;
                }
            }
            MyCoin += tmpCoin;
            MyGem += tmpGem;

            LogManager.self.LogEventByGameResult ();
    }

    /// <summary>
    /// Like CalcDalligoResult but with no score reset, per-car best or difficulty bonus; the best
    /// score for this mode is kept in PlayerPrefs under BEST_SCORE_MAXIMUM rather than in SaveData.
    /// </summary>
    public void CalcDalligoResultMaximum()
    {
        AccumulatedRun++;

        if (resultTotalScore > resultTotalScoreBestMaximum)
        {
            PlayerPrefs.SetInt(LOCAL_DATA_KEY.BEST_SCORE_MAXIMUM.ToString(), resultTotalScore);
            resultTotalScoreBestMaximum = resultTotalScore;
        }

        resultExp = (int)(resultTotalScore * 0.0016f);

        UpdateExp(myCarID, resultExp);

        int rndGem = UnityEngine.Random.Range(0, 100);
        if (rndGem < MAX_LEVEL)
        {
            resultGem = 1;
            AddGem(resultGem);
        }

        MyCoin += resultCoin;

        // maximum mode는 핀틴 이벤트는 있고 코인/젬 이벤트(curious event)는 없다
        int pitinRewardCount = resultPitinReward.Count;
        int tmpCoin = 0, tmpGem = 0;
        for (int i = 0; i < pitinRewardCount; i++)
        {
            switch (resultPitinReward[i].rewardType)
            {
                case PITIN_REWARD_TYPE.GOLD:
                    tmpCoin += resultPitinReward[i].rewardCount;
                    break;
                case PITIN_REWARD_TYPE.GEM:
                    tmpGem += resultPitinReward[i].rewardCount;
                    break;
                case PITIN_REWARD_TYPE.ITEM:
                    ITEM_TYPE itemType = (ITEM_TYPE)Enum.Parse(typeof(ITEM_TYPE), resultPitinReward[i].rewardItemCode);

                    if (itemType == ITEM_TYPE.BOOSTER)
                    {
                        self.MySBooster += (short)resultPitinReward[i].rewardCount;
                    }
                    else if (itemType == ITEM_TYPE.ENHANCED_PARTS)
                    {
                        self.EnhancedParts += (short)resultPitinReward[i].rewardCount;
                    }
                    else if (itemType == ITEM_TYPE.ENHANCED_SPEED)
                    {
                        self.EnhancedSpeed += (short)resultPitinReward[i].rewardCount;
                    }

                    break;
            }
        }
        MyCoin += tmpCoin;
        MyGem += tmpGem;

        LogManager.self.LogEventByGameResult();
    }

    /// <summary>
    /// Battle settlement gives 0.2% of the score as experience (100,000 gives 200) and leaves best
    /// scores untouched; rewards follow the same steps as the other two modes.
    /// </summary>
    public void CalcDalligoResultBattle()
    {
        AccumulatedRun++;

        resultExp = (int)(resultTotalScore * 0.002f);

        UpdateExp(myCarID, resultExp);

        int rndGem = UnityEngine.Random.Range(0, 100);
        if (rndGem < MAX_LEVEL)
        {
            resultGem = 1;
            AddGem(resultGem);
        }

        MyCoin += resultCoin;

        // battle mode는 핀틴 이벤트는 있고 코인/젬 이벤트(curious event)는 없다
        int pitinRewardCount = resultPitinReward.Count;
        int tmpCoin = 0, tmpGem = 0;
        for (int i = 0; i < pitinRewardCount; i++)
        {
            switch (resultPitinReward[i].rewardType)
            {
                case PITIN_REWARD_TYPE.GOLD:
                    tmpCoin += resultPitinReward[i].rewardCount;
                    break;
                case PITIN_REWARD_TYPE.GEM:
                    tmpGem += resultPitinReward[i].rewardCount;
                    break;
                case PITIN_REWARD_TYPE.ITEM:
                    ITEM_TYPE itemType = (ITEM_TYPE)Enum.Parse(typeof(ITEM_TYPE), resultPitinReward[i].rewardItemCode);

                    if (itemType == ITEM_TYPE.BOOSTER)
                    {
                        self.MySBooster += (short)resultPitinReward[i].rewardCount;
                    }
                    else if (itemType == ITEM_TYPE.ENHANCED_PARTS)
                    {
                        self.EnhancedParts += (short)resultPitinReward[i].rewardCount;
                    }
                    else if (itemType == ITEM_TYPE.ENHANCED_SPEED)
                    {
                        self.EnhancedSpeed += (short)resultPitinReward[i].rewardCount;
                    }

                    break;
            }
        }
        MyCoin += tmpCoin;
        MyGem += tmpGem;

        LogManager.self.LogEventByGameResult();
    }

    /// <summary>
    /// Examples: 3 successes give 0.15, -1 gives 0, and 9 gives 0.25, the last table value.
    /// </summary>
    public float GetRewardRateBySuccessInRush(int successCnt)
    {
        if (successCnt < 0)
        {
            return 0.0f;
        }
        else if (successCnt >= RewardRateBySuccessInRush.Length)
        {
            return 0.25f;
        }

        return RewardRateBySuccessInRush[successCnt];
    }


    /// <summary>
    /// Unlike MyGem, this does not save: a positive amount is added to accGem, then any amount,
    /// negative included, to the balance.
    /// </summary>
    public void AddGem(int gem)
    {
        if (gem > 0)
        {
            _saveData.accGem += gem;
        }

        myGem += gem;
    }

    /// <summary>
    /// Grants value plus value2 for the SKU; an unknown SKU returns false and grants nothing.
    /// During a run the run logic is told as well.
    /// </summary>
    public bool ProvidePurchaseGem(SKU_TYPE sku)
    {
        if (!purchaseItemTable.ContainsKey(sku))
            return false;
        
        MyGem += (purchaseItemTable[sku].value + purchaseItemTable[sku].value2);

        if (self.curScene == SCENE.scene_dalligo || self.curScene == SCENE.scene_dalligo_maximum)
        {
            RunMainLogic.self.ProvideGemByPurchase(sku);
        }
        return true;
    }

    public bool IsPurchasedPackage(PACKAGE_TYPE type)
    {
        return ((packageState & (int)type) > 0);        
    }

    /// <summary>
    /// True only when purchases are enabled and that type's timer has passed; a type other than
    /// NEWBIE, LUXURY or GEM is always false.
    /// </summary>
    public bool IsCanOpenPackage(PACKAGE_TYPE type)
    {
        bool flag = false;

        if (!self.isEnablePurchase)
            return flag;

        if (type == PACKAGE_TYPE.NEWBIE && packageNewbieNextOpenTime <= DateTime.Now)
        {
            flag = true;
        }
        else if (type == PACKAGE_TYPE.LUXURY && packageLuxuryNextOpenTime <= DateTime.Now)
        {
            flag = true;
        }
        else if (type == PACKAGE_TYPE.GEM && packageGemNextOpenTime <= DateTime.Now)
        {
            flag = true;
        }

        return flag;
    }

    /// <summary>
    /// Count of the first GEM reward in the NEWBIE package, or -1 when it has none; the indexer
    /// throws if the table has no NEWBIE entry.
    /// </summary>
    public int GetNewbiePackageRewardGemCount()
    {
        int result = -1;
        int cnt = packageTable[PACKAGE_TYPE.NEWBIE].rewardList.Count;

        for (int i = 0; i < cnt; i++)
        {
            if (packageTable[PACKAGE_TYPE.NEWBIE].rewardList[i].type == PACKAGE_REWARD_TYPE.GEM)
            {
                result = packageTable[PACKAGE_TYPE.NEWBIE].rewardList[i].count;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Hides that offer for ten minutes after it is shown.
    /// </summary>
    public void SetPackageOpenState(PACKAGE_TYPE type)
    {
        if (type == PACKAGE_TYPE.NEWBIE)
        {
            packageNewbieNextOpenTime = DateTime.Now.AddMinutes(10.0);
        }
        else if (type == PACKAGE_TYPE.LUXURY)
        {
            packageLuxuryNextOpenTime = DateTime.Now.AddMinutes(10.0);
        }
        else if (type == PACKAGE_TYPE.GEM)
        {
            packageGemNextOpenTime = DateTime.Now.AddMinutes(10.0);
        }
    }

    /// <summary>
    /// Only NEWBIE and LUXURY are recorded as bought; any other type returns false without saving.
    /// </summary>
    public bool SetPackagePurchase(PACKAGE_TYPE type)
    {
        if (type != PACKAGE_TYPE.NEWBIE && type != PACKAGE_TYPE.LUXURY)
            return false;

        packageState = packageState | (int)type;
        SaveDataToStorage();

        return true;
    }

    /// <summary>
    /// Applies every reward in the package by writing fields directly, raising accGem and accCoin
    /// by hand as the setters would, and saves once at the end. An unknown type returns false.
    /// </summary>
    public bool ProvidePackageReward(PACKAGE_TYPE type)
    {
        if (!packageTable.ContainsKey(type))
            return false;

        PackageInfo info = packageTable[type];
        ITEM_TYPE itemType = ITEM_TYPE.BOOSTER;
        CAR_TYPE carType = CAR_TYPE.ELK;

        foreach (PackageRewardInfo reward in info.rewardList)
        {
            if (reward.type == PACKAGE_REWARD_TYPE.GEM)
            {
                myGem += reward.count;
                _saveData.accGem += reward.count;
            }
            else if (reward.type == PACKAGE_REWARD_TYPE.GOLD)
            {
                myCoin += reward.count;
                _saveData.accCoin += reward.count;
            }
            else if (reward.type == PACKAGE_REWARD_TYPE.ITEM)
            {
                itemType = (ITEM_TYPE)Enum.Parse(typeof(ITEM_TYPE), reward.code);

                if (itemType == ITEM_TYPE.BOOSTER)
                {
                    mySBooster += (short)reward.count;
                }
                else if (itemType == ITEM_TYPE.ENHANCED_PARTS)
                {
                    enhancedParts += (short)reward.count;
                }
                else if (itemType == ITEM_TYPE.ENHANCED_SPEED)
                {
                    enhancedSpeed += (short)reward.count; 
                }
            }
            else if (reward.type == PACKAGE_REWARD_TYPE.CAR)
            {
                carType = (CAR_TYPE)Enum.Parse(typeof(CAR_TYPE), reward.code);
                // A car reward is granted as a free purchase, which also makes it the selected
                // car; the garage scene is told so it can show the new car.
                BuyCarByGem((int)carType, true);

                if (self.CurScene == SCENE.scene_chago) {
                    ChagoMainLogic.self.ProvideCarByPackage((int)carType, 0);
                }
            }
        }

        SaveDataToStorage();

        // After saving, the open scene is told the package was delivered.
        if (self.CurScene == SCENE.scene_chago)
        {
            ChagoMainLogic.self.DonePurchasePackage(info.type);
        }
        else if (self.curScene == SCENE.scene_dalligo || self.curScene == SCENE.scene_dalligo_maximum)
        {
            RunMainLogic.self.ProvideRewardByPackage(info.type);
        }

        return true;
    }

    public PackageInfo GetPackageInfo(PACKAGE_TYPE type)
    {
        if (!packageTable.ContainsKey(type))
            return null;

        return packageTable[type];
    }

    /// <summary>
    /// Gets a value of exp level
    /// </summary>
    /// <param name='level'>
    /// Level.
    /// </param>
    public int GetExpByLevel(int level)
    {
        // Valid levels are 1..MAX_CAR_LEVEL, anything else gives -1; the level is used as the
        // index, so the table needs an entry at index MAX_CAR_LEVEL.
        if (level <= 0 || level > MAX_CAR_LEVEL)
        {
            return -1;
        }

        return ExpByLevel[level];
    }

    public int GetTotalExpByLevel(int level)
    {
        if (level <= 0 || level > MAX_CAR_LEVEL)
        {
            return -1;
        }

        return ExpTotalByLevel[level];
    }
    /// <summary>
    /// Out-of-range car ids return 0 instead of throwing, as in the other per-car getters below.
    /// </summary>
    public int GetCarLevel()
    {
        if (myCarID < 0 || myCarID >= MAX_CAR)
        {
            return 0;
        }
        return myCar[myCarID].level;
    }
    public int GetCarLevel(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0;
        }

        return myCar[carType].level;
    }

    /// <summary>
    /// 강화할것이 존재하는지 차량의 레벨을 보고 결정한다
    /// </summary>
    /// <returns></returns>
    public bool IsSatisfyCarLevelForGuide()
    {
        // True once any car reaches level 3.
        for (int i = 0; i < MAX_CAR; i++)
        {
            if (myCar[i].level >= 3)
                return true;
        }

        return false;
    }

    public int GetCarExp()
    {
        if (myCarID < 0 || myCarID >= MAX_CAR)
        {
            return 0;
        }

        return myCar[myCarID].exp;
    }

    public int GetCarExpTotal()
    {
        if (myCarID < 0 || myCarID >= MAX_CAR)
        {
            return 0;
        }

        return myCar[myCarID].expTotal;
    }

    /// <summary>
    /// Booster time is a fixed 5 seconds for every valid car.
    /// </summary>
    public float GetCarBoosterTime()
    {
        if (myCarID < 0 || myCarID >= MAX_CAR)
        {
            return 0.0f;
        }
        return 5.0f;
    }

    /// <summary>
    /// Tire value = table value at the car's tire level + bonus of the applied look, e.g. tire[2] =
    /// 120 and a look bonus of 10 give 130. Returns 0 when the level is outside 0..MAX_LVSTAT or
    /// the applied look is above the owned grade or outside 0..MAX_GRADE-1. The motor, battery and
    /// speed versions follow the same rule.
    /// </summary>
    public float GetCurTireGauge()
    {
        if (myCarID < 0 || myCarID >= MAX_CAR)
        {
            return 0.0f;
        }

        int lvStat = myCar[myCarID].lvTire;

        if (lvStat < 0 || lvStat > MAX_LVSTAT)
        {
            return 0.0f;
        }

        int purchasedGrade = myCar[myCarID].grade;

        if (selectModelLast > purchasedGrade || selectModelLast < 0 || selectModelLast >= MAX_GRADE)
        {
            return 0.0f;
        }

        return (carTable[myCarID].tire[lvStat] + carLookTable[myCarID][selectModelLast].tire);
    }

    /// <summary>
    /// Base value at the car's current tire level, with no look bonus.
    /// </summary>
    public float GetCarTireGauge(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0.0f;
        }

        int lvStat = myCar[carType].lvTire;

        return (carTable[carType].tire[lvStat]);
    }

    public float GetCarTireGauge(int carType, int lvStat)
    {
        if (carType < 0 || carType >= MAX_CAR || lvStat < 0 || lvStat > MAX_LVSTAT)
        {
            return 0.0f;
        }

        return (carTable[carType].tire[lvStat]);
    }

    /// <summary>
    /// The value at MAX_LVSTAT, the top stat level, is the stat's maximum.
    /// </summary>
    public float GetCarTireGaugeMax(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0.0f;
        }

        return (carTable[carType].tire[MAX_LVSTAT]);
    }

    /// <summary>
    /// Bonus that the look grade adds on top of the base stat.
    /// </summary>
    public float GetCarLookTireGauge(int carType, int carGrade)
    {
        if (carType < 0 || carType >= MAX_CAR || carGrade < 0 || carGrade >= MAX_GRADE)
        {
            return 0.0f;
        }

        return carLookTable[carType][carGrade].tire;
    }

    public int GetCarTireLevel(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0;
        }
        return myCar[carType].lvTire;
    }

    public float GetCurMotorGauge()
    {
        if (myCarID < 0 || myCarID >= MAX_CAR)
        {
            return 0.0f;
        }

        int lvStat = myCar[myCarID].lvMotor;

        if (lvStat < 0 || lvStat > MAX_LVSTAT)
        {
            return 0.0f;
        }

        int purchasedGrade = myCar[myCarID].grade;

        if (selectModelLast > purchasedGrade || selectModelLast < 0 || selectModelLast >= MAX_GRADE)
        {
            return 0.0f;
        }

        return (carTable[myCarID].motor[lvStat] + carLookTable[myCarID][selectModelLast].motor);
    }

    public float GetCarMotorGauge(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0.0f;
        }

        int lvStat = myCar[carType].lvMotor;

        return (carTable[carType].motor[lvStat]);
    }

    public float GetCarMotorGauge(int carType, int lvStat)
    {
        if (carType < 0 || carType >= MAX_CAR || lvStat < 0 || lvStat > MAX_LVSTAT)
        {
            return 0.0f;
        }

        return (carTable[carType].motor[lvStat]);
    }

    public float GetCarMotorGaugeMax(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0.0f;
        }

        return (carTable[carType].motor[MAX_LVSTAT]);
    }

    public float GetCarLookMotorGauge(int carType, int carGrade)
    {
        if (carType < 0 || carType >= MAX_CAR || carGrade < 0 || carGrade >= MAX_GRADE)
        {
            return 0.0f;
        }

        return carLookTable[carType][carGrade].motor;
    }

    public int GetCarMotorLevel(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0;
        }
        return myCar[carType].lvMotor;
    }

    public float GetCurBatteryGauge()
    {
        if (myCarID < 0 || myCarID >= MAX_CAR)
        {
            return 0.0f;
        }

        int lvStat = myCar[myCarID].lvBattery;

        if (lvStat < 0 || lvStat > MAX_LVSTAT)
        {
            return 0.0f;
        }

        int purchasedGrade = myCar[myCarID].grade;

        if (selectModelLast > purchasedGrade || selectModelLast < 0 || selectModelLast >= MAX_GRADE)
        {
            return 0.0f;
        }

        return (carTable[myCarID].battery[lvStat] + carLookTable[myCarID][selectModelLast].battery);
    }

    public float GetCarBatteryGauge(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0.0f;
        }

        int lvStat = myCar[carType].lvBattery;

        return (carTable[carType].battery[lvStat]);
    }

    public float GetCarBatteryGauge(int carType, int lvStat)
    {
        if (carType < 0 || carType >= MAX_CAR || lvStat < 0 || lvStat > MAX_LVSTAT)
        {
            return 0.0f;
        }

        return (carTable[carType].battery[lvStat]);
    }

    public float GetCarBatteryGaugeMax(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0.0f;
        }

        return (carTable[carType].battery[MAX_LVSTAT]);
    }

    public float GetCarLookBatteryGauge(int carType, int carGrade)
    {
        if (carType < 0 || carType >= MAX_CAR || carGrade < 0 || carGrade >= MAX_GRADE)
        {
            return 0.0f;
        }

        return carLookTable[carType][carGrade].battery;
    }

    public int GetCarBatteryLevel(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0;
        }
        return myCar[carType].lvBattery;
    }

    public float GetCurSpeedGauge()
    {
        if (myCarID < 0 || myCarID >= MAX_CAR)
        {
            return 0.0f;
        }

        int lvStat = myCar[myCarID].lvSpeed;

        if (lvStat < 0 || lvStat > MAX_LVSTAT)
        {
            return 0.0f;
        }

        int purchasedGrade = myCar[myCarID].grade;

        if (selectModelLast > purchasedGrade || selectModelLast < 0 || selectModelLast >= MAX_GRADE)
        {
            return 0.0f;
        }

		// The manual override applies only after the same range checks, so an invalid car or look
		// still returns 0.
		if (manualSpeed >= 0)
			return manualSpeed;

        return (carTable[myCarID].speed[lvStat] + carLookTable[myCarID][selectModelLast].speed);
    }

    public float GetCarSpeedGauge(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0.0f;
        }

        int lvStat = myCar[carType].lvSpeed;

        return (carTable[carType].speed[lvStat]);
    }

    public float GetCarSpeedGauge(int carType, int lvStat)
    {
        if (carType < 0 || carType >= MAX_CAR || lvStat < 0 || lvStat > MAX_LVSTAT)
        {
            return 0.0f;
        }

        return (carTable[carType].speed[lvStat]);
    }

    public float GetCarSpeedGaugeMax(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0.0f;
        }

        return (carTable[carType].speed[MAX_LVSTAT]);
    }

    public float GetCarLookSpeedGauge(int carType, int carGrade)
    {
        if (carType < 0 || carType >= MAX_CAR || carGrade < 0 || carGrade >= MAX_GRADE)
        {
            return 0.0f;
        }

        return carLookTable[carType][carGrade].speed;
    }

    public int GetCarSpeedLevel(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0;
        }
        return myCar[carType].lvSpeed;
    }

    public int GetCarBestScore(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0;
        }

        return myCar[carType].bestScore;
    }

    public int GetCarPurchasedGrade(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return -1;
        }

        return myCar[carType].grade;
    }

    /// <summary>
    /// statLevel must be 0..MAX_LVSTAT-1 to get a price; MAX_LVSTAT and above give 0.
    /// </summary>
    public int GetCurCarUpgradePrice(int carType, int statLevel)
    {
        if (myCarID < 0 || myCarID >= MAX_CAR || statLevel < 0 || statLevel >= MAX_LVSTAT)
        {
            return 0;
        }

        return carTable[carType].upgradePrice[statLevel];
    }

    public int GetCurCarRapidUpgradePrice(int carType, int statLevel)
    {
        if (myCarID < 0 || myCarID >= MAX_CAR || statLevel < 0 || statLevel >= MAX_LVSTAT)
        {
            return 0;
        }

        return carTable[carType].rapidUpgradePrice[statLevel];
    }

    public int GetCarGemPrice(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return 0;
        }

        return carTable[carType].priceGem;
    }

    public int GetCarLookGemPrice(int carType, int carGrade)
    {
        if (carType < 0 || carType >= MAX_CAR || carGrade < 0 || carGrade >= MAX_GRADE)
        {
            return 0;
        }

        return carLookTable[carType][carGrade].priceGem;
    }

    public int GetCarLookNeedLevel(int carType, int carGrade)
    {
        if (carType < 0 || carType >= MAX_CAR || carGrade < 0 || carGrade >= MAX_GRADE)
        {
            return -1;
        }

        return carLookTable[carType][carGrade].needLevel;
    }

    public bool IsPurchasedCar(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return false;
        }

        return (myCar[carType].purchased == 1);
    }

    /// <summary>
    /// A look grade counts as owned when the car is bought and its grade is at least that value;
    /// grade 0 is owned with any bought car.
    /// </summary>
    public bool IsUpgradedCarLook(int carType, int carGrade)
    {
        if (carType < 0 || carType >= MAX_CAR || carGrade < 0 || carGrade >= MAX_GRADE)
        {
            return false;
        }
        
        if (myCar[carType].purchased == 0 || myCar[carType].grade < carGrade) 
            return false;

        return true;
    }

    public bool CanPurchaseCarByCoin(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return false;
        }

        return (MyCoin >= carTable[carType].priceCoin);
    }

    public bool CanPurchaseCarByGem(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return false;
        }

        return (MyGem >= carTable[carType].priceGem);
    }

    /// <summary>
    /// Selects the car with look 0, marks it bought, then charges gems through MyGem, which saves,
    /// or saves directly when free, so either branch stores the change once. The gem balance is
    /// tested by CanPurchaseCarByGem, not here.
    /// </summary>
    public bool BuyCarByGem(int carType, bool free = false)
    {
        if (carType < 0 || carType >= MAX_CAR)
        {
            return false;
        }

        myCarTempID = myCarID = carType;
        selectModel = selectModelLast = 0;
        _saveData.lastcar = carType;
        _saveData.lastmodel = 0;
        myCar[carType].PurchaseCar();

        if (!free)
        {
            MyGem -= carTable[carType].priceGem;
        }
        else
        {
            SaveDataToStorage();
        }

        LogManager.self.LogEventByPurchaseCar();

        return true;
    }

    /// <summary>
    /// Only the next grade can be bought: at grade 1 only carGrade 2 passes, and grade 4 allows
    /// none. prevGrade holds the current grade + 1; the price is that grade's coin price.
    /// </summary>
    public bool CanUpgradeCarLookByCoin(int carType, int carGrade)
    {
        if (carType < 0 || carType >= MAX_CAR || carGrade < 0 || carGrade >= MAX_GRADE)
        {
            return false;
        }

        int prevGrade = myCar[carType].grade + 1;

        if (myCar[carType].grade >= 4 || prevGrade != carGrade)
        {
            return false;
        }

        return (myCoin >= carLookTable[carType][prevGrade].priceCoin);
    }

    public bool CanUpgradeCarByGem(int carType, int carGrade)
    {
        if (carType < 0 || carType >= MAX_CAR || carGrade < 0 || carGrade >= MAX_GRADE)
        {
            return false;
        }

        int prevGrade = myCar[carType].grade + 1;

        if (myCar[carType].grade >= 4 || prevGrade != carGrade)
        {
            return false;
        }

        return (myGem >= carLookTable[carType][prevGrade].priceGem);
    }

    /// <summary>
    /// Same next-grade rule, tested against that grade's level requirement.
    /// </summary>
    public bool CanUpgradeCarLookByLevel(int carType, int carGrade)
    {
        if (carType < 0 || carType >= MAX_CAR || carGrade < 0 || carGrade >= MAX_GRADE)
        {
            return false;
        }

        int prevGrade = myCar[carType].grade + 1;

        if (myCar[carType].grade >= 4 || prevGrade != carGrade)
        {
            return false;
        }

        return (myCar[carType].level >= carLookTable[carType][carGrade].needLevel);
    }

    /// <summary>
    /// Raises the grade by one, makes it the car's chosen look, then pays through MyCoin or saves
    /// directly when free. Here selectModelLast takes the currently previewed grade.
    /// </summary>
    public bool UpgradeCarLookByCoin(int carType, int carGrade, bool isFree = false)
    {
        if (carType < 0 || carType >= MAX_CAR || carGrade < 0 || carGrade >= MAX_GRADE)
        {
            return false;
        }

        int prevGrade = myCar[carType].grade + 1;

        if (myCar[carType].grade >= 4 || prevGrade != carGrade)
        {
            return false;
        }

        myCar[carType].grade++;
        myCar[carType].selGrade = myCar[carType].grade;
        selectModelLast = selectModel;

        _saveData.lastmodel = selectModelLast;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_CARLOOK))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_CARLOOK);
        }

        if (!isFree)
        {
            MyCoin -= (carLookTable[carType][carGrade].priceCoin);
        }
        else
        {
            SaveDataToStorage();
        }

        LogManager.self.LogEventByUpgradeCarWithCoin();

        return true;
    }

    /// <summary>
    /// The gem version sets both selectModel and selectModelLast to the new grade.
    /// </summary>
    public bool UpgradeCarLookByGem(int carType, int carGrade, bool isFree = false)
    {
        if (carType < 0 || carType >= MAX_CAR || carGrade < 0 || carGrade >= MAX_GRADE)
        {
            return false;
        }

        int prevGrade = myCar[carType].grade + 1;

        if (myCar[carType].grade >= 4 || prevGrade != carGrade)
        {
            return false;
        }

        myCar[carType].grade++;
        myCar[carType].selGrade = myCar[carType].grade;
        selectModelLast = selectModel = myCar[carType].grade;

        _saveData.lastmodel = selectModelLast;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_CARLOOK))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_CARLOOK);
        }

        if (!isFree)
        {
            MyGem -= (carLookTable[carType][carGrade].priceGem);
        }
        else
        {
            SaveDataToStorage();
        }

        LogManager.self.LogEventByUpgradeCarWithGem();

        return true;
    }

    /// <summary>
    /// The grade-upgrade mission counter serves as an "ever upgraded" test.
    /// </summary>
    public bool IsUpgradeAnyCarLook()
    {
        return (GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_CAR_GRADE) > 0);
    }

    /// <summary>
    /// Raises the current car's speed level by one and pays in coins; the MyCoin setter saves the
    /// new level with the balance. The rapid version jumps to MAX_LVSTAT for gems. Neither checks
    /// the level bound.
    /// </summary>
    public void UpgradeCarSpeed(int price)
    {
        myCar[myCarID].lvSpeed++;
        MyCoin -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE);
        }
    }

    public void RapidUpgradeCarSpeed(int price)
    {
        myCar[myCarID].lvSpeed = MAX_LVSTAT;
        MyGem -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE);
        }
    }

    public void UpgradeCarBattery(int price)
    {
        myCar[myCarID].lvBattery++;
        MyCoin -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE);
        }
    }

    public void RapidUpgradeCarBattery(int price)
    {
        myCar[myCarID].lvBattery = MAX_LVSTAT;
        MyGem -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE);
        }
    }

    public void UpgradeCarTire(int price)
    {
        myCar[myCarID].lvTire++;
        MyCoin -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE);
        }
    }

    public void RapidUpgradeCarTire(int price)
    {
        myCar[myCarID].lvTire = MAX_LVSTAT;
        MyGem -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE);
        }
    }

    public void UpgradeCarMotor(int price)
    {
        myCar[myCarID].lvMotor++;
        MyCoin -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE);
        }
    }

    public void RapidUpgradeCarMotor(int price)
    {
        myCar[myCarID].lvMotor = MAX_LVSTAT;
        MyGem -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE);
        }
    }



    /// <summary>
    /// True when any of the four stat-upgrade missions has a positive count.
    /// </summary>
    public bool IsUpgradeCarPerformance()
    {
        if (GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_CAR_SPEED) > 0)
            return true;
        if (GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_CAR_BATTERY) > 0)
            return true;
        if (GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_CAR_MOTOR) > 0)
            return true;
        if (GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_CAR_TIRE) > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Returns the levels gained since the last call and moves xlevel up to match: xlevel 2 and
    /// level 4 give 2, and the next call gives 0. A car at level 1 gives 0.
    /// </summary>
    public int CheckLevelup()
    {
        if (myCarID < 0 || myCarID >= MAX_CAR)
        {
            return 0;
        }

        if (myCar[myCarID].level > myCar[myCarID].xlevel)
        {
            int num = myCar[myCarID].level - myCar[myCarID].xlevel;
            myCar[myCarID].xlevel = myCar[myCarID].level;

            if (myCar[myCarID].level > 1)
            {
                return num;
            }
        }

        return 0;
    }

    /// <summary>
    /// Adds experience and levels the car up as far as the cumulative table allows; a capped car
    /// keeps exp at 0. With ExpTotalByLevel[2] = 100 and [3] = 300, a level 1 car at expTotal 50
    /// given 300 reaches 350, passes both thresholds and ends at level 3 with exp 50. Nothing is
    /// saved here.
    /// </summary>
    public void UpdateExp(int carType, int incExp)
    {
        int oldLv = 0;
        if (carType < 0 || carType >= MAX_CAR)
        {
            return;
        }

        Car car = myCar[carType];
        oldLv = car.level;

        if (car.level >= MAX_CAR_LEVEL)
        {
            incExp = 0;
            car.exp = 0;
            return;
        }
        car.expTotal += incExp;

        if (car.expTotal >= ExpTotalByLevel[car.level + 1])
        {
            for (int i = car.level + 1; i <= MAX_CAR_LEVEL; i++)
            {
                if (ExpTotalByLevel[i] > car.expTotal)
                {
                    break;
                }

                car.level++;                           
                car.exp = car.expTotal - ExpTotalByLevel[car.level];
            }

            // Reaching the cap clears exp.
            if (car.level >= MAX_CAR_LEVEL)
            {
                incExp = 0;
                car.exp = 0;
            }

            LogManager.self.LogEventByCarLevelUp ((CAR_TYPE)carType, oldLv, car.level);
        }
        else
        {
            // Below the next threshold, exp grows by the same amount as expTotal, so it stays the
            // progress past the current level's threshold.
            car.exp += incExp;
        }
    }

    /// <summary>
    /// An in-range car is always previewed; only an owned car becomes myCarID and restores its
    /// saved look choice. Returns false only for an out-of-range id.
    /// </summary>
    public bool SetSelectCar(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
            return false;

        myCarTempID = carType;
        selectModel = 0;

        if (myCar[carType].purchased == 1)
        {
            myCarID = carType;

            selectModelLast = myCar[carType].selGrade;
            selectModel = selectModelLast;

            _saveData.lastcar = carType;
            _saveData.lastmodel = selectModelLast;
        }

        return true;
    }

    /// <summary>
    /// Any grade in range can be previewed; it becomes the applied look only if the viewed car owns
    /// that grade, and the choice is then written into SaveData's car entry.
    /// </summary>
    public bool SetSelectCarLook(int carGrade)
    {
        if (carGrade < 0 || carGrade >= MAX_GRADE)
            return false;

        selectModel = carGrade;

        if (self.IsUpgradedCarLook(myCarTempID, carGrade))
        {
            selectModelLast = carGrade;

            _saveData.lastmodel = carGrade;
            _saveData._car[myCarTempID].selGrade = carGrade;
        }

        return true;
    }

    public int GetSelectdCarLook(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
            return -1;

        return myCar[carType].selGrade;
    }
    
    /// <summary>
    /// Each skill stops at MAX_SKILL_GRADE and pays in a fixed currency: coin, klaxon and shield
    /// cost coins; bolt, booster, charge parts and magnetic cost gems. The grade rises before the
    /// currency setter saves, so both are stored together.
    /// </summary>
    public void BuyCoinUpgrade(int price)
    {
        if (self.CoinGrade == MAX_SKILL_GRADE)
        {
            return;
        }

        CoinGrade++;
        MyCoin -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL);
        }

        LogManager.self.LogEventBySkillUpCoin ();
    }

    public void BuyBoltUpgrade(int price)
    {
        if (self.BoltGrade == MAX_SKILL_GRADE)
        {
            return;
        }

        BoltGrade++;
        MyGem -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL);
        }

        LogManager.self.LogEventBySkillUpBolt ();
    }

    public void BuyBoosterUpgrade(int price)
    {
        if (self.BoosterGrade == MAX_SKILL_GRADE)
        {
            return;
        }
        
        BoosterGrade++;
        MyGem -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL);
        }

        LogManager.self.LogEventBySkillUpBooster ();
    }
    
    public void BuyKlaxonUpgrade(int price)
    {
        if (self.KlaxonGrade == MAX_SKILL_GRADE)
        {
            return;
        }

        KlaxonGrade++;
        MyCoin -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL);
        }

        LogManager.self.LogEventBySkillUpKlaxon ();
    }

    public void BuyChargePartsUpgrade(int price)
    {
        if (self.ChargePartsGrade == MAX_SKILL_GRADE)
        {
            return;
        }

        ChargePartsGrade++;
        MyGem -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL);
        }

        LogManager.self.LogEventBySkillUpChargeParts ();
    }

    public void BuyMageticUpgrade(int price)
    {
        if (self.MagneticGrade == MAX_SKILL_GRADE)
        {
            return;
        }

        MagneticGrade++;
        MyGem -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL);
        }

        LogManager.self.LogEventBySkillUpMagnetic ();
    }

    public void BuyShieldUpgrade(int price)
    {
        if (self.ShieldGrade == MAX_SKILL_GRADE)
        {
            return;
        }

        ShieldGrade++;
        MyCoin -= price;

        if (!IsCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL))
        {
            SetCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL);
        }

        LogManager.self.LogEventBySkillUpShield ();
    }

    /// <summary>
    /// Price stored at index curGrade; -1 when the table, the type or that index is missing.
    /// </summary>
    public int GetPriceSkillUpgrade(SKILL_TYPE skillType, int curGrade)
    {
        if (skillTable == null || !skillTable.ContainsKey(skillType) || skillTable[skillType].Count <= curGrade)
        {
            return -1;
        }

        return skillTable[skillType][curGrade].upgradePrice;
    }

    public SkillInfo GetSkillInfo(SKILL_TYPE skillType, int grade)
    {
        if (skillTable == null || !skillTable.ContainsKey(skillType))
        {
            return null;
        }

        if (skillTable[skillType].Count <= grade)
        {
            return null;
        }
        
        return skillTable[skillType][grade];
    }

    /// <summary>
    /// Unknown types return 0.
    /// </summary>
    public int GetCurSkillGrade(SKILL_TYPE skillType)
    {
        int result = 0;

        switch (skillType)
        {
            case SKILL_TYPE.COIN_AMOUNT:
                result = coinGrade;
                break;
            case SKILL_TYPE.BOLT_AMOUNT:
                result = boltGrade;
                break;
            case SKILL_TYPE.BOOSTER_DURATION:
                result = boosterGrade;
                break;
            case SKILL_TYPE.KLAXON_COOLTIME:
                result = klaxonGrade;
                break;
            case SKILL_TYPE.CHARGE_PARTS:
                result = chargePartsGrade;
                break;
            case SKILL_TYPE.MAGNETIC:
                result = magneticGrade;
                break;
            case SKILL_TYPE.SHIELD:
                result = shieldGrade;
                break;
        }
        
        return result;
    }

    /// <summary>
    /// True if any skill-upgrade mission has a positive count.
    /// </summary>
    public bool IsUpgradeSkill()
    {
        if (GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_SKILL_BOLT) > 0) return true;
        if (GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_SKILL_BOOSTER) > 0) return true;
        if (GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_SKILL_CHARGE) > 0) return true;
        if (GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_SKILL_COIN) > 0) return true;
        if (GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_SKILL_KLAXON) > 0) return true;
        if (GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_SKILL_MAGNETIC) > 0) return true;
        if (GetCurTotalMissionCount(MISSION_TYPE.UPGRADE_SKILL_SHIELD) > 0) return true;

        return false;
    }

    public ItemInfo GetItemInfo(ITEM_TYPE itemType)
    {
        if (!itemTable.ContainsKey(itemType))
        {
            return null;
        }

        return itemTable[itemType];
    }

    /// <summary>
    /// Adds the pack's count, then subtracts the coin price through MyCoin, which saves both; a
    /// missing table entry throws KeyNotFoundException.
    /// </summary>
    public void BuyItemBooster()
    {
        self.MySBooster += (short)itemTable[ITEM_TYPE.BOOSTER].itemCount;
        MyCoin -= itemTable[ITEM_TYPE.BOOSTER].itemPrice;
    }

    public void BuyItemEnhancedParts()
    {
        self.EnhancedParts += (short)itemTable[ITEM_TYPE.ENHANCED_PARTS].itemCount;
        MyCoin -= itemTable[ITEM_TYPE.ENHANCED_PARTS].itemPrice;
    }

    public void BuyItemEnhancedSpeed()
    {
        self.EnhancedSpeed += (short)itemTable[ITEM_TYPE.ENHANCED_SPEED].itemCount;
        MyCoin -= itemTable[ITEM_TYPE.ENHANCED_SPEED].itemPrice;
    }

    /// <summary>
    /// Gems buy coins at the table's rate: itemCount coins for itemPrice gems.
    /// </summary>
    public void BuyItemCoin(ITEM_TYPE itemType)
    {
        MyCoin += itemTable[itemType].itemCount;
        MyGem -= itemTable[itemType].itemPrice;
    }

    public PurchaseInfo GetPurchaseItemInfo(SKU_TYPE sku)
    {
        if (!purchaseItemTable.ContainsKey(sku))
        {
            return null;
        }

        return purchaseItemTable[sku];
    }

    /// <summary>
    /// step is 1-based: step 1 reads index 0; steps below 1 or past the list return null.
    /// </summary>
    public MissionInfo GetMission(MISSION_TYPE missionType, int step)
    {
        if (!missionTable.ContainsKey(missionType) || missionTable[missionType].Count <= (step - 1) || step < 1)
            return null;

        return missionTable[missionType][step - 1];
    }

    public MissionInfo GetCurMission(MISSION_TYPE missionType)
    {
        if (!curMissionList.ContainsKey(missionType))
        {
            return null;
        }

        return curMissionList[missionType];
    }

    /// <summary>
    /// Slots pack count * 10 + step, so 123 is a total count of 12 at step 3; -1 when the slot
    /// array is too short for the type.
    /// </summary>
    public int GetCurTotalMissionCount(MISSION_TYPE missionType)
    {
        if (_saveData.mission.Length <= (int)missionType)
        {
            return -1;
        }

        return (_saveData.mission[(int)missionType] / MAX_LEVEL);
    }

    /// <summary>
    /// Progress within the current step: the total minus the previous step's goalTotalCnt, so total
    /// 12 with a previous goal of 10 gives 2.
    /// </summary>
    public int GetCurMissionCount(MISSION_TYPE missionType)
    {
        if (_saveData.mission.Length <= (int)missionType)
        {
            return -1;
        }

        MissionInfo curMission = GetCurMission(missionType);
        if (curMission == null)
        {
            return -1;
        }

        MissionInfo prevMission = GetMission(missionType, curMission.step - 1);
        int curCount = (_saveData.mission[(int)missionType] / MAX_LEVEL);

        if (prevMission != null)
        {
            curCount -= prevMission.goalTotalCnt;
        }

        return curCount;
    }

    /// <summary>
    /// Replaces the count and keeps the step digit: slot 53 with count 8 becomes 83.
    /// </summary>
    bool SetCurTotalMissionCount(MISSION_TYPE missionType, int totalMissionCnt)
    {
        if (_saveData.mission.Length <= (int)missionType)
        {
            return false;
        }

        int curLevel = _saveData.mission[(int)missionType] % MAX_LEVEL;
        _saveData.mission[(int)missionType] = totalMissionCnt * MAX_LEVEL + curLevel;

        return true;
    }

    int GetCurMissionStep(MISSION_TYPE missionType)
    {
        if (_saveData.mission.Length <= (int)missionType)
        {
            return -1;
        }

        return (_saveData.mission[(int)missionType] % MAX_LEVEL);
    }

    /// <summary>
    /// Replaces the step digit and keeps the count: slot 53 with step 6 becomes 56. The step must
    /// stay 0..9 to keep the packing intact.
    /// </summary>
    bool SetCurMissionStep(MISSION_TYPE missionType, int missionStep)
    {
        if (_saveData.mission.Length <= (int)missionType)
        {
            return false;
        }

        int curCount = _saveData.mission[(int)missionType] / MAX_LEVEL;
        _saveData.mission[(int)missionType] = (curCount * MAX_LEVEL) + missionStep;

        return true;
    }

    /// <summary>
    /// Cleared means the total reached the current step's goalTotalCnt, whether or not the reward
    /// was claimed.
    /// </summary>
    public bool IsClearMission(MISSION_TYPE missionType)
    {
        if (_saveData.mission.Length <= (int)missionType)
        {
            return false;
        }

        if (!curMissionList.ContainsKey(missionType))
        {
            return false;
        }

        int count = GetCurTotalMissionCount(missionType);
        return (count >= curMissionList[missionType].goalTotalCnt);
    }

    /// <summary>
    /// A step value of -1 marks the finished entry.
    /// </summary>
    public bool IsCompleteMission(MISSION_TYPE missionType)
    {
        if (_saveData.mission.Length <= (int)missionType)
        {
            return false;
        }

        if (!curMissionList.ContainsKey(missionType))
        {
            return false;
        }

        return (curMissionList[missionType].step == -1);
    }

    /// <summary>
    /// Returns -1 for an unknown mission, 0 if finished or already cleared, 1 if this call clears
    /// it, 2 if still in progress. Cases 1 and 2 save.
    /// </summary>
    public int UpdateMission(MISSION_TYPE missionType, int addCnt)
    {
        MissionInfo curMission = null;

        if (!curMissionList.ContainsKey(missionType))
        {
            return -1;
        }

        curMission = curMissionList[missionType];

        if (curMission.step == -1) // complete
        {
            return 0;
        }

        int totalCount = GetCurTotalMissionCount(missionType);

        if (totalCount >= curMission.goalTotalCnt) // clear
        {
            return 0;
        }

        int retVal = 2;
        if ((totalCount + addCnt) >= curMission.goalTotalCnt)
        {
            // On clearing, the enum's zero category stores exactly the goal and other categories
            // the raw sum: goal 10, total 8, add 5 gives 10 or 13. Without clearing, only
            // CONTINUITY keeps the added count.
            if (curMission.missionCategory == default(MISSION_CATEGORY))
                SetCurTotalMissionCount(missionType, curMission.goalTotalCnt);
            else
                SetCurTotalMissionCount(missionType, totalCount + addCnt);

            retVal = 1;

            LogManager.self.LogEventByClearMission (missionType, curMission.step);
        }
        else
        {
            if (curMission.missionCategory == MISSION_CATEGORY.CONTINUITY)
            {
                SetCurTotalMissionCount(missionType, totalCount + addCnt);
            }

            retVal = 2;
        }

        SaveDataToStorage();

        return retVal;
    }

    /// <summary>
    /// Claim mission reward
    /// </summary>
    /// <param name='missionType'>
    /// Mission type.
    /// </param>
    /// <returns>
    /// -1 no mission or not clear, 0 already complete, 1 reward provided
    /// </returns>
    public int GettingRewardMission(MISSION_TYPE missionType)
    {
        MissionInfo curMission = null;

        if (!curMissionList.ContainsKey(missionType))
        {
            return -1;
        }

        curMission = curMissionList[missionType];

        if (curMission.step == -1) // complete
        {
            return 0;
        }

        int totalCount = GetCurTotalMissionCount(missionType);

        if (totalCount < curMission.goalTotalCnt) // not clear
        {
            return -1;
        }

        if (curMission.rewardType == MISSION_REWARD_TYPE.GEM)
        {
            MyGem += curMission.rewardCnt;
        }
        else if (curMission.rewardType == MISSION_REWARD_TYPE.COIN)
        {
            MyCoin += curMission.rewardCnt;
        }
        else if (curMission.rewardType == MISSION_REWARD_TYPE.ITEM)
        {
            ITEM_TYPE itemType = (ITEM_TYPE)Enum.Parse(typeof(ITEM_TYPE), curMission.rewardCode);

            if (itemType == ITEM_TYPE.BOOSTER)
            {
                MySBooster += (short)curMission.rewardCnt;
            }
            else if (itemType == ITEM_TYPE.ENHANCED_PARTS)
            {
                EnhancedParts += (short)curMission.rewardCnt;
            }
            else if (itemType == ITEM_TYPE.ENHANCED_SPEED)
            {
                EnhancedSpeed += (short)curMission.rewardCnt;
            }

            self.SaveDataToStorage();
        }
        else if (curMission.rewardType == MISSION_REWARD_TYPE.CAR)
        {            
            CAR_TYPE carType = (CAR_TYPE)Enum.Parse(typeof(CAR_TYPE), curMission.rewardCode);

            // A car already owned is paid out as its gem price instead.
            if (IsPurchasedCar((int)carType))
            {
                MyGem += GetCarGemPrice((int)carType);
            }
            else
            {
                BuyCarByGem((int)carType, true);

                if (self.CurScene == SCENE.scene_chago)
                {
                    ChagoMainLogic.self.ProvideCarByMission();
                }                
            }
        }

        // MissionInfo.step is 1-based, so index step holds the next entry; the packed step is set
        // to that same index so SetDataFromSaveData reloads it.
        curMissionList[missionType] = missionTable[missionType][curMission.step];
        SetCurMissionStep(missionType, curMission.step);

        self.SaveDataToStorage();

        LogManager.self.LogEventByProvideMissionReward (missionType, curMission.step);

        return 1;
    }

    /// <summary>
    /// Rebuilds the three public lists. Clear is tested before complete; in-progress types are
    /// bucketed by step 1..MAX_MISSION_STEP, so the result is ordered by step, with enum order
    /// within a step.
    /// </summary>
    public void SortMission()
    {
        clearMissionList.Clear();
        completeMissionList.Clear();
        inprogressMissionList.Clear();
        MissionInfo curMission = null;

        List<MISSION_TYPE>[] tmpMissionList = new List<MISSION_TYPE>[MAX_MISSION_STEP];
        for (int i = 0; i < MAX_MISSION_STEP; i++)
        {
            tmpMissionList[i] = new List<MISSION_TYPE>();
        }

        foreach (MISSION_TYPE mType in Enum.GetValues(typeof(MISSION_TYPE)))
        {
            curMission = self.GetCurMission (mType);

            if (curMission == null)
            {
                continue;
            } 
            else if (self.IsClearMission (mType))
            {
                clearMissionList.Add (mType);
            } 
            else if (self.IsCompleteMission (mType))
            {
                completeMissionList.Add (mType);
            } 
            else 
            {
                tmpMissionList [curMission.step - 1].Add (mType);
            }
        }

        for (int i = 0; i < MAX_MISSION_STEP; i++)
        {
            inprogressMissionList.AddRange(tmpMissionList[i]);

            tmpMissionList[i].Clear();
            tmpMissionList[i] = null;
        }
        tmpMissionList = null;
    }
    #endregion 

    #region File IO
    /// <summary>
    /// Writes the string as one line, replacing any existing file; readStringFromFile returns only
    /// the first line, or null when the file is missing.
    /// </summary>
    public void writeStringToFile(string str, string filename)
    {
        string fileLocation = pathForDocumentsFile(filename);

        FileStream fileStream = new FileStream(fileLocation, System.IO.FileMode.Create, System.IO.FileAccess.Write);

        StreamWriter sw = new StreamWriter(fileStream);
        sw.WriteLine(str);
        sw.Close();
        fileStream.Close();
    }

    public string readStringFromFile(string filename)
    {
        string fileLocation = pathForDocumentsFile(filename);

        if (File.Exists(fileLocation))
        {
            FileStream fileStream = new FileStream(fileLocation, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            StreamReader sr = new StreamReader(fileStream);
            string str = null;

            str = sr.ReadLine();
            sr.Close();
            fileStream.Close();

            return str;
        }

        return null;
    }

    /// <summary>
    /// iOS drops the last five characters of dataPath, goes up one directory and joins Documents;
    /// Android uses the parent of persistentDataPath; other platforms use the parent of dataPath.
    /// The file name is appended in every case.
    /// </summary>
    public string pathForDocumentsFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(Path.Combine(path, "Documents"), filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
        else
        {
            string path = Application.dataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
    }
    #endregion
    #region enumerator
    private IEnumerator LoadWWW(string url)
    {
        WWW m_get = new WWW(url);
        yield return m_get;
    }
    #endregion

    #region Property
    /// <summary>
    /// Whole calendar days since the attendance date: 0 on the day of UpdateAttendanceTime, 1 the
    /// next day.
    /// </summary>
    public int ElapsedDay { get { return (DateTime.Now.Date - attendanceTime.Date).Days; } }
    #endregion

    #region public static Function
    /// <summary>
    /// An empty key always yields empty text; otherwise the localized text has each "#n" replaced
    /// by a newline.
    /// </summary>
    public static string GetLocalizeStringByKey(string key)
    {
        Localization localize = Localization.instance;
        if (String.IsNullOrEmpty(localize.currentLanguage) && String.IsNullOrEmpty(key))
        {
            return string.Empty;
        }

        string keyValue = string.IsNullOrEmpty(key) ? string.Empty : localize.Get(key);
        keyValue = keyValue.Replace("#n", Environment.NewLine);
    
        return keyValue;
    }

    /// <summary>
    /// Builds the key from the index, so 2 gives "ChagoCar2Name"; out-of-range ids give an empty
    /// string.
    /// </summary>
    public static string GetLocalizeKeyCarName(int carType)
    {
        if (carType < 0 || carType >= MAX_CAR)
            return string.Empty;

        return string.Format("ChagoCar{0}Name", carType);
    }
    #endregion
}
