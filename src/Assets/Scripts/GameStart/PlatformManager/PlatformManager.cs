/*
 * Persistent singleton that handles login, local save data and China Mobile billing. Login copies
 * the saved user string from PlayerPrefs into AppGlobal and loads the chago scene. Purchase shows
 * a wait object and starts billing. The plugin's eventOnPayResult later calls ProcessConsume,
 * which hides the wait object and either shows a failure popup or grants the goods. The plugin's
 * music check arrives through eventOnisMusicEnabled and sets both sound volumes.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour {
    #region Enums
    public enum PLATFORM {
        NONE,
        GOOGLE,
        CHINA_MOBILE
    }
    #endregion
    
    /// <summary>
    /// Set by the first instance's Awake; later instances destroy their own GameObject, so one
    /// instance survives scene loads.
    /// </summary>
    public static PlatformManager _self = null;
    
    private PLATFORM _curPlatform;
    public PLATFORM CurPlatform {
        get { return _curPlatform; }
    }

    private bool isMusicEnableByCM = false;

    private readonly string _key_local_storage_data = "key_local_storage_data";
    
    /// <summary>
    /// The early return stops a duplicate from running on; the surviving instance always ends with
    /// CHINA_MOBILE as its platform.
    /// </summary>
    void Awake () {       
        if (_self == null) {
            _self = this;
            DontDestroyOnLoad (gameObject);
        } else {
            Destroy (gameObject);
            return;
        }
        // 결제 플랫폼에 따른 코드
        _curPlatform = PLATFORM.CHINA_MOBILE;
    }
    
    void Start () {
        // ChinaMobileManager.self must already be set when this Start runs. These handlers are the
        // path by which billing results and the music check come back.
        ChinaMobileManager.self.eventOnisMusicEnabled += OnCheckGameBackgroundMusicByCM;
        ChinaMobileManager.self.eventOnPayResult += ProcessConsume;
    }
    
    void OnDestroy () {
        ChinaMobileManager.self.eventOnisMusicEnabled -= OnCheckGameBackgroundMusicByCM;
        ChinaMobileManager.self.eventOnPayResult -= ProcessConsume;
    }

    #region Login
    public void Login () {
        LoadData ();                // 유저 데이터를 로컬스토리지에서 받아온다.
        OnLogin ();                 // 버튼 클릭이 아닌 자동 호출
    }
    
    public void OnLogin () {
        AppGlobal.self.gameMode = RACE_MODE.RACE_MODE_BASIC;
        
        // With no TransitionManager instance, no scene is loaded and only the race mode changes.
        if( TransitionManager.Instance != null ) {
            TransitionManager.Instance.enableTip = false;
            TransitionManager.Instance.enableLoadingText = false;
            TransitionManager.Instance.FadInTime = 1.5f;
            TransitionManager.Instance.FadOutTime = 1.5f;
            TransitionManager.Instance.LoadScene(SCENE.scene_chago.ToString(), true);
        }
    }
    
    public void Logout () {
    }
    
    #endregion
    
    #region Local Storage
    /// <summary>
    /// 지정된 키에 저장한다.
    /// </summary>
    /// <returns><c>true</c>, if data was saved, <c>false</c> otherwise.</returns>
    /// <param name="data">Data.</param>
    public bool SaveData (string data) {
        // Null or empty data is rejected and leaves the stored value untouched.
        if( string.IsNullOrEmpty( data ) ) {
            return false;
        }
        
        PlayerPrefs.SetString( _key_local_storage_data, data );
        return true;
    }
    
    public bool LoadData () {	
        // A missing key yields an empty string, which is still passed to ParseUserDataFromString;
        // the method returns true in every case.
        string data = PlayerPrefs.GetString( _key_local_storage_data, string.Empty );
        AppGlobal.self.ParseUserDataFromString( data );
        
        return true;
    }

    public void DeleteData () {
        PlayerPrefs.DeleteKey( _key_local_storage_data );
    }
    #endregion

    #region @By ChinaMobile (MM)
    // 게임종료
    public void ExitApp () {
        ChinaMobileManager.self.ExitGame ();
    }
    
    // 구매
    public void Purchase (SKU_TYPE sku, string developerPayload) {
        // The wait object is shown only in scene_chago, which matches ProcessConsume hiding it
        // there when the result arrives.
        if (AppGlobal.self.CurScene == SCENE.scene_chago) 
            ChagoMainLogic.self.SetActiveWaitObject (true);
            
        AppGlobal.self.sku = sku;
        LogManager.self.LogEventByPurchase (sku);
        ChinaMobileManager.self.DoBilling (sku);
    }

    /// <summary>
    /// Same flow as Purchase: the SKU is stored in AppGlobal.sku before billing starts.
    /// </summary>
    public void PurchaseWithoutPayload (SKU_TYPE sku) {
        if (AppGlobal.self.CurScene == SCENE.scene_chago) 
            ChagoMainLogic.self.SetActiveWaitObject (true);
        
        AppGlobal.self.sku = sku;
        LogManager.self.LogEventByPurchase (sku);
        ChinaMobileManager.self.DoBilling (sku);
    }
    
    // 구매에 대한 결과 처리
    public void ProcessConsume (PAY_RESULT payResult, SKU_TYPE sku) {
        if (AppGlobal.self.CurScene == SCENE.scene_chago) 
            ChagoMainLogic.self.SetActiveWaitObject (false);
        
        // 모바일마켓 결제 실패한 경우에 대한 처리
        if (payResult != PAY_RESULT.SUCCESS) {
            string msg = string.Empty;
            string okMsg = AppGlobal.GetLocalizeStringByKey ("Ok");
            
            // The three error results share the PayResultError text. Any other non-success value
            // leaves msg empty.
            if (payResult == PAY_RESULT.ERROR_RESULT_NULL) {
                msg = AppGlobal.GetLocalizeStringByKey ("PayResultError");
            } else if (payResult == PAY_RESULT.ERROR_PARSE) {
                msg = AppGlobal.GetLocalizeStringByKey ("PayResultError");
            } else if (payResult == PAY_RESULT.ERROR_ENUM_PARSE) {
                msg = AppGlobal.GetLocalizeStringByKey ("PayResultError");
            } else if (payResult == PAY_RESULT.FAILED) {
                msg = AppGlobal.GetLocalizeStringByKey ("PayResultFailed");
            } else if (payResult == PAY_RESULT.CANCEL) {
                msg = AppGlobal.GetLocalizeStringByKey ("PayResultCancel");
            }

            // The popup opens only in the chago scene or either dalligo scene; in every failure
            // case nothing is granted.
            if (AppGlobal.self.CurScene == SCENE.scene_chago)
                StartCoroutine (ChagoMainLogic.self.OpenPopupCommonMessage (msg, okMsg, 1));
            else if (AppGlobal.self.CurScene == SCENE.scene_dalligo || AppGlobal.self.CurScene == SCENE.scene_dalligo_maximum)
                StartCoroutine (RunMainLogic.self.OpenPopupCommonMessage (msg, okMsg, 1.0f, 1));
            return;
        }

        // 제품SKU에 대한 처리
        AppGlobal.self.sku = sku;

        // Gem SKUs grant gems and play sound 3. The newbie and luxury packages are also recorded
        // with SetPackagePurchase before their reward is given, while gemPackage only grants its
        // reward. Other SKUs grant nothing here.
        switch (sku) {
        case SKU_TYPE.gem0:
        case SKU_TYPE.gem1:
        case SKU_TYPE.gem2:
        case SKU_TYPE.gem3:
        case SKU_TYPE.gem4:
            AppGlobal.self.ProvidePurchaseGem (sku);
            SoundLogic.self.Play (SoundLogic.AUDIOKIND.AUDIOFX, 3);
            LogManager.self.LogEventByPurchaseGem (sku);
            break;
        case SKU_TYPE.newbiePackage:
            AppGlobal.self.SetPackagePurchase (PACKAGE_TYPE.NEWBIE);
            AppGlobal.self.ProvidePackageReward (PACKAGE_TYPE.NEWBIE);
            LogManager.self.LogEventByPurchasePackage (PACKAGE_TYPE.NEWBIE);
            break;
        case SKU_TYPE.luxuryPackage:
            AppGlobal.self.SetPackagePurchase (PACKAGE_TYPE.LUXURY);
            AppGlobal.self.ProvidePackageReward (PACKAGE_TYPE.LUXURY);
            LogManager.self.LogEventByPurchasePackage (PACKAGE_TYPE.LUXURY);
            break;
        case SKU_TYPE.gemPackage:
            AppGlobal.self.ProvidePackageReward (PACKAGE_TYPE.GEM);
            LogManager.self.LogEventByPurchasePackage (PACKAGE_TYPE.GEM);
            break;
        }
    }
    
    public bool IsMusicEnableByCM {
        get { return isMusicEnableByCM; }
    }
    
    // 게임백그라운드 뮤직 체크 ( 3G/WIFI환경에서만 해당)
    public void CheckGameBackgroundMusicByCM () {
        ChinaMobileManager.self.CheckGameBackgroundMusic ();
    }
    
    // 플러그인에서 호출되면, 배경음 및 FX음 ON/OFF
    private void OnCheckGameBackgroundMusicByCM (bool isMusicEnabled) {
        isMusicEnableByCM = isMusicEnabled;
        // The plugin's answer turns background music and effects fully on (1) or fully off (0)
        // together.
        if (isMusicEnableByCM) {
            AppGlobal.self.SoundBGM = 1f;
            AppGlobal.self.SoundFX = 1f;
        } else {
            AppGlobal.self.SoundBGM = 0f;
            AppGlobal.self.SoundFX = 0f;
        }
    }
    
    public void ViewMoreGames () {
        ChinaMobileManager.self.ViewMoreGames ();
    }
    #endregion
}
