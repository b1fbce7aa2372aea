/*
 * Shows one in-game mission. Awake localizes the bracketed title, and SetWindow stores the
 * mission, picks the description key by its type and shows a zero count. UpdateWindow rewrites the
 * count, and SetComplete swaps the count for the reward text and the description for the
 * completion text. SetWindow must run first, because the other two read the stored mission.
 */
using System;
using UnityEngine;

public class IngameMissionBoardLogic : MonoBehaviour
{
    /// <summary>
    /// Indexed by case: 0 for COIN and 1 for BOLT. The reward keys below map 0 to GOLD and 1 to
    /// SCORE.
    /// </summary>
    private readonly string[] localizeMissionKey = new string[] { "IngameMissionCoin", "IngameMissionBolt" };
    private readonly string[] localizeRewardKey = new string[] { "IngameMissionRewardGold", "IngameMissionRewardScore" };
    private readonly string missionCompletekey = "IngameMissionComplete";
    private readonly string missionTitleKey = "Mission";

    public GameObject go;
    public GameObject objectMission;
    public UILabel labelMissionTitle;
    public UILabel labelMissionResult;
    public UILocalize localizeMission;

    RunMainLogic.IngameMissionInfo missionInfo;

    void Awake()
    {
        labelMissionTitle.text = string.Format("[{0}]", AppGlobal.GetLocalizeStringByKey(missionTitleKey));
    }

    public void SetWindow( RunMainLogic.IngameMissionInfo missionInfo)
    {
        string key = String.Empty;
        this.missionInfo = missionInfo;

        switch(this.missionInfo.missionType)
        {
            case RunMainLogic.INGAME_MISSION_TYPE.COIN: key = localizeMissionKey[0]; break;
            case RunMainLogic.INGAME_MISSION_TYPE.BOLT: key = localizeMissionKey[1]; break;
        }
        localizeMission.key = key;
        localizeMission.Localize();

        // The count starts at zero, giving (0/30) for a goal of 30.
        labelMissionResult.text = string.Format("({0}/{1})", 0, this.missionInfo.goalCount);
    }

    public void SetActiveWindow(bool isActive)
    {
        go.SetActive(isActive);
    }

    public void UpdateWindow(int missionCount)
    {
        labelMissionResult.text = string.Format("({0}/{1})", missionCount, missionInfo.goalCount);
    }
	
    public void SetComplete()
    {
        string key = String.Empty;

        switch (missionInfo.rewardType)
        {
            case RunMainLogic.INGAME_MISSION_REWARD_TYPE.GOLD: key = localizeRewardKey[0]; break;
            case RunMainLogic.INGAME_MISSION_REWARD_TYPE.SCORE: key = localizeRewardKey[1]; break;
        }

        // The result label now holds the reward text, so later UpdateWindow calls would overwrite
        // it.
        labelMissionResult.text = AppGlobal.GetLocalizeStringByKey(key);

        localizeMission.key = missionCompletekey;
        localizeMission.Localize();
    }
}
