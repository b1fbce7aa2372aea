/*
 * Shows a countdown to the next local midnight in the time label, moving the target forward a day
 * once it passes.
 */
using UnityEngine;

public class DailyMissionWindowLogic : MonoBehaviour {

    public GameObject objectTimeLable;
    private System.DateTime midnightTime;


	void Start () {
        midnightTime = System.DateTime.Today.AddDays(1);
        
	}
	
	void Update () {
        if (System.DateTime.Now >= midnightTime)
            midnightTime = System.DateTime.Today.AddDays(1);
        System.TimeSpan timeSpan = midnightTime - System.DateTime.Now;

        string strTime = string.Format("{0}", timeSpan);
        // TimeSpan prints hh:mm:ss first when under a day, so 3 h 15 min 42.5 s left shows as
        // 03:15:42.
        this.objectTimeLable.GetComponent<UILabel>().text = strTime.Substring(0, 8);
        
        Debug.Log(" ts " + timeSpan);
        Debug.Log(" ts " + timeSpan.TotalSeconds);
	}
}
