using UnityEngine;
using System.Collections;

// 부스터 획득 표시 : 부스터 아이콘이 게이지로 날아가고 게이지가 커졌다 돌아온다.
public class HudBTMLogic : MonoBehaviour {
    public GameObject uiObject;
    public GameObject hudObject;

    public void Add () {
        StartCoroutine ("TaskAdd");
    }

    IEnumerator TaskAdd () {
        Vector3 old_position = hudObject.transform.localPosition;
        hudObject.SetActive (true);

        Vector3 toScale = new Vector3 (0.3f, 0.3f, 1.0f);
        while (true) {
            hudObject.transform.position = Vector3.Lerp (hudObject.transform.position, uiObject.transform.position, Time.deltaTime * 8.0f);
            hudObject.transform.localScale = Vector3.Lerp (hudObject.transform.localScale, toScale, Time.deltaTime * 4.0f);
            if (Vector3.Distance (hudObject.transform.position, uiObject.transform.position) < 0.06f) {
                hudObject.transform.localPosition = old_position;
                hudObject.transform.localScale = Vector3.one;
                hudObject.SetActive (false);
                break;
            }
            yield return 0;
        }

        toScale = new Vector3 (1.3f, 1.3f, 1.0f);
        while (true) {
            uiObject.transform.localScale = Vector3.Lerp (uiObject.transform.localScale, toScale, Time.deltaTime * 10.0f);
            if (uiObject.transform.localScale.x > 1.29f) break;
            yield return 0;
        }

        while (true) {
            uiObject.transform.localScale = Vector3.Lerp (uiObject.transform.localScale, Vector3.one, Time.deltaTime * 10.0f);
            if (uiObject.transform.localScale.x < 1.001f) break;
            yield return 0;
        }
    }
}
