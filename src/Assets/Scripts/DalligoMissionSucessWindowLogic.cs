/*
 * Hides its own game object five seconds after Start, using a coroutine that waits and then
 * deactivates it.
 */
using UnityEngine;
using System.Collections;

public class DalligoMissionSucessWindowLogic : MonoBehaviour
{
    void Start()
    {
        StartCoroutine("TaskWindowActive");
    }


    /// <summary>
    /// 윈도우 비활성
    /// </summary>
    /// <returns></returns>
    IEnumerator TaskWindowActive()
    {
        yield return new WaitForSeconds(5.0f);
        gameObject.SetActive(false);
    }

}
