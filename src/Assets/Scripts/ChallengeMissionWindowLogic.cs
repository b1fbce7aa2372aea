/*
 * Singleton, set in Awake, that sends in-game mission counts to AppGlobal. CheckMission reads the
 * count for each of the 15 listed mission types from RunMainLogic and passes it to
 * AppGlobal.UpdateMission. It calls RunMainLogic.UpdateMission once, and only if at least one of
 * those calls returned 1.
 */
using UnityEngine;

public class ChallengeMissionWindowLogic : MonoBehaviour {
	public static ChallengeMissionWindowLogic self;
	
	readonly MISSION_TYPE[] ingameMissionList= new MISSION_TYPE[15] {
		MISSION_TYPE.GET_BATTERY, MISSION_TYPE.GET_MOTOR, MISSION_TYPE.GET_TIRE,
		MISSION_TYPE.GET_BOOSTER, MISSION_TYPE.USE_KLAXON, 
		MISSION_TYPE.GET_SCORE,
		MISSION_TYPE.PITIN, MISSION_TYPE.GET_BOLT, MISSION_TYPE.GET_COIN,
	  MISSION_TYPE.GET_CHARGE_PARTS, MISSION_TYPE.GET_SHIELD, MISSION_TYPE.GET_MAGNETIC,
	  MISSION_TYPE.USE_START_BOOSTER, MISSION_TYPE.USE_ENHANCED_PARTS, MISSION_TYPE.USE_ENHANCED_SPEED																							 
	};

	void Awake() {
		self = this;
	}
	
	public void CheckMission () {
		int ingameMissionCnt = ingameMissionList.Length;
		int clearMissionCnt = 0;
		int curCnt = 0;
		// Placeholder only; the loop sets it before any use.
		MISSION_TYPE missionType = MISSION_TYPE.BUY_CAR;
		
		for(int i = 0; i < ingameMissionCnt; ++i) {
			missionType = ingameMissionList[i];
			curCnt = RunMainLogic.self.GetMissionCountInGame(missionType);
			
			if (AppGlobal.self.UpdateMission(missionType, curCnt) == 1) {
				++clearMissionCnt;
			}
		}
		
		if (clearMissionCnt > 0) {
			RunMainLogic.self.UpdateMission();
		}
	}
}
