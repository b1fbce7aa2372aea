/*
 * Runs the garage scene: a startup sequence, player purchases and upgrades, a stack of popups, and
 * step-by-step guides. Start runs one coroutine in a fixed order: the first-car selection, or else
 * daily attendance and the tutorial; then a level-up coin reward; then at most one guide. Purchase
 * and upgrade methods check coin or gem through AppGlobal and hand the purchase to AppGlobal. They
 * then update missions, raise the matching event for subscribers and log the action. A shortfall
 * is routed to the shop or to a package popup. Popups are tracked in openPopupList, and a shared
 * background is kept one depth below whichever popup is last in that list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reached by other scripts through the static self. Those scripts subscribe to its events through
/// the SetOn methods, and each handler is invoked by the matching action method below.
/// </summary>
public class ChagoMainLogic : MonoBehaviour 
{
	#region Type Define
	/// <summary>
	/// Each value has its own level getter, upgrade call, mission type and log call in the switch
	/// blocks of UpgradeCarPerformance and RapidUpgradeCarPerformance. A new value needs a case in
	/// every one of those switches.
	/// </summary>
	public enum CAR_UPGRADE_TYPE
	{
		SPEED,
		BATTERY,
		MOTOR,
		TIRE,
	}
	/// <summary>
	/// Car events receive the car type and grade; every call site in this class passes
	/// AppGlobal.MyCarTempID and SelectModel, except ProvideCarByPackage, which forwards its own
	/// arguments.
	/// </summary>
	public delegate void delegateUpgradeCarPerformance(int carType, int carGrade);
	public delegate void delegatePurchaseCar(int carType, int carGrade);
	public delegate void delegateUpgardeCarLook(int carType, int carGrade);
	public delegate void delegateScrollCar(int carType, int carGrade);
	public delegate void delegateScrollCarLook(int carType, int carGrade);
	/// <summary>
	/// Raised by BuyCarLevel with the car's experience and level read after the experience has been
	/// added.
	/// </summary>
	public delegate void delegateUpdateCarExp(int curExp, int curLevel);
	public delegate void delegateBuyIngameItem(ItemInfo itemInfo);
	public delegate void delegateClearMission();
	public delegate void delegateGetMissionReward();
	public delegate void delegatePurchasePackage(PACKAGE_TYPE packageType);
	public delegate void delegateOpenPopup();
	/// <summary>
	/// The argument is the number of popups still tracked after the closed one has been removed; 0
	/// means the background has just been hidden.
	/// </summary>
	public delegate void delegateClosePopup(int openPopupCnt);
	/// <summary>
	/// Raised with true when the skill or car-look guide starts, and with false when the skill
	/// guide finishes.
	/// </summary>
	public delegate void delegatePlayGuide(bool isPlay);
	#endregion

	#region Events
	/// <summary>
	/// Multicast handlers built up by the SetOn methods; most call sites check for null before
	/// invoking.
	/// </summary>
	private delegateUpgradeCarPerformance onUpgradeCarPerformance;
	private delegatePurchaseCar onPurchaseCar;
	private delegateUpgardeCarLook onUpgradeCarLook;
	private delegateScrollCar onScrollCar;
	private delegateScrollCarLook onScrollCarLook;
	private delegateUpdateCarExp onUpdateCarExp;
	private delegateBuyIngameItem onBuyIngameItem;
	private delegateClearMission onClearMission;
	private delegateGetMissionReward onGetMissionReward;
	private delegatePurchasePackage onPurchasePackage;
    private delegateOpenPopup onOpenPopup;
	private delegateClosePopup onClosePopup;
	private delegatePlayGuide onPlayGuide;
	#endregion
	
	#region Instance
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so self is null before this object wakes and after it
	/// is destroyed.
	/// </summary>
	private static ChagoMainLogic _self = null;
	public static ChagoMainLogic self
	{
		get { return _self; }
	}
	#endregion

	#region Variables
	// Main
	public GameObject chagoPanel;

	// Popup
	public ChagoMissionSuccessWindowLogic missionSuccessWindow;
	/// <summary>
	/// Popup windows wired in the scene. openPopup and both close methods read each window's
	/// GetPanelDepth to place bgPanel.
	/// </summary>
	public ChagoBuyCarLevelWindowLogic buyCarLevelWindow;
	public ChagoFirstSelectLogic carFirstSelectWindow;
	public DailyAttendanceWindowLogic dailyAttendanceWindow;
	public ChagoTutorialPlayWindowLogic TutorialPlayGameWindow;
	public ChagoUpgradeCarLookLogic upgradeCarLookWindow;
	public ChagoStatsUpgradeWindowLogic upgradeCarPerformanceWindow;
	public ShopWindowLogic shopWindow;
	public ChagoLevelUpLogic carLevelUpWindow;
	public ChagoExitWindowLogic exitAppWindow;
	/// <summary>
	/// Opened directly by OpenScrollPopup without going through openPopup. It is therefore never in
	/// openPopupList and never touches the background or the back-key handling.
	/// </summary>
	public ScrollPopup scrollPopup;
	public ChagoCommonPopup commonMessagePopup;
	public ChagoPackageNewbieWindowLogic packageNewbieWindow;
	public ChagoPackageLuxuryWindowLogic packageLuxuryWindow;
	public ChagoPackageGemWindowLogic packageGemWindow;
	
	/// <summary>
	/// Its mission button decoration is switched on whenever AppGlobal.clearMissionList is
	/// non-empty after SortMission.
	/// </summary>
	public ChagoMainWindowLogic mainTabLogic;

	// Popup BG
	public GameObject bgSprite;
	/// <summary>
	/// Depth of the shared dim background; it is always set to the top popup's depth minus 1. For
	/// example, a popup at depth 30 puts the background at 29, directly beneath it.
	/// </summary>
	public UIPanel bgPanel;

	/// <summary>
	/// Shown and hidden by SetActiveWaitObject, and shown at the start of TaskMoveScene unless the
	/// caller passes false.
	/// </summary>
	public GameObject objectWaiting;

	/// <summary>
	/// Ordered list of open popups; the last element counts as the topmost. openPopup refuses a
	/// type already present, so each type appears at most once. Created in Awake, so it exists
	/// before the Start coroutine opens any popup.
	/// </summary>
	private List<POPUP_TYPE> openPopupList;

	// Guide
	private readonly int GUIDE_PERFORMANCE_OPEN_CONDITION_GOLD = 1000;
	private readonly int GUIDE_CARLOOK_OPEN_CONDITION_CARLV = 3;
	/// <summary>
	/// CheckOpenGuide opens the skill guide when either of these holds: at least 500 coin, or at
	/// least 20 gem. The performance guide needs 1000 coin.
	/// </summary>
	private readonly int GUIDE_SKILL_OPEN_CONDITION_GOLD = 500;
	private readonly int GUIDE_SKILL_OPEN_CONDITION_GEM = 20;
	#endregion

	#region Awake & Update
	/// <summary>
	/// Must run before anything reads self or opens a popup, since it sets the singleton and
	/// creates openPopupList.
	/// </summary>
	void Awake()
	{
		_self = this;
		
		AppGlobal.self.gameMode = MODE_TYPE.CHAGO;

		// Sort Missions
		AppGlobal.self.SortMission();
		// Missions are sorted first because the decoration is driven by clearMissionList, which is
		// read right after sorting.
		this.mainTabLogic.SetActiveButtonDeco(ChagoMainWindowLogic.MAIN_WINDOW_TYPE.MISSION, (AppGlobal.self.clearMissionList.Count > 0));

        // Popup methods add to this list, so it has to exist before Start's coroutine opens the
        // first-select, attendance or level-up popup.
        this.openPopupList = new List<POPUP_TYPE>();
	}

	void Start()
	{
        // Initializes the guide before the startup coroutine begins; that coroutine may end by
        // showing a guide step.
        ChagoGuideLogic.self.InitGuide();

		StartCoroutine(StartChagoScene());
    }
	
	void OnDestroy()
	{
		_self = null;
	}
	#endregion

	#region Event
	/// <summary>
	/// Each stage is awaited before the next starts, so the popups appear in order: selection or
	/// attendance, then level-up, then the guide. Only one guide can start per run, because
	/// CheckOpenGuide returns a single type.
	/// </summary>
	private IEnumerator StartChagoScene()
	{
		// Active First Select Popup
		yield return StartCoroutine(TaskActiveFirstSelectPanel());
	
		yield return StartCoroutine(TaskActiveLevelupPanel());

        // 차고 가이드
        GUIDE_TYPE openGuide = this.CheckOpenGuide();
        // GUIDE_TYPE.NONE matches no branch, so no guide starts.
        if (openGuide == GUIDE_TYPE.UPGRADE_PERFORMANCE)
        {
            this.GuideUpgradePerformance1();
        }
        else if (openGuide == GUIDE_TYPE.UPGRADE_SKILL)
        {
            this.GuideUpgradeSkill1();
        }
        else if (openGuide == GUIDE_TYPE.UPGRADE_CARLOOK)
        {
            this.GuideUpgradeCarLook1();
        }
	}
	
	/// <summary>
	/// Decides between the first-car selection and the returning-player popups.
	/// </summary>
	private IEnumerator TaskActiveFirstSelectPanel()
	{
		// Waits one frame, so the ownership check runs after the Start methods of objects loaded
		// with the scene.
		yield return 0;
		
		bool isShowFirstSelectCarPopup = true;
		// Scans every car type and stops at the first owned one. Only a player with no car at all
		// gets the selection popup.
		for (int i = 0; i < (int)CAR_TYPE.COUNT; ++i)
		{
			if (AppGlobal.self.IsPurchasedCar(i))
			{
				isShowFirstSelectCarPopup = false;
				break;
			}
		}
		
		if (isShowFirstSelectCarPopup)
		{
			OpenPopupCarFirstSelect();
			// The main garage panel is hidden while the selection popup is up. On this path,
			// attendance and the tutorial are skipped.
			this.chagoPanel.SetActive(false);
		}
		else
		{
			if (AppGlobal.self.ElapsedDay >= 1)
			{
				// The attendance popup is awaited before the tutorial popup is checked, so the two
				// never open in the same frame.
				yield return StartCoroutine(OpenPopupDailyAttendance(true));
			}
			
			if (AppGlobal.self.IsPlayTutorial() == true)
			{
				OpenPopupTutorialPlayGame();
			}
		}
	}

	/// <summary>
	/// Grants coin for levels gained since the last check, then shows the level-up popup.
	/// </summary>
	private IEnumerator TaskActiveLevelupPanel()
	{
		yield return new WaitForSeconds(0.2f);

		// CheckLevelup returns the number of levels gained. Each level is worth 500 coin: for
		// example, 2 levels add 1000 coin, and the popup shows the current level with 1000.
		int diffLevel = AppGlobal.self.CheckLevelup();
		int rewardCnt = 0;
		if (diffLevel > 0)
		{
			yield return new WaitForSeconds(1);
			
			rewardCnt = (500 * diffLevel);
			// Coin is added before the popup is requested, so the reward stays even if openPopup
			// refuses because a level-up popup is already tracked.
			AppGlobal.self.MyCoin += rewardCnt;            
            
			yield return StartCoroutine(OpenPopupCarLevelUp(AppGlobal.self.GetCarLevel(), rewardCnt));
		}
	}
	
	/// <summary>
	/// Every SetOn method adds with +=. Registering the same handler twice makes it run twice per
	/// event, and nothing in this class removes handlers.
	/// </summary>
	public void SetOnUpgradeCarPerformance(delegateUpgradeCarPerformance onUpgradeCarPerformance)
	{
		this.onUpgradeCarPerformance += onUpgradeCarPerformance;
	}

	public void SetOnPurchaseCar(delegatePurchaseCar onPurchaseCar)
	{
		this.onPurchaseCar += onPurchaseCar;
	}

	public void SetOnUpgradeCarLook(delegateUpgardeCarLook onUpgradeCarLook)
	{
		this.onUpgradeCarLook += onUpgradeCarLook;
	}

	public void SetOnScrollCar(delegateScrollCar onScrollCar)
	{
		this.onScrollCar += onScrollCar;
	}

	public void SetOnScrollCarLook(delegateScrollCarLook onScrollCarLook)
	{
		this.onScrollCarLook += onScrollCarLook;
	}

	public void SetOnUpdateCarExp(delegateUpdateCarExp onUpdateCarExp)
	{
		this.onUpdateCarExp += onUpdateCarExp;
	}

	public void SetOnBuyIngameItem(delegateBuyIngameItem onBuyIngameItem)
	{
		this.onBuyIngameItem += onBuyIngameItem;
	}

	public void SetOnClearMission(delegateClearMission onClearMission)
	{
		this.onClearMission += onClearMission;
	}

	public void SetOnGetMissionReward(delegateGetMissionReward onGetMissionReward)
	{
		this.onGetMissionReward += onGetMissionReward;
	}

	public void SetOnPurchasePackage(delegatePurchasePackage onPurchasePackage)
	{
		this.onPurchasePackage += onPurchasePackage;
	}

	public void SetOnOpenPopup(delegateOpenPopup onOpenPopup)
	{
		this.onOpenPopup += onOpenPopup;
	}

	public void SetOnClosePopup(delegateClosePopup onClosePopup)
	{
		this.onClosePopup += onClosePopup;
	}

	public void SetOnPlayGuide(delegatePlayGuide onPlayGuide)
	{
		this.onPlayGuide += onPlayGuide;
	}
	#endregion

	#region Logic
    /// <summary>
    /// Raises one stat of the selected car by a single level for coin. It returns false at the cap
    /// or when coin is short; otherwise it upgrades, credits the stat's mission, raises
    /// onUpgradeCarPerformance and logs the new level.
    /// </summary>
    public bool UpgradeCarPerformance(CAR_UPGRADE_TYPE upgradeType)
	{
        // The stat's current level is read first, because both the cap check and the price depend
        // on it.
        int curUpgradeLevel = 0;
        int needPrice = 0;
        
        switch (upgradeType)
        {
            case CAR_UPGRADE_TYPE.SPEED:
                curUpgradeLevel = AppGlobal.self.GetCarSpeedLevel(AppGlobal.self.MyCarTempID);
                break;
            case CAR_UPGRADE_TYPE.BATTERY:
                curUpgradeLevel = AppGlobal.self.GetCarBatteryLevel(AppGlobal.self.MyCarTempID);
                break;
            case CAR_UPGRADE_TYPE.MOTOR:
                curUpgradeLevel = AppGlobal.self.GetCarMotorLevel(AppGlobal.self.MyCarTempID);
                break;
            case CAR_UPGRADE_TYPE.TIRE:
                curUpgradeLevel = AppGlobal.self.GetCarTireLevel(AppGlobal.self.MyCarTempID);
                break;
        }

        // MAX_LVSTAT is the cap; a stat already at or above it is left untouched and nothing is
        // charged.
        if (curUpgradeLevel >= AppGlobal.MAX_LVSTAT)
        {
            return false;
        }
        
		needPrice = AppGlobal.self.GetCurCarUpgradePrice(AppGlobal.self.MyCarTempID, curUpgradeLevel);

		if (AppGlobal.self.MyCoin < needPrice)
		{
			// Receives the shortfall, for example price 300 with 120 coin gives 180.
			// ProcessLackCoin then opens the shop's gold tab or switches to it.
			ProcessLackCoin(needPrice - AppGlobal.self.MyCoin);
			return false;
		}

		switch (upgradeType)
		{
			case CAR_UPGRADE_TYPE.SPEED:
				// AppGlobal applies the upgrade with the price computed from the pre-upgrade
				// level. The mission is credited with one level and no rapid flag.
				AppGlobal.self.UpgradeCarSpeed(needPrice);
				CheckUpgradeCarMission(MISSION_TYPE.UPGRADE_CAR_SPEED, 1, false);
            	break;
            case CAR_UPGRADE_TYPE.BATTERY:
                AppGlobal.self.UpgradeCarBattery(needPrice);
				CheckUpgradeCarMission(MISSION_TYPE.UPGRADE_CAR_BATTERY, 1, false);
            	break;
            case CAR_UPGRADE_TYPE.MOTOR:
                AppGlobal.self.UpgradeCarMotor(needPrice);
				CheckUpgradeCarMission(MISSION_TYPE.UPGRADE_CAR_MOTOR, 1, false);
            	break;
            case CAR_UPGRADE_TYPE.TIRE:
                AppGlobal.self.UpgradeCarTire(needPrice);
				CheckUpgradeCarMission(MISSION_TYPE.UPGRADE_CAR_TIRE, 1, false);
            	break;
		}

        if (this.onUpgradeCarPerformance != null)
        {
            this.onUpgradeCarPerformance(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
        }
        
		// Log Event
		switch (upgradeType)
		{
			// The level is read again after the upgrade, so the log records the new level, one
			// higher than the priced one.
			case CAR_UPGRADE_TYPE.SPEED:
		        curUpgradeLevel = AppGlobal.self.GetCarSpeedLevel(AppGlobal.self.MyCarTempID);
				LogManager.self.LogEventByPowerupsSpeed(curUpgradeLevel);
            	break;
            case CAR_UPGRADE_TYPE.BATTERY:
		        curUpgradeLevel = AppGlobal.self.GetCarBatteryLevel(AppGlobal.self.MyCarTempID);
				LogManager.self.LogEventByPowerupsBattery(curUpgradeLevel);
            	break;
            case CAR_UPGRADE_TYPE.MOTOR:
		        curUpgradeLevel = AppGlobal.self.GetCarMotorLevel(AppGlobal.self.MyCarTempID);
				LogManager.self.LogEventByPowerupsMotor(curUpgradeLevel);
            	break;
            case CAR_UPGRADE_TYPE.TIRE:
		        curUpgradeLevel = AppGlobal.self.GetCarTireLevel(AppGlobal.self.MyCarTempID);
				LogManager.self.LogEventByPowerupsTire(curUpgradeLevel);
            	break;
		}
		return true;
	}
	
    /// <summary>
    /// Raises one stat straight to MAX_LVSTAT in one gem purchase. It follows the same order as
    /// UpgradeCarPerformance: cap check, price, currency check, upgrade, mission, event, log.
    /// </summary>
    public bool RapidUpgradeCarPerformance(CAR_UPGRADE_TYPE upgradeType)
    {
        int curUpgradeLevel = 0;
        int needPrice = 0;
        
        switch (upgradeType)
        {
            case CAR_UPGRADE_TYPE.SPEED:
                curUpgradeLevel = AppGlobal.self.GetCarSpeedLevel(AppGlobal.self.MyCarTempID);
                break;
            case CAR_UPGRADE_TYPE.BATTERY:
                curUpgradeLevel = AppGlobal.self.GetCarBatteryLevel(AppGlobal.self.MyCarTempID);
                break;
            case CAR_UPGRADE_TYPE.MOTOR:
                curUpgradeLevel = AppGlobal.self.GetCarMotorLevel(AppGlobal.self.MyCarTempID);
                break;
            case CAR_UPGRADE_TYPE.TIRE:
                curUpgradeLevel = AppGlobal.self.GetCarTireLevel(AppGlobal.self.MyCarTempID);
                break;
        }
        
        if (curUpgradeLevel >= AppGlobal.MAX_LVSTAT)
        {
            return false;
        }
		
        // The number of levels gained by this purchase. For example, a cap of 20 with a current
        // level of 17 gives 3; that count is credited to the stat's mission.
        int rapidUpgradeCnt = AppGlobal.MAX_LVSTAT - curUpgradeLevel;
        // The gem price is looked up from the current level, so it depends on how far the stat
        // still is from the cap.
        needPrice = AppGlobal.self.GetCurCarRapidUpgradePrice(AppGlobal.self.MyCarTempID, curUpgradeLevel);
        
        if (AppGlobal.self.MyGem < needPrice)
        {
            // A gem shortfall goes through ProcessLackGem, which may offer a package instead of
            // the shop.
            ProcessLackGem(needPrice - AppGlobal.self.MyGem);
            return false;
        }
        
        switch (upgradeType)
        {
            case CAR_UPGRADE_TYPE.SPEED:
                AppGlobal.self.RapidUpgradeCarSpeed(needPrice);
                // Passes the full level count and the rapid flag, so the separate rapid-upgrade
                // mission is also credited.
                CheckUpgradeCarMission(MISSION_TYPE.UPGRADE_CAR_SPEED, rapidUpgradeCnt, true);
                break;
            case CAR_UPGRADE_TYPE.BATTERY:
                AppGlobal.self.RapidUpgradeCarBattery(needPrice);
                CheckUpgradeCarMission(MISSION_TYPE.UPGRADE_CAR_BATTERY, rapidUpgradeCnt, true);
                break;
            case CAR_UPGRADE_TYPE.MOTOR:
                AppGlobal.self.RapidUpgradeCarMotor(needPrice);
                CheckUpgradeCarMission(MISSION_TYPE.UPGRADE_CAR_MOTOR, rapidUpgradeCnt, true);
                break;
            case CAR_UPGRADE_TYPE.TIRE:
                AppGlobal.self.RapidUpgradeCarTire(needPrice);
                CheckUpgradeCarMission(MISSION_TYPE.UPGRADE_CAR_TIRE, rapidUpgradeCnt, true);
                break;
        }

        if (this.onUpgradeCarPerformance != null)
        {
            this.onUpgradeCarPerformance(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
        }

		// Log Event
		switch (upgradeType)
		{
			case CAR_UPGRADE_TYPE.SPEED:
		        curUpgradeLevel = AppGlobal.self.GetCarSpeedLevel(AppGlobal.self.MyCarTempID);
				LogManager.self.LogEventByRapidPowerupsSpeed();
            	break;
            case CAR_UPGRADE_TYPE.BATTERY:
		        curUpgradeLevel = AppGlobal.self.GetCarBatteryLevel(AppGlobal.self.MyCarTempID);
				LogManager.self.LogEventByRapidPowerupsBattery();
            	break;
            case CAR_UPGRADE_TYPE.MOTOR:
		        curUpgradeLevel = AppGlobal.self.GetCarMotorLevel(AppGlobal.self.MyCarTempID);
				LogManager.self.LogEventByRapidPowerupsMotor();
            	break;
            case CAR_UPGRADE_TYPE.TIRE:
		        curUpgradeLevel = AppGlobal.self.GetCarTireLevel(AppGlobal.self.MyCarTempID);
				LogManager.self.LogEventByRapidPowerupsTire();
            	break;
		}
		return true;
    }

	/// <summary>
	/// Updates the stat mission and, for rapid upgrades, the rapid mission. A return value of 1
	/// from UpdateMission is treated as the mission being cleared by this update.
	/// </summary>
	private void CheckUpgradeCarMission(MISSION_TYPE missionType, int upgradeCnt, bool isRapidUpgrade)
	{
		// 차량강화, 급속강화가 모두 완료되는 경우 둘 다 동시에 띄우지 않고 완료된 미션을 우선 출력한다
		bool bCheckMissionClear = false;
		bool bCheckRapidMissionClear = false;
		bCheckMissionClear = (AppGlobal.self.UpdateMission(missionType, upgradeCnt) == 1);

		if (isRapidUpgrade)
		{
			// This runs even when the stat mission has just cleared, so both missions always
			// receive their progress before the single ClearMission call.
			bCheckRapidMissionClear = (AppGlobal.self.UpdateMission(MISSION_TYPE.UPGRADE_RAPID_CAR, 1) == 1);
		}
		
		if (bCheckMissionClear || bCheckRapidMissionClear)
		{
			this.ClearMission();
		}
	}
	
	/// <summary>
	/// Adds experience to the car in AppGlobal.MyCarID, which may differ from the browsed
	/// MyCarTempID. The price is used here only for the log event. Always returns true.
	/// </summary>
	public bool BuyCarLevel(int price, int increaseExp)
	{
		// Log Event
		LogManager.self.LogEventByBuyCarLevel((CAR_TYPE)AppGlobal.self.MyCarID, price, increaseExp);

		AppGlobal.self.UpdateExp(AppGlobal.self.MyCarID, increaseExp);
		// Saving follows the experience update immediately, so the new experience is stored before
		// any level-up reward is granted.
		AppGlobal.self.SaveDataToStorage();

        // Started without waiting, so onUpdateCarExp below fires before the coroutine's one-second
        // delay and its reward popup.
        StartCoroutine(this.TaskBuyCarLevel());
        
		if (this.onUpdateCarExp != null)
		{
			this.onUpdateCarExp(AppGlobal.self.GetCarExp(), AppGlobal.self.GetCarLevel());
		}
		return true;
	}

    /// <summary>
    /// Same reward rule as TaskActiveLevelupPanel, 500 coin per level gained, without the initial
    /// 0.2 second wait.
    /// </summary>
    private IEnumerator TaskBuyCarLevel()
    {
		int diffLevel = AppGlobal.self.CheckLevelup();
		int rewardCnt = 0;
		if (diffLevel > 0)
		{
			yield return new WaitForSeconds(1);
			
			rewardCnt = (500 * diffLevel);
			AppGlobal.self.MyCoin += rewardCnt;
            
            yield return StartCoroutine(OpenPopupCarLevelUp(AppGlobal.self.GetCarLevel(), rewardCnt));
		}
    }
    
	/// <summary>
	/// Buys the browsed car with gem. It returns false without charging when IsUpgradedCarLook
	/// already holds for the current selection, or when gem is short.
	/// </summary>
	public bool PurchaseCar()
	{
        if (AppGlobal.self.IsUpgradedCarLook(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel))
        {
            return false;
        }
        
		if (!AppGlobal.self.CanPurchaseCarByGem(AppGlobal.self.MyCarTempID))
        {
            // The shortfall is the car's gem price minus the current gem count, for example 50
            // minus 20 gives 30.
            ProcessLackGem(AppGlobal.self.GetCarGemPrice(AppGlobal.self.MyCarTempID) - AppGlobal.self.MyGem);
            return false;
        }
        
        AppGlobal.self.BuyCarByGem(AppGlobal.self.MyCarTempID, false);

		if (this.onPurchaseCar != null)
		{
			this.onPurchaseCar(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
		}
		
		// A return of 1 means this purchase cleared the BUY_CAR mission, which refreshes the
		// mission list and raises onClearMission.
		if (AppGlobal.self.UpdateMission(MISSION_TYPE.BUY_CAR, 1) == 1)
		{
			// Mission Clear
			ClearMission();
		}
		return true;
	}

	/// <summary>
	/// Applies the selected look to the browsed car. The car level requirement is checked before
	/// the gem check, so a low-level player is sent to the buy-level popup even if gem would also
	/// be short.
	/// </summary>
	public bool UpgradeCarLook()
	{
		if (!AppGlobal.self.CanUpgradeCarLookByLevel(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel))
		{
			// The popup is opened with the level that the selected look requires.
			OpenPopupBuyCarLevelWindow(AppGlobal.self.GetCarLookNeedLevel(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel));
			return false;
		}

		if (!AppGlobal.self.CanUpgradeCarByGem(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel))
		{
            ProcessLackGem(AppGlobal.self.GetCarLookGemPrice(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel) - AppGlobal.self.MyGem);
            return false;
		}

        // Paid in gem, after both requirement checks have passed; then subscribers are told and
        // the UPGRADE_CAR_GRADE mission is credited.
        AppGlobal.self.UpgradeCarLookByGem(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel, false);
        
        if (this.onUpgradeCarLook != null)
        {
            this.onUpgradeCarLook(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
        }
		
		// 미션 달성 처리
		if (AppGlobal.self.UpdateMission(MISSION_TYPE.UPGRADE_CAR_GRADE, 1) == 1)
		{
			ClearMission();
		}
		return true;
	}
    
    /// <summary>
    /// Forwards the current browse selection to subscribers; no state changes here.
    /// </summary>
    public void ScrollCar()
    {
        if (this.onScrollCar != null)
        {
            this.onScrollCar(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
        }
    }
    
    /// <summary>
    /// Also called by GuideUpgradeCarLook3 after it changes the selected look, so subscribers
    /// redraw the new look.
    /// </summary>
    public void ScrollCarLook()
    {
        if (this.onScrollCarLook != null)
        {
            this.onScrollCarLook(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
        }
    }

    /// <summary>
    /// Buys one in-game item for coin. The price comes from GetItemInfo, and the BOOSTER,
    /// ENHANCED_PARTS and ENHANCED_SPEED types each have their own AppGlobal purchase call and log
    /// event.
    /// </summary>
    public bool BuyIngameItem(ITEM_TYPE itemType)
    {
        if (AppGlobal.self.MyCoin < AppGlobal.self.GetItemInfo(itemType).itemPrice)
        {
			ProcessLackCoin(AppGlobal.self.GetItemInfo(itemType).itemPrice - AppGlobal.self.MyCoin);
            return false;
        }
        
        switch (itemType)
        {
            case ITEM_TYPE.BOOSTER:
            	{
                	AppGlobal.self.BuyItemBooster();
					
					// LogEvent
					LogManager.self.LogEventByPurchaseBooster();
                }
                break;
            case ITEM_TYPE.ENHANCED_PARTS:
            	{
                	AppGlobal.self.BuyItemEnhancedParts();
					
					// LogEvent
					LogManager.self.LogEventByPurchaseEnhancedParts();
                }
                break;
            case ITEM_TYPE.ENHANCED_SPEED:
            	{
                	AppGlobal.self.BuyItemEnhancedSpeed();

					// LogEvent
					LogManager.self.LogEventByPurchaseEnhancedSpeed();
                }
                break;
        }
        
        if (this.onBuyIngameItem != null)
        {
            // Item info is read again after the purchase, so subscribers see its post-purchase
            // state.
            this.onBuyIngameItem(AppGlobal.self.GetItemInfo(itemType));
        }
        return true;
    }
    
    /// <summary>
    /// Buys a coin pack paid in gem; the pack is chosen by itemType, whose price is read from
    /// GetItemInfo.
    /// </summary>
    public bool BuyCoinItem(ITEM_TYPE itemType)
    {
		if (AppGlobal.self.MyGem < AppGlobal.self.GetItemInfo(itemType).itemPrice)
        {
			ProcessLackGem(AppGlobal.self.GetItemInfo(itemType).itemPrice - AppGlobal.self.MyGem);
            return false;
        }
		
		SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, (int)SoundLogic.AUDIOFX.OPEN_GEM_SHOP);
		AppGlobal.self.BuyItemCoin(itemType);
		LogManager.self.LogEventByPurchaseCoin((int)itemType);
		return true;
    }
	
    /// <summary>
    /// Returns true once the store request has been handed to PlatformManager; the purchase result
    /// is not known here.
    /// </summary>
    public bool PurchaseGem(SKU_TYPE sku)
    {
        if (!AppGlobal.self.IsEnablePurchase)
        {
            return false;
        }
		
		PlatformManager._self.PurchaseWithoutPayload(sku);
		return true;
    }
	
	/// <summary>
	/// Raises onPurchaseCar for the current selection without charging anything through AppGlobal.
	/// </summary>
	public void ProvideCarByMission()
	{
        onPurchaseCar(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
	}
	
	/// <summary>
	/// Forwards the given car type and grade to onPurchaseCar instead of the current selection.
	/// </summary>
	public void ProvideCarByPackage(int carType, int carGrade)
	{
        onPurchaseCar(carType, carGrade);
	}

    /// <summary>
    /// Grants a mission's reward and shows it. Returns false when there is no current mission of
    /// that type or when AppGlobal's reward call does not return 1.
    /// </summary>
    public bool GettingRewardMission(MISSION_TYPE missionType)
    {
		// This object is captured before the reward call, and it is what the success popup
		// displays.
		MissionInfo completeMission = AppGlobal.self.GetCurMission(missionType);
		if (completeMission == null)
		{
			return false;
		}
		
		if (AppGlobal.self.GettingRewardMission(missionType) != 1)
        {
            return false;
        }
        
        // Not awaited: the list re-sort, the decoration refresh and the event below run at once
        // while the popup animates.
        StartCoroutine(OpenPopupMissionSuccess(completeMission));

        AppGlobal.self.SortMission();
		this.mainTabLogic.SetActiveButtonDeco(ChagoMainWindowLogic.MAIN_WINDOW_TYPE.MISSION, (AppGlobal.self.clearMissionList.Count > 0));
        
        if (this.onGetMissionReward != null)
        {
            this.onGetMissionReward();
        }
        
        return true;
    }

	/// <summary>
	/// Called after any action clears a mission. It re-sorts so clearMissionList is current before
	/// the decoration reads it, then notifies subscribers.
	/// </summary>
	public void ClearMission()
	{
		AppGlobal.self.SortMission();
		this.mainTabLogic.SetActiveButtonDeco(ChagoMainWindowLogic.MAIN_WINDOW_TYPE.MISSION, (AppGlobal.self.clearMissionList.Count > 0));

		if (this.onClearMission != null)
		{
			this.onClearMission();
		}
    }

    /// <summary>
    /// Result codes: -1 for no package, -2 when purchasing is disabled, 0 when already bought, 1
    /// when the store request was sent.
    /// </summary>
    public int PurchasePackage(PackageInfo packageInfo)
    {
		if (packageInfo == null)
		{
			return -1;
		}
		
		if (!AppGlobal.self.IsEnablePurchase)
        {
            return -2;
        }
		
		if (AppGlobal.self.IsPurchasedPackage(packageInfo.type))
		{
			// 이미 구매한 패키지
			return 0;
		}
		
		// 구매처리
		PlatformManager._self.PurchaseWithoutPayload(packageInfo.sku);
		return 1;
	}
	
	/// <summary>
	/// Only forwards the package type to subscribers; granting contents is left to the handlers and
	/// AppGlobal.
	/// </summary>
	public void DonePurchasePackage(PACKAGE_TYPE packageType)
	{
        if (this.onPurchasePackage != null)
        {
            this.onPurchasePackage(packageType);
        }
	}
	#endregion

	#region Common
	/// <summary>
	/// The coin count is accepted but not used to choose anything. If the shop is already tracked,
	/// the shop only switches tab, since openPopup would refuse a second SHOP entry.
	/// </summary>
	public void ProcessLackCoin(int coinCnt)
	{
        if (this.IsOpenPopup(POPUP_TYPE.SHOP))
        {
            MoveTabPopupShop(ShopWindowLogic.SHOP_TYPE.GOLD);
        }
        else
        {
            OpenPopupShop(ShopWindowLogic.SHOP_TYPE.GOLD);
        }
	}
	
	/// <summary>
	/// Chooses where to send a player short on gem. The first match wins: the newbie package when
	/// the shortfall fits its gem reward and it is unbought and openable; then the gem package when
	/// openable; otherwise the shop's gem tab.
	/// </summary>
	public void ProcessLackGem(int gemCnt)
	{
		int offerCoinCnt = AppGlobal.self.GetNewbiePackageRewardGemCount();
		// For example, a shortfall of 30 with a newbie reward of 50 opens the newbie package; a
		// shortfall of 80 falls through to the gem package or the shop.
		if (gemCnt <= offerCoinCnt
			&& !AppGlobal.self.IsPurchasedPackage(PACKAGE_TYPE.NEWBIE)
			&& AppGlobal.self.IsCanOpenPackage(PACKAGE_TYPE.NEWBIE))
		{
			this.OpenPopupPackageNewbie();
		}
		else if (AppGlobal.self.IsCanOpenPackage(PACKAGE_TYPE.GEM))
		{
			this.OpenPopupPackageGem();
		}
		else
		{
			if (this.IsOpenPopup(POPUP_TYPE.SHOP))
            {
                MoveTabPopupShop(ShopWindowLogic.SHOP_TYPE.GEM);
            }
            else
            {
                OpenPopupShop(ShopWindowLogic.SHOP_TYPE.GEM);
            }
        }
    }
    
    public void OpenCommingSoonPopup()
    {
        // Shown through the untracked scroll popup, so it does not affect the popup list or the
        // background.
        this.OpenScrollPopup("CommingSoon");
    }

	/// <summary>
	/// Optionally shows the waiting object, waits the given delay, then hands the load to
	/// TransitionManager with a configurable fade-in and a fixed 1.5 second fade-out.
	/// </summary>
	public IEnumerator TaskMoveScene(string sceneName, bool isActiveWaitObject = true, float delay = 0.0f, float fadeinTime = 1.5f)
    {
		this.SetActiveWaitObject(isActiveWaitObject);
        yield return new WaitForSeconds(delay);

		// 스플래쉬는 표시하지 않으므로 남은 시간 딜레이 제거
		TransitionManager.Instance.enableTip = false;
		TransitionManager.Instance.enableLoadingText = true;
		TransitionManager.Instance.FadInTime = fadeinTime;
		// Fade-out is fixed at 1.5 seconds, whatever fadeinTime the caller passes.
		TransitionManager.Instance.FadOutTime = 1.5f;
		TransitionManager.Instance.SplashScreenWaitingTime = 0.0f;
		TransitionManager.Instance.LoadScene(sceneName, true);
    }
    #endregion

	#region Popup Open
    /// <summary>
    /// Common entry for every tracked popup. Returns false for a type already open, and each caller
    /// then stops without opening its window again.
    /// </summary>
    private bool openPopup(POPUP_TYPE popupType, int popupDepth)
    {
        if (this.openPopupList.Contains(popupType))
        {
            return false;
        }
        
        this.openPopupList.Add(popupType);
        
        // Subscribers are told before the background is moved, so at that moment it still sits
        // under the previous top popup.
        if (this.onOpenPopup != null)
        {
            this.onOpenPopup();
        }
        
        // The background always goes under the newest popup, even if an older popup has a higher
        // depth.
        this.bgPanel.depth = popupDepth - 1;
        if (!this.bgSprite.activeInHierarchy)
        {
            this.bgSprite.SetActive(true);
        }
        return true;
    }
    
    /// <summary>
    /// Activates the window object before its open coroutine runs. A caller that yields on this
    /// waits until the attendance popup's own coroutine finishes.
    /// </summary>
    public IEnumerator OpenPopupDailyAttendance(bool isProvideReward)
    {
        if (!this.openPopup(POPUP_TYPE.DAILY_ATTENDANCE, this.dailyAttendanceWindow.GetPanelDepth()))
        {
            yield break;
        }
        
        this.dailyAttendanceWindow.go.SetActive(true);
        yield return StartCoroutine(this.dailyAttendanceWindow.TaskOpenPopup(isProvideReward));
    }

	public void OpenPopupCarFirstSelect()
    {
        if (!this.openPopup(POPUP_TYPE.CAR_FIRST_SELECT, this.carFirstSelectWindow.GetPanelDepth()))
        {
            return;
        }
        
		// The first-select popup has no case in ClosePopup or ClosePopupByBackKey, so it stays in
		// openPopupList once opened.
		this.carFirstSelectWindow.ActiveWindow();
	}
    
    public void OpenPopupUpgradeCarLook()
    {
        if (!this.openPopup(POPUP_TYPE.UPGRADE_CAR_LOOK, this.upgradeCarLookWindow.GetPanelDepth()))
        {
            return;
        }

		// Also opened by GuideUpgradeCarLook4 during the car-look guide.
		this.upgradeCarLookWindow.OpenPopup();
    }

    public void OpenPopupUpgradeCarPerformance(CAR_UPGRADE_TYPE upgradeType)
    {
        if (!this.openPopup(POPUP_TYPE.UPGRADE_CAR_PERFORMANCE, this.upgradeCarPerformanceWindow.GetPanelDepth()))
        {
            return;
        }

		// Opened for SPEED by GuideUpgradePerformance5; otherwise for whatever stat the caller
		// passes.
		this.upgradeCarPerformanceWindow.OpenPopup(upgradeType);
	}
	
	public void OpenPopupBuyCarLevelWindow(int targetLevel)
	{
        if (!this.openPopup(POPUP_TYPE.BUY_CAR_LEVEL, this.buyCarLevelWindow.GetPanelDepth()))
        {
            return;
        }

		this.buyCarLevelWindow.OpenPopup(targetLevel);
	}
	
	public void OpenPopupShop(ShopWindowLogic.SHOP_TYPE shopType)
    {
        if (!this.openPopup(POPUP_TYPE.SHOP, this.shopWindow.GetPanelDepth()))
        {
            return;
        }

		// If the shop is already open, callers such as ProcessLackCoin use MoveTabPopupShop
		// instead, because this call would return early.
		this.shopWindow.OpenPopup(shopType);
	}
    
    public void MoveTabPopupShop(ShopWindowLogic.SHOP_TYPE shopType)
    {
        // Does nothing unless the shop is tracked as open.
        if (!this.openPopupList.Contains(POPUP_TYPE.SHOP))
        {
            return;
        }

		this.shopWindow.MoveTab(shopType);
    }

    /// <summary>
    /// Activates the window before its coroutine, so the popup is visible when TaskOpenPopup
    /// starts; callers yield on this to wait for it.
    /// </summary>
    public IEnumerator OpenPopupCarLevelUp(int curLevel, int rewardCnt)
    {
        if (!this.openPopup(POPUP_TYPE.CAR_LEVEL_UP, carLevelUpWindow.GetPanelDepth()))
        {
            yield break;
        }

        carLevelUpWindow.go.SetActive(true);
        yield return StartCoroutine(carLevelUpWindow.TaskOpenPopup(curLevel, rewardCnt));
    }

    public IEnumerator OpenPopupMissionSuccess(MissionInfo missionInfo)
    {
        if (!this.openPopup(POPUP_TYPE.MISSION_SUCCESS, missionSuccessWindow.GetPanelDepth()))
        {
            yield break;
        }
        
        // Unlike the attendance and level-up popups, the window object is not activated here
        // before its coroutine starts.
        yield return StartCoroutine(missionSuccessWindow.TaskOpenPopup(missionInfo));
    }

	public void OpenPopupTutorialPlayGame()
	{
        if (!this.openPopup(POPUP_TYPE.TUTORIAL_PLAY_GAME, this.TutorialPlayGameWindow.GetPanelDepth()))
        {
            return;
        }
        
        // ClosePopupByBackKey has no case for this popup, so the back key does nothing while it is
        // on top.
        this.TutorialPlayGameWindow.ActiveWindow(true);
    }

	public void OpenPopupExitApp()
    {
        if (!this.openPopup(POPUP_TYPE.EXIT_APP, this.exitAppWindow.GetPanelDepth()))
        {
            return;
        }
        
        this.exitAppWindow.OpenPopup();
    }

    public void OpenScrollPopup(string key)
    {
        this.scrollPopup.OpenPopup(key);
    }

    /// <summary>
    /// Callers can yield on this and then read GetCommonPopupMessage once the popup's own coroutine
    /// has finished.
    /// </summary>
    public IEnumerator OpenPopupCommonMessage(string comment, string strOkButton, int btnNum = 1)
    {
        if (!this.openPopup(POPUP_TYPE.COMMON_MESSAGE, this.commonMessagePopup.GetPanelDepth()))
        {
            yield break;
        }
        
        yield return StartCoroutine(this.commonMessagePopup.TaskOpenPopup(comment, strOkButton, btnNum));
    }
    
    public COMMON_POPUP_MESSAGE GetCommonPopupMessage()
    {
        return this.commonMessagePopup.CurPopupMsg;
    }

    public void OpenPopupPackageNewbie()
    {
        if (!this.openPopup(POPUP_TYPE.PACKAGE_NEWBIE, this.packageNewbieWindow.GetPanelDepth()))
        {
            return;
        }
        
        // The open state is recorded only after openPopup accepts, so a refused duplicate open
        // records nothing.
        AppGlobal.self.SetPackageOpenState(PACKAGE_TYPE.NEWBIE);
        this.packageNewbieWindow.OpenPopup();
	}
	
	public void OpenPopupPackageLuxury()
    {
        if (!this.openPopup(POPUP_TYPE.PACKAGE_LUXURY, this.packageLuxuryWindow.GetPanelDepth()))
        {
            return;
        }
        
        AppGlobal.self.SetPackageOpenState(PACKAGE_TYPE.LUXURY);
        this.packageLuxuryWindow.OpenPopup();
	}
	
	public void OpenPopupPackageGem()
    {
        if (!this.openPopup(POPUP_TYPE.PACKAGE_GEM, this.packageGemWindow.GetPanelDepth()))
        {
            return;
        }
        
        AppGlobal.self.SetPackageOpenState(PACKAGE_TYPE.GEM);
        this.packageGemWindow.OpenPopup();
	}

	/// <summary>
	/// Closes a specific tracked popup wherever it sits in the list. Untracked types return at
	/// once. CAR_FIRST_SELECT and TUTORIAL_PLAY_GAME reach default and stay tracked.
	/// </summary>
	public void ClosePopup(POPUP_TYPE popupType)
	{
        if (this.openPopupList.Count <= 0 || !this.openPopupList.Contains(popupType))
        {
            return;
        }
        
		switch (popupType)
		{
			case POPUP_TYPE.BUY_CAR_LEVEL:
				this.buyCarLevelWindow.ClosePopup();
				break;
				
            case POPUP_TYPE.DAILY_ATTENDANCE:
                this.dailyAttendanceWindow.ClosePopup();
                break;
            
            case POPUP_TYPE.EXIT_APP:
                this.exitAppWindow.ClosePopup();
                break;
                
            case POPUP_TYPE.MISSION_SUCCESS:
		        this.missionSuccessWindow.ClosePopup();
                break;
            
            case POPUP_TYPE.SHOP:
                this.shopWindow.ClosePopup();
                break;
            
			case POPUP_TYPE.UPGRADE_CAR_LOOK:
		        this.upgradeCarLookWindow.ClosePopup();
                break;
            
            case POPUP_TYPE.UPGRADE_CAR_PERFORMANCE:
		        this.upgradeCarPerformanceWindow.ClosePopup();
                break;
            
            case POPUP_TYPE.CAR_LEVEL_UP:
                this.carLevelUpWindow.ClosePopup();
                break;
		    
            case POPUP_TYPE.COMMON_MESSAGE:
		        this.commonMessagePopup.ClosePopup();
                break;
            
            case POPUP_TYPE.PACKAGE_NEWBIE:
                this.packageNewbieWindow.ClosePopup();
                break;
            
            case POPUP_TYPE.PACKAGE_LUXURY:
                this.packageLuxuryWindow.ClosePopup();
                break;
                
            case POPUP_TYPE.PACKAGE_GEM:
                this.packageGemWindow.ClosePopup();
                break;

            default:
                return;
		}
		
		// List.Remove drops the first match; since each type appears once, exactly that entry
		// goes.
		this.openPopupList.Remove(popupType);
        if (this.onClosePopup != null)
        {
            this.onClosePopup(this.openPopupList.Count);
        }
        
        // With nothing left open, the background is hidden and its depth is left as it was.
        if (this.openPopupList.Count <= 0)
        {
            this.bgSprite.SetActive(false);
            return;
        }
        
        // The background is re-placed under the popup now last in the list. Closing a popup from
        // the middle of the list resets it to the same top popup.
        POPUP_TYPE curPopupType = this.openPopupList[this.openPopupList.Count - 1];
        switch (curPopupType)
        {
		    case POPUP_TYPE.BUY_CAR_LEVEL:
		        this.bgPanel.depth = this.buyCarLevelWindow.GetPanelDepth() - 1;
                break;
				
			case POPUP_TYPE.CAR_FIRST_SELECT:
				this.bgPanel.depth = this.carFirstSelectWindow.GetPanelDepth() - 1;
				break;
				
            case POPUP_TYPE.DAILY_ATTENDANCE:
		        this.bgPanel.depth = this.dailyAttendanceWindow.GetPanelDepth() - 1;
                break;
            
            case POPUP_TYPE.EXIT_APP:
		        this.bgPanel.depth = this.exitAppWindow.GetPanelDepth() - 1;
                break;
            
            case POPUP_TYPE.MISSION_SUCCESS:
		        this.bgPanel.depth = this.missionSuccessWindow.GetPanelDepth() - 1;
                break;
            
            case POPUP_TYPE.SHOP:
		        this.bgPanel.depth = this.shopWindow.GetPanelDepth() - 1;
                break;
            
			case POPUP_TYPE.UPGRADE_CAR_LOOK:
		        this.bgPanel.depth = this.upgradeCarLookWindow.GetPanelDepth() - 1;
                break;
            
            case POPUP_TYPE.UPGRADE_CAR_PERFORMANCE:
		        this.bgPanel.depth = this.upgradeCarPerformanceWindow.GetPanelDepth() - 1;
                break;
                
            case POPUP_TYPE.CAR_LEVEL_UP:
                this.bgPanel.depth = this.carLevelUpWindow.GetPanelDepth() - 1;
                break;
				
            case POPUP_TYPE.TUTORIAL_PLAY_GAME:
                this.bgPanel.depth = this.TutorialPlayGameWindow.GetPanelDepth() - 1;
                break;

		    case POPUP_TYPE.COMMON_MESSAGE:
		        this.bgPanel.depth = this.commonMessagePopup.GetPanelDepth() - 1;
                break;
            
            case POPUP_TYPE.PACKAGE_NEWBIE:
                this.bgPanel.depth = this.packageNewbieWindow.GetPanelDepth() - 1;
                break;
            
            case POPUP_TYPE.PACKAGE_LUXURY:
                this.bgPanel.depth = this.packageLuxuryWindow.GetPanelDepth() - 1;
                break;

            case POPUP_TYPE.PACKAGE_GEM:
                this.bgPanel.depth = this.packageGemWindow.GetPanelDepth() - 1;
                break;
        }
	}
    
    /// <summary>
    /// Routes the back key to the topmost popup only. Windows whose PushBackKey returns false
    /// refuse the close, so tracking is kept. CAR_FIRST_SELECT, CAR_LEVEL_UP and TUTORIAL_PLAY_GAME
    /// fall to default, and the back key does nothing while one of them is on top.
    /// </summary>
    public void ClosePopupByBackKey()
    {
        if (this.openPopupList.Count <= 0)
        {
            return;
        }
        
        POPUP_TYPE curPopupType = this.openPopupList[this.openPopupList.Count - 1];
        switch (curPopupType)
        {
            case POPUP_TYPE.BUY_CAR_LEVEL:
                this.buyCarLevelWindow.PushBackKey();
                break;
                
            case POPUP_TYPE.DAILY_ATTENDANCE:
				if (!this.dailyAttendanceWindow.PushBackKey())
                {
                    return;
                }
                break;
                
            case POPUP_TYPE.EXIT_APP:
                this.exitAppWindow.PushBackKey();
                break;
                
            case POPUP_TYPE.MISSION_SUCCESS:
				if (!this.missionSuccessWindow.PushBackKey())
                {
                    return;
                }
                break;
                
            case POPUP_TYPE.SHOP:
                this.shopWindow.PushBackKey();
                break;
                
            case POPUP_TYPE.UPGRADE_CAR_LOOK:
                this.upgradeCarLookWindow.PushBackKey();
                break;
            
            case POPUP_TYPE.UPGRADE_CAR_PERFORMANCE:
                this.upgradeCarPerformanceWindow.PushBackKey();
                break;
                
            case POPUP_TYPE.COMMON_MESSAGE:
				if (!this.commonMessagePopup.PushBackKey())
                {
                    return;
                }
                break;
            
            case POPUP_TYPE.PACKAGE_NEWBIE:
                if (!this.packageNewbieWindow.PushBackKey())
                {
                    return;
                }
                break;
            
            case POPUP_TYPE.PACKAGE_LUXURY:
                if (!this.packageLuxuryWindow.PushBackKey())
                {
                    return;
                }
                break;
                
            case POPUP_TYPE.PACKAGE_GEM:
                if (!this.packageGemWindow.PushBackKey())
                {
                    return;
                }
                break;

            default:
                return;
        }
        
        // Removes the top entry directly instead of calling ClosePopup; the window's own
        // PushBackKey is left to close it.
        this.openPopupList.RemoveAt(this.openPopupList.Count - 1);
        if (this.onClosePopup != null)
        {
            this.onClosePopup(this.openPopupList.Count);
        }
        
        if (this.openPopupList.Count <= 0)
        {
            this.bgSprite.SetActive(false);
            return;
        }
        
        // Same re-placement as in ClosePopup: the background moves under the new top popup, for
        // example depth 40 puts it at 39.
        POPUP_TYPE curPopup = this.openPopupList[this.openPopupList.Count - 1];
        switch (curPopup)
        {
            case POPUP_TYPE.BUY_CAR_LEVEL:
                this.bgPanel.depth = this.buyCarLevelWindow.GetPanelDepth() - 1;
                break;
				
			case POPUP_TYPE.CAR_FIRST_SELECT:
				this.bgPanel.depth = this.carFirstSelectWindow.GetPanelDepth() - 1;
				break;
                
            case POPUP_TYPE.DAILY_ATTENDANCE:
                this.bgPanel.depth = this.dailyAttendanceWindow.GetPanelDepth() - 1;
                break;
            
            case POPUP_TYPE.EXIT_APP:
                this.bgPanel.depth = this.exitAppWindow.GetPanelDepth() - 1;
                break;
            
            case POPUP_TYPE.MISSION_SUCCESS:
                this.bgPanel.depth = this.missionSuccessWindow.GetPanelDepth() - 1;
                break;
            
            case POPUP_TYPE.SHOP:
                this.bgPanel.depth = this.shopWindow.GetPanelDepth() - 1;
                break;
            
            case POPUP_TYPE.UPGRADE_CAR_LOOK:
                this.bgPanel.depth = this.upgradeCarLookWindow.GetPanelDepth() - 1;
                break;
            
            case POPUP_TYPE.UPGRADE_CAR_PERFORMANCE:
                this.bgPanel.depth = this.upgradeCarPerformanceWindow.GetPanelDepth() - 1;
                break;
            
            case POPUP_TYPE.CAR_LEVEL_UP:
                this.bgPanel.depth = this.carLevelUpWindow.GetPanelDepth() - 1;
                break;
				
            case POPUP_TYPE.TUTORIAL_PLAY_GAME:
                this.bgPanel.depth = this.TutorialPlayGameWindow.GetPanelDepth() - 1;
                break;

            case POPUP_TYPE.COMMON_MESSAGE:
                this.bgPanel.depth = this.commonMessagePopup.GetPanelDepth() - 1;
                break;
			
			case POPUP_TYPE.PACKAGE_NEWBIE:
                this.bgPanel.depth = this.packageNewbieWindow.GetPanelDepth() - 1;
                break;
			
			case POPUP_TYPE.PACKAGE_LUXURY:
                this.bgPanel.depth = this.packageLuxuryWindow.GetPanelDepth() - 1;
                break;

			case POPUP_TYPE.PACKAGE_GEM:
                this.bgPanel.depth = this.packageGemWindow.GetPanelDepth() - 1;
                break;
        }
    }
    
    /// <summary>
    /// True while any tracked popup is open; the scroll popup never counts.
    /// </summary>
    public bool IsOpenPopup()
    {
        return (this.openPopupList.Count > 0);
    }
    
    public bool IsOpenPopup(POPUP_TYPE popupType)
    {
        return this.openPopupList.Contains(popupType);
    }
    
    public void SetActiveWaitObject(bool isActive)
    {
        this.objectWaiting.SetActive(isActive);
    }
	
	public bool IsActiveWaitObject()
	{
		// activeInHierarchy is false whenever a parent is inactive, even if the waiting object
		// itself was set active.
		return this.objectWaiting.activeInHierarchy;
	}
	
	/// <summary>
	/// Guides are considered in a fixed order: performance, then car look, then skill. Only the
	/// first incomplete guide is tested, so if its conditions fail the result is NONE even when a
	/// later guide would qualify.
	/// </summary>
	public GUIDE_TYPE CheckOpenGuide()
	{
    	GUIDE_TYPE openGuide = GUIDE_TYPE.NONE;
    	
    	// 차량 강화
    	if (!AppGlobal.self.IsCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE))
        {
            // For example, an unfinished performance guide with 800 coin gives NONE this time,
            // even if the skill guide's conditions hold.
            if (!AppGlobal.self.IsUpgradeCarPerformance()
                && AppGlobal.self.MyCoin >= this.GUIDE_PERFORMANCE_OPEN_CONDITION_GOLD)
            {
                openGuide = GUIDE_TYPE.UPGRADE_PERFORMANCE;
            }
        }
        // 차량 외형 변경
        else if (!AppGlobal.self.IsCompleteGuide(GUIDE_TYPE.UPGRADE_CARLOOK))
        {
            if (!AppGlobal.self.IsUpgradeAnyCarLook()
                && AppGlobal.self.IsSatisfyCarLevelForGuide())
            {
                openGuide = GUIDE_TYPE.UPGRADE_CARLOOK;
            }
        }
        // 차량 스킬
        else if (!AppGlobal.self.IsCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL)
            && !AppGlobal.self.IsUpgradeSkill())
        {
            // Either currency is enough: 500 coin with 0 gem, or 20 gem with 0 coin, both open the
            // skill guide.
            if (AppGlobal.self.MyCoin >= this.GUIDE_SKILL_OPEN_CONDITION_GOLD
                || AppGlobal.self.MyGem >= this.GUIDE_SKILL_OPEN_CONDITION_GEM)
            {
                openGuide = GUIDE_TYPE.UPGRADE_SKILL;
            }
        }
        return openGuide;
	}
	
	/// <summary>
	/// Every guide chain follows one pattern. Step 1 stores step 2 as current and shows step 1.
	/// Each later method N runs only when the current step is N; it advances the stored step and
	/// shows step N. Calls out of order are ignored.
	/// </summary>
	public void GuideUpgradePerformance1()
    {
	    if (AppGlobal.self.IsCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE))
        {
            return;
        }
        
        // The stored step is set one ahead of the step shown, so the stored value is the step the
        // next call expects.
        ChagoGuideLogic.self.SetGuideStep(GUIDE_STEP.UPGRADE_PERFORMANCE_STEP2);
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_PERFORMANCE_STEP1);
	}

	public void GuideUpgradePerformance2()
	{
        // For example, after step 1 the stored step is STEP2, so this passes; MoveNextGuideStep
        // then leaves STEP3 for GuideUpgradePerformance3.
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_PERFORMANCE_STEP2)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_PERFORMANCE_STEP2);
	}
	
	public void GuideUpgradePerformance3()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_PERFORMANCE_STEP3)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_PERFORMANCE_STEP3);
	}
	
	public void GuideUpgradePerformance4()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_PERFORMANCE_STEP4)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_PERFORMANCE_STEP4);
    }
    
	public void GuideUpgradePerformance5()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_PERFORMANCE_STEP5)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        // The speed upgrade popup is opened before step 5 is shown.
        this.OpenPopupUpgradeCarPerformance(CAR_UPGRADE_TYPE.SPEED);
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_PERFORMANCE_STEP5);
    }
    
	public void GuideUpgradePerformance6()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_PERFORMANCE_STEP6)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_PERFORMANCE_STEP6);
    }
    
	public void GuideUpgradePerformance7()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_PERFORMANCE_STEP7)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_PERFORMANCE_STEP7);
    }
    
	public void GuideUpgradePerformance8()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_PERFORMANCE_STEP8)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_PERFORMANCE_STEP8);
    }
    
    /// <summary>
    /// There is no step check here. Marking the guide complete makes CheckOpenGuide move on to the
    /// car-look guide, and makes GuideUpgradePerformance1 return early afterwards.
    /// </summary>
    public void GuideUpgradePerformanceFinish()
    {
		ChagoGuideLogic.self.ClearGuideStep();
	    AppGlobal.self.SetCompleteGuide(GUIDE_TYPE.UPGRADE_PERFORMANCE);
    }

    public void GuideUpgradeSkill1()
    {
	    if (AppGlobal.self.IsCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL))
        {
            return;
        }
        
        // Follows the same one-ahead pattern as the performance guide, and also tells subscribers
        // that a guide is playing.
        ChagoGuideLogic.self.SetGuideStep(GUIDE_STEP.UPGRADE_SKILL_STEP2);
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_SKILL_STEP1);
        
        if (this.onPlayGuide != null)
        {
            this.onPlayGuide(true);
        }
    }
    
    public void GuideUpgradeSkill2()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_SKILL_STEP2)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_SKILL_STEP2);
    }
    
    public void GuideUpgradeSkill3()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_SKILL_STEP3)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        // Switches the main window to the skill tab before step 3 is shown.
        this.mainTabLogic.SetMainWindow(ChagoMainWindowLogic.MAIN_WINDOW_TYPE.SKILL);
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_SKILL_STEP3);
    }
    
    public void GuideUpgradeSkill4()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_SKILL_STEP4)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_SKILL_STEP4);
    }
    
    public void GuideUpgradeSkill5()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_SKILL_STEP5)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_SKILL_STEP5);
    }
    
    public void GuideUpgradeSkillFinish()
    {
		// Subscribers are told the guide has stopped before the step is cleared and completion is
		// saved.
		if (this.onPlayGuide != null)
        {
            this.onPlayGuide(false);
        }
        
		ChagoGuideLogic.self.ClearGuideStep();
	    AppGlobal.self.SetCompleteGuide(GUIDE_TYPE.UPGRADE_SKILL);
    }

    public void GuideUpgradeCarLook1()
    {
	    if (AppGlobal.self.IsCompleteGuide(GUIDE_TYPE.UPGRADE_CARLOOK))
        {
            return;
        }
        
        // Same one-ahead pattern, with onPlayGuide(true) raised once the first step is shown.
        ChagoGuideLogic.self.SetGuideStep(GUIDE_STEP.UPGRADE_CARLOOK_STEP2);
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_CARLOOK_STEP1);
        
        if (this.onPlayGuide != null)
        {
            this.onPlayGuide(true);
        }
    }
    
    public void GuideUpgradeCarLook2()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_CARLOOK_STEP2)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_CARLOOK_STEP2);
    }
    
    public void GuideUpgradeCarLook3()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_CARLOOK_STEP3)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        // Moves the selection to the next look, one above SelectModel, and raises onScrollCarLook
        // so subscribers display it before step 3 appears.
        AppGlobal.self.SetSelectCarLook(AppGlobal.self.SelectModel + 1);
        this.ScrollCarLook();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_CARLOOK_STEP3);
    }
    
    public void GuideUpgradeCarLook4()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_CARLOOK_STEP4)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        // The car-look upgrade popup is opened before step 4 is shown.
        this.OpenPopupUpgradeCarLook();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_CARLOOK_STEP4);
    }
    
    public void GuideUpgradeCarLook5()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_CARLOOK_STEP5)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_CARLOOK_STEP5);
    }
    
    public void GuideUpgradeCarLook6()
    {
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.UPGRADE_CARLOOK_STEP6)
        {
            return;
        }
        
        ChagoGuideLogic.self.MoveNextGuideStep();
        ChagoGuideLogic.self.ShowGuide(GUIDE_STEP.UPGRADE_CARLOOK_STEP6);
    }
    
    /// <summary>
    /// No step check and no onPlayGuide call here. Completion is saved, so CheckOpenGuide moves on
    /// to the skill guide.
    /// </summary>
    public void GuideUpgradeCarLookFinish()
    {
		ChagoGuideLogic.self.ClearGuideStep();
	    AppGlobal.self.SetCompleteGuide(GUIDE_TYPE.UPGRADE_CARLOOK);
    }
	#endregion
}
