using UnityEngine;
using System.Collections;

/// <summary>
/// 다림꼬 미션 윈도우 로직
/// </summary>
public class DalligoMissionWindowLogic : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts reach through self.
    /// </summary>
    public static DalligoMissionWindowLogic self;
    //미션 게임오브젝트
    public GameObject[] objectMissionList;
    //미션 완료 게임오브젝트
    public GameObject objectMissionSucesss;
    //미션 완료
    private bool completeMission = false;
    //보상금
    int[] rewardList = new int[9] { 100, 150, 250, 250, 250, 0, 250, 300, 300 };

    /// <summary>
    /// 초기화
    /// </summary>
    void Awake()
    {
        self = this;
    }


    /// <summary>
    /// 윈도우 활성
    /// </summary>
    public void ActiveWindow()
    {
      
    }


    /// <summary>
    /// 윈도우 활성
    /// </summary>
    /// <returns></returns>
    IEnumerator TaskMissionWindowActive()
    {
        // Scale zero keeps the window active but draws nothing until it is scaled back up.
        transform.localScale = Vector3.zero;

        yield return new WaitForSeconds(1.0f);


    }


    /// <summary>
    /// 미션 달성 판정
    /// </summary>
    public void CheckMission()
    {
        // Once the mission is complete, further checks return at once.
        if (completeMission)
        {
            return;
        }
    }


    /// <summary>
    /// 미션 완료시 화폐획득
    /// </summary>
    void CompleteMission()
    {

    }
}
