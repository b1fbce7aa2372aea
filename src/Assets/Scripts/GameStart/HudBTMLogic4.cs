/*
 * Places one hudObject entry at objectStarter's HUD position at full scale and waits 1.5 scaled
 * seconds. It then flies the entry to uiObject while shrinking it toward half size, and snaps the
 * scale to 0.5 once it is within 0.02 units.
 */
using UnityEngine;
using System.Collections;

public class HudBTMLogic4 : MonoBehaviour {
    public GameObject uiObject;         
    public GameObject objectStarter;
    public GameObject[] hudObject;      // cointest

    private int index;

    /// <summary>
    /// index must be a valid index into hudObject. Each coroutine works on the argument it was
    /// started with, so calls with other indices run alongside it.
    /// </summary>
    public void Add (int index) {
        this.index = index;
        StartCoroutine ("TaskHudBTMLogic4Add", index);
    }

    IEnumerator TaskHudBTMLogic4Add(int index) {
        Vector3 position  = GetComponent <HudFollowTarget>().GetPosition (objectStarter.transform.position);
        hudObject [index].transform.localScale = Vector3.one;
        hudObject [index].transform.position = position;

        yield return new WaitForSeconds (1.5f);
        
        Vector3 toScale = new Vector3 (0.5f, 0.5f, 1.0f);
        while (true) {
            hudObject [index].transform.position = Vector3.Lerp (hudObject [index].transform.position,
                                                                 uiObject.transform.position,
                                                                 Time.deltaTime * 6.0f);
            hudObject [index].transform.localScale = Vector3.Lerp (hudObject [index].transform.localScale, toScale,
                                                                   Time.deltaTime * 4.0f);
            if (Vector3.Distance (hudObject [index].transform.position, uiObject.transform.position) < 0.02f) {
                hudObject [index].transform.localScale = toScale;
                break;
            }
            yield return 0;
        }
    }
}
