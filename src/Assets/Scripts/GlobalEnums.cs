using System;

// Names are parsed from the data tables and the billing callback with Enum.Parse,
// so they must stay as they are. Values are stored in the save and in PlayerPrefs.

public enum SCENE
{
    scene_title,
    scene_chago,
    scene_dalligo,
    scene_dalligo_maximum,
    scene_mandlgo
}

public enum LANGUAGE_TYPE
{
    China
}

/// <summary>
/// Inserting a member in the middle shifts every later value.
/// </summary>
public enum LOCAL_DATA_KEY
{
    OPTION_VIBRATE_ACTIVE,
    OPTION_SOUND_BGM,
    OPTION_SOUND_FX,
    OPTION_SWIPE_SENSITIVITY,
    OPTION_PLAY_CONTROLLER_TYPE,
    GAME_VERSION,
    TUTORIAL_STEP,
    GUIDE_STATE,
    BEST_SCORE_MAXIMUM,
    PITIN_DIFFICULT,
    MANDLGO_PLAY
}

// 0 : elk, 1: bison, 2 : bear, 3 : tiger, 4 : rhino, 5 : lion (AppGlobal.MAX_CAR = 6).
// Every car is named here although only ELK is named in code: COUNT bounds the loop over the cars
// and the reward codes of the data are car names.
public enum CAR_TYPE
{
    ELK,
    BISON,
    BEAR,
    TIGER,
    RHINO,
    LION,
    COUNT
}

public enum SKILL_TYPE
{
    COIN_AMOUNT,
    BOLT_AMOUNT,
    BOOSTER_DURATION,
    KLAXON_COOLTIME,
    CHARGE_PARTS,
    MAGNETIC,
    SHIELD
}

// The value indexes SaveData.mission (AppGlobal.NUM_MISSION = 29) and the localization keys ChallengeMission00..28.
public enum MISSION_TYPE
{
    /// <summary>
    /// BUY_CAR is 0 and GET_SCORE is 28, one index per counter in SaveData.mission. Appending keeps
    /// the old indexes.
    /// </summary>
    BUY_CAR,
    UPGRADE_CAR_SPEED,
    UPGRADE_CAR_BATTERY,
    UPGRADE_CAR_MOTOR,
    UPGRADE_CAR_TIRE,
    UPGRADE_RAPID_CAR,
    UPGRADE_CAR_GRADE,
    UPGRADE_SKILL_COIN,
    UPGRADE_SKILL_BOLT,
    UPGRADE_SKILL_BOOSTER,
    UPGRADE_SKILL_KLAXON,
    UPGRADE_SKILL_CHARGE,
    UPGRADE_SKILL_MAGNETIC,
    UPGRADE_SKILL_SHIELD,
    GET_BATTERY,
    GET_MOTOR,
    GET_TIRE,
    GET_BOOSTER,
    USE_KLAXON,
    PITIN,
    GET_BOLT,
    GET_COIN,
    GET_CHARGE_PARTS,
    GET_SHIELD,
    GET_MAGNETIC,
    USE_START_BOOSTER,
    USE_ENHANCED_PARTS,
    USE_ENHANCED_SPEED,
    GET_SCORE
}

// default (UPDATE) : the count is kept at the goal when cleared; CONTINUITY : the count accumulates.
public enum MISSION_CATEGORY
{
    UPDATE,
    CONTINUITY
}

// The coin packs of the shop are bought as (ITEM_TYPE)index, index = the button's index 0..4,
// so they come first (nothing names them in code; the price table does).
public enum ITEM_TYPE
{
    /// <summary>
    /// COIN0..COIN4 are 0..4, the buttons' indexes. BOOSTER starts at 5.
    /// </summary>
    COIN0,
    COIN1,
    COIN2,
    COIN3,
    COIN4,
    BOOSTER,
    ENHANCED_PARTS,
    ENHANCED_SPEED,
    CONTINUE_PLAY
}

// gem0..gem4 = 1..5 : the shop buys (SKU_TYPE)(1 + index).
public enum SKU_TYPE
{
    /// <summary>
    /// NONE = 0 keeps gem0..gem4 at 1..5, so the shop's 1 + index lands on them. Package SKUs
    /// follow at 6..8.
    /// </summary>
    NONE = 0,
    gem0,
    gem1,
    gem2,
    gem3,
    gem4,
    newbiePackage,
    luxuryPackage,
    gemPackage
}

public enum PAY_RESULT
{
    SUCCESS,
    FAILED,
    CANCEL,
    ERROR_RESULT_NULL,
    ERROR_PARSE,
    ERROR_ENUM_PARSE
}

// Bit flags : AppGlobal keeps the bought/opened packages in one int (packageState).
public enum PACKAGE_TYPE
{
    /// <summary>
    /// Each package takes its own power of two, so a new one would take 8.
    /// </summary>
    NEWBIE = 1,
    LUXURY = 2,
    GEM = 4
}

public enum PACKAGE_REWARD_TYPE
{
    /// <summary>
    /// GEM is 0 here but 1 in PITIN_REWARD_TYPE. Casting one enum to the other by value swaps GEM
    /// and GOLD.
    /// </summary>
    GEM,
    GOLD,
    ITEM,
    CAR
}

public enum PITIN_REWARD_TYPE
{
    /// <summary>
    /// GOLD is 0 here but 1 in PACKAGE_REWARD_TYPE.
    /// </summary>
    GOLD,
    GEM,
    ITEM
}

