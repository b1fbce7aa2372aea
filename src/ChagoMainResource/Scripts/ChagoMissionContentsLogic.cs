/*
 * Fills a fixed array of mission item slots from three mission lists in AppGlobal.self and refills
 * them when a mission is cleared or a reward is collected. Start registers OnClearMission and
 * OnGetMissionReward with ChagoMainLogic.self and then fills the slots once.
 */
using UnityEngine;

public class ChagoMissionContentsLogic : MonoBehaviour 
{
    public GameObject go;
    public ChallengeMissionItemLogic[] itemList;

	// Use this for initialization
	void Start () 
    {
        ChagoMainLogic.self.SetOnClearMission(new ChagoMainLogic.delegateClearMission(OnClearMission));
        ChagoMainLogic.self.SetOnGetMissionReward(new ChagoMainLogic.delegateGetMissionReward(OnGetMissionReward));

        SetItems();
	}

    public void SetItems()
    {
        // One index runs across all three loops, so cleared missions take the first slots, then
        // in-progress ones, then complete ones. With 5 slots, 2 cleared and 4 in progress, slots
        // 0-1 get the cleared missions, slots 2-4 get three in-progress ones, and the rest are
        // dropped. Slots past the last mission keep their earlier contents.
        int index = 0;
        int itemCount = itemList.Length;
        foreach (MISSION_TYPE missionType in AppGlobal.self.clearMissionList)
        {
            if (index >= itemCount)
            {
                break;
            }

            itemList[index].SetItem(missionType);
            index++;
        }

        foreach (MISSION_TYPE missionType in AppGlobal.self.inprogressMissionList)
        {
            if (index >= itemCount)
            {
                break;
            }

            itemList[index].SetItem(missionType);
            index++;
        }

        foreach (MISSION_TYPE missionType in AppGlobal.self.completeMissionList)
        {
            if (index >= itemCount)
            {
                break;
            }
            
            itemList[index].SetItem(missionType);
            index++;
        }
    }

    /// <summary>
    /// Both callbacks rebuild every slot from the lists rather than updating a single item.
    /// </summary>
    public void OnClearMission()
    {
        SetItems();
    }

    public void OnGetMissionReward()
    {
        SetItems();
    }
}
