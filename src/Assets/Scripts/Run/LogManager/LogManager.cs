/*
 * Persistent singleton whose LogEventBy methods are called for purchases, upgrades, missions, car
 * levels, play sessions and attendance. Every one of these methods has an empty body, so calls
 * from PlatformManager and elsewhere have no effect.
 */
using UnityEngine;

public class LogManager : MonoBehaviour {
    /// <summary>
    /// Assigned by the first instance's Awake. Callers reach the methods through it, so it must be
    /// set before any LogEventBy call.
    /// </summary>
    public static LogManager self = null;

    void Awake () {
        if( self == null ) {
            self = this;
            // 씬이 변경되어도 파괴되지 않도록 만듬
            DontDestroyOnLoad( gameObject );
        } else {
            // A later instance, such as one in a reloaded scene, destroys its whole GameObject and
            // returns, leaving self pointing at the first instance.
            Destroy( gameObject );
            return;
        }
    }
    
    public void LogEventByPurchaseCar () {
        
    }
    
    public void LogEventByUpgradeCarWithCoin () {
        
    }
    
    public void LogEventByUpgradeCarWithGem () {
        
    }

    /// <summary>
    /// Called from PlatformManager.Purchase and PurchaseWithoutPayload before billing starts.
    /// </summary>
    public void LogEventByPurchase (SKU_TYPE sku) {
        
    }
    
    public void LogEventByPurchaseCoin (int step) {
        
    }
    
    /// <summary>
    /// Called from ProcessConsume only after a successful gem purchase.
    /// </summary>
    public void LogEventByPurchaseGem (SKU_TYPE gemType) {
        
    }
    
    /// <summary>
    /// Called from ProcessConsume after a successful newbie, luxury or gem package purchase.
    /// </summary>
    public void LogEventByPurchasePackage (PACKAGE_TYPE type) {
        
    }

	public void LogEventByPurchaseBooster () {
		
	}

	public void LogEventByPurchaseEnhancedParts () {
        
	}

	public void LogEventByPurchaseEnhancedSpeed () {
        
	}

	#region Powerups
	public void LogEventByPowerupsSpeed (int step) {
		
	}
	
	public void LogEventByPowerupsTire (int step) {
		
	}
	
	public void LogEventByPowerupsBattery (int step) {
		
	}
	
	public void LogEventByPowerupsMotor (int step) {
		
	}
	
	public void LogEventByRapidPowerupsSpeed () {
		
	}
	
	public void LogEventByRapidPowerupsTire () {
		
	}
	
	public void LogEventByRapidPowerupsBattery () {
		
	}
	
	public void LogEventByRapidPowerupsMotor () {
		
	}
    #endregion
    
    #region Upgrade
    public void LogEventBySkillUpCoin () {
        
    }
    
    public void LogEventBySkillUpBolt () {
        
    }
    
    public void LogEventBySkillUpBooster () {
        
    }
    
    public void LogEventBySkillUpKlaxon () {
        
    }
    
    public void LogEventBySkillUpChargeParts () {
        
    }

	public void LogEventBySkillUpMagnetic () {
        
	}

	public void LogEventBySkillUpShield () {
        
	}

	#endregion
	#region  Mission
	public void LogEventByClearMission (MISSION_TYPE missionType, int clearStep) {
		
	}
	
	public void LogEventByProvideMissionReward (MISSION_TYPE missionType, int missionStep) {
		
	}
	#endregion
	#region  Car Level Up
	public void LogEventByCarLevelUp (CAR_TYPE carType, int prevLv, int curLv) {
		
	}

	public void LogEventByBuyCarLevel (CAR_TYPE carType, int gemPrice, int increaseExp) {
		
	}
	#endregion
	#region  Game Play
	public void LogEventByPlayMaximumMode () {
		
	}
	
	public void LogEventByPlayGame () {
		
	}
	
	public void LogEventByGameResult () {
		
	}
	
	public void LogEventByContinueGame () {
		
	}
	#endregion
	#region  Attendance
	public void LogEventByCheckAttendance (int attendanceDay) {
		
	}
	#endregion
}
