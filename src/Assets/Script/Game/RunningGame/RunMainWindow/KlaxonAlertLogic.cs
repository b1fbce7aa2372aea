/*
 * When enabled during START, plays a position tween, starts a color tween 0.2 s later, and after
 * 1.5 s more resets both and hides itself; in any other state it hides at once.
 */
using UnityEngine;
using System.Collections;

public class KlaxonAlertLogic : MonoBehaviour
{
    void OnEnable()
    {
        if (RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.START)
            StartCoroutine("TaskKlaxonAlert");
        else
            gameObject.SetActive(false);
    }

    IEnumerator TaskKlaxonAlert()
    {
        GetComponent<TweenPosition>().PlayForward();

        yield return new WaitForSeconds(0.2f);

        GetComponent<TweenColor>().PlayForward();

        yield return new WaitForSeconds(1.5f);

        GetComponent<TweenColor>().Reset();
        GetComponent<TweenPosition>().Reset();

        gameObject.SetActive(false);
    }
}
