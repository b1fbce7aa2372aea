/*
 * Fills the challenge mission list and pauses the game while it is open in the dalligo scene.
 * OnEnable sets the time scale to 0 only if time was running and records that, so OnDisable
 * restores the old scale only when this component did the pausing.
 */
using UnityEngine;

public class ChallengeMissionContentsLogic : MonoBehaviour {
	public ChallengeMissionItemLogic[] 		itemList;
	bool isChangeTimeScale = false;
	
	void OnEnable () {
		if (AppGlobal.self.CurScene == SCENE.scene_dalligo) {
			if (Time.timeScale > 0.0f) {
				AppGlobal.self.SetTimeScale(0.0f);
				isChangeTimeScale = true;
			} else {
				isChangeTimeScale = false;
			}
		}
  }

	void OnDisable() {
		if (AppGlobal.self.CurScene == SCENE.scene_dalligo) {
			if (isChangeTimeScale) {
				AppGlobal.self.RestoreToOldTimeScale();
			}
		}
	}
	
	/// <summary>
	/// Fills slots in order: cleared missions, then in-progress, then completed. Missions past the
	/// last slot are dropped, and unused slots keep their previous contents.
	/// </summary>
	public void SetItems() {
		int i = 0;
		int cnt = itemList.Length;
		
		foreach (MISSION_TYPE type in AppGlobal.self.clearMissionList) {
			if (i >= cnt) {
				break;
			}
			itemList[i].SetItem(type);
			++i;
		}
		
		foreach (MISSION_TYPE type in AppGlobal.self.inprogressMissionList) {
			if (i >= cnt) {
				break;
			}
			itemList[i].SetItem(type);
			++i;
		}
		
		foreach (MISSION_TYPE type in AppGlobal.self.completeMissionList) {
			if (i >= cnt) {
				break;
			}
			itemList[i].SetItem(type);
			++i;
		}
	}
}
