/*
 * Flies hudObject into uiObject, then pulses uiObject to 1.3 and back to 1. Everything runs on
 * unscaled time, so it still plays while Time.timeScale is 0. On arrival, within 0.06 units,
 * hudObject takes target's local position and unit scale and is deactivated.
 */
using UnityEngine;
using System.Collections;

public class HudBTMLogic3 : MonoBehaviour {
    public GameObject uiObject;
    public GameObject hudObject;

    public void Add (Transform target) {
        StartCoroutine ("TaskAdd", target);
    }

    IEnumerator TaskAdd (Transform target) {
        // This is read when the coroutine starts, so hudObject is reset to target's local position
        // as it was when Add was called.
        Vector3 old_position = target.localPosition;
        Vector3 toScale = new Vector3 (0.3f, 0.3f, 1.0f);
        while (true) {
            hudObject.transform.position = Vector3.Lerp (hudObject.transform.position, uiObject.transform.position, Time.unscaledDeltaTime * 8.0f);
            hudObject.transform.localScale = Vector3.Lerp (hudObject.transform.localScale, toScale, Time.unscaledDeltaTime * 4.0f);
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
            uiObject.transform.localScale = Vector3.Lerp (uiObject.transform.localScale, toScale, Time.unscaledDeltaTime * 10.0f);
            if (uiObject.transform.localScale.x > 1.29f) break;
            yield return 0;
        }

        while (true) {
            uiObject.transform.localScale = Vector3.Lerp (uiObject.transform.localScale, Vector3.one, Time.unscaledDeltaTime * 10.0f);
            if (uiObject.transform.localScale.x < 1.001f) break;
            yield return 0;
        }
    }
}