// Values 0..2 : the random box picks (INGAME_ITEM)Random.Range(0, 3).
public enum INGAME_ITEM
{
    CHARGE_PARTS,
    MAGNETIC,
    SHIELD
}

public enum POPUP_TYPE
{
    SHOP,
    DAILY_ATTENDANCE,
    CAR_FIRST_SELECT,
    UPGRADE_CAR_LOOK,
    UPGRADE_CAR_PERFORMANCE,
    BUY_CAR_LEVEL,
    CAR_LEVEL_UP,
    MISSION_SUCCESS,
    TUTORIAL_PLAY_GAME,
    EXIT_APP,
    COMMON_MESSAGE,
    PACKAGE_NEWBIE,
    PACKAGE_LUXURY,
    PACKAGE_GEM
}

public enum COMMON_POPUP_STATE
{
    NONE,
    WAIT,
    PUSH
}

public enum COMMON_POPUP_MESSAGE
{
    NONE,
    OK,
    CANCEL
}

// Bit flags : AppGlobal keeps the finished guides in one int (guideState).
public enum GUIDE_TYPE
{
    NONE = 0,
    UPGRADE_PERFORMANCE = 1,
    UPGRADE_CARLOOK = 2,
    UPGRADE_SKILL = 4,
    /// <summary>
    /// A new guide would take the next free bit, 16.
    /// </summary>
    RANDOMBOX = 8
}

// ChagoGuideLogic shows step n with its (n-1)th guide, in InitGuide order.
public enum GUIDE_STEP
{
    NONE = 0,
    /// <summary>
    /// PERFORMANCE steps are 1..8, SKILL steps 9..13 and CARLOOK steps 14..19.
    /// </summary>
    UPGRADE_PERFORMANCE_STEP1,
    UPGRADE_PERFORMANCE_STEP2,
    UPGRADE_PERFORMANCE_STEP3,
    UPGRADE_PERFORMANCE_STEP4,
    UPGRADE_PERFORMANCE_STEP5,
    UPGRADE_PERFORMANCE_STEP6,
    UPGRADE_PERFORMANCE_STEP7,
    UPGRADE_PERFORMANCE_STEP8,
    UPGRADE_SKILL_STEP1,
    UPGRADE_SKILL_STEP2,
    UPGRADE_SKILL_STEP3,
    UPGRADE_SKILL_STEP4,
    UPGRADE_SKILL_STEP5,
    UPGRADE_CARLOOK_STEP1,
    UPGRADE_CARLOOK_STEP2,
    UPGRADE_CARLOOK_STEP3,
    UPGRADE_CARLOOK_STEP4,
    UPGRADE_CARLOOK_STEP5,
    UPGRADE_CARLOOK_STEP6
}

// DalligoTooltipWindowLogic shows step n with its nth tooltip, in InitTutorial order (SEL_CONTROL = 0).
// A new player (NONE, the PlayerPrefs default) starts at INIT, which moves by one to BOOSTER_STEP1.
public enum TUTORIAL_STEP
{
    /// <summary>
    /// All three names are 0. They compare equal, cannot be separate cases of one switch, and
    /// Enum.Parse of any of them gives 0.
    /// </summary>
    NONE = 0,
    INIT = 0,
    SEL_CONTROL = 0,
    /// <summary>
    /// This is 1 because the three names above are all 0.
    /// </summary>
    BOOSTER_STEP1,
    BOOSTER_STEP2,
    BOOSTER_STEP3,
    BOOSTER_STEP4,
    BOOSTER_STEP5,
    BOOSTER_STEP6,
    BOOSTER_STEP7,
    BOOSTER_STEP8,
    BOOSTER_STEP9,
    ENERGY_STEP1,
    ENERGY_STEP2,
    EVENT_STEP1,
    EVENT_STEP2,
    EVENT_STEP3,
    EVENT_STEP4,
    EVENT_STEP5,
    EVENT_STEP6,
    HURDLE_KLAXON_STEP1,
    HURDLE_KLAXON_STEP2,
    HURDLE_KLAXON_STEP3,
    PITIN_STEP1,
    PITIN_STEP2,
    PITIN_STEP3,
    PITIN_STEP4,
    PITIN_STEP5,
    PITIN_STEP6,
    /// <summary>
    /// FINISH is 27 and COMPLETE is 28.
    /// </summary>
    FINISH,
    COMPLETE
}

// Clip indexes of SoundLogic.AUDIOKIND.AUDIOFX.
public enum EAudioInGameFx
{
    REWARD = 13                 // the reward window sound (13 in the other result and reward windows)
}

// Clip indexes of SoundLogic.AUDIOKIND.AUDIOVOICE.
public enum EAudioVoice
{
    VOICE_GAME_OVER,
    VOICE_GAME_OVER_NEW_RECORD
}

// Clip indexes of SoundLogic.AUDIOKIND.AUDIOCOIN.
public enum EAudioCoin
{
    COIN_SE_COIN = 0            // the result coin count sound (the normal and the maximum result windows)
}

// Clip indexes of SoundLogic.AUDIOKIND.AUDIOFX, passed as int.
public static class SOUND_ID
{
    public const int GET_CHANGE_BUTTON = 13;    // the mission success sound (the garage's and the race's mission success windows)
}

// AppGlobal.gameMode : 0 is the normal race, 1 the maximum mode.
public static class MODE_TYPE
{
    public const int CHAGO = 0;
}

public static class RACE_MODE
{
    public const int RACE_MODE_BASIC = 0;
}
