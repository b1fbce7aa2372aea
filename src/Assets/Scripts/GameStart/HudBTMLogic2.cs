/*
 * Moves hudObject from a target's HUD position into uiObject, then pulses uiObject. TaskAdd first
 * grows the hud to full size while it drifts toward uiObject. It then flies the hud in while
 * shrinking it and hides it with zero scale on arrival. Finally it scales uiObject to 1.3 and back
 * to 1.
 */
using UnityEngine;
using System.Collections;

public class HudBTMLogic2 : MonoBehaviour {
    public GameObject uiObject;
    public GameObject hudObject;

    public void Add (Transform target) {
        // Each call starts another coroutine on the same objects, so overlapping calls all drive
        // hudObject and uiObject at once.
        StartCoroutine ("TaskAdd", target);
    }

    IEnumerator TaskAdd (Transform target) {
        Vector3 position  = GetComponent <HudFollowTarget>().GetPosition (target.position);
        hudObject.transform.position = position;
        hudObject.transform.localScale = new Vector3 (0.3f, 0.3f, 1.0f);

        yield return 0;

        while (true) {
            // The lerp factors are per-frame fractions and are clamped to 1. At 60 fps the scale
            // covers a third of the gap each frame, going from 0.3 to about 0.53 on the first
            // frame, while the position covers about 5%.
            hudObject.transform.position = Vector3.Lerp (hudObject.transform.position, uiObject.transform.position, Time.deltaTime * 3.0f);
            hudObject.transform.localScale = Vector3.Lerp (hudObject.transform.localScale, Vector3.one, Time.deltaTime * 20.0f);
        
            if (hudObject.transform.localScale.x > 0.99f) break;
            yield return 0;
        }

        Vector3 toScale = new Vector3 (0.3f, 0.3f, 1.0f);
        while (true) {
            hudObject.transform.position = Vector3.Lerp (hudObject.transform.position, uiObject.transform.position, Time.deltaTime * 10.0f);
            hudObject.transform.localScale = Vector3.Lerp (hudObject.transform.localScale, toScale, Time.deltaTime * 5.0f);
            if (Vector3.Distance (hudObject.transform.position, uiObject.transform.position) < 0.06f) {
                hudObject.transform.localScale = Vector3.zero;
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
