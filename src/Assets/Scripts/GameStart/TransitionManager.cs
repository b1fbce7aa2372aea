using UnityEngine;
using System.Collections;

/// <summary>
/// 씬 전환. 화면을 덮고(FadInTime) 대기한 뒤(SplashScreenWaitingTime) 씬을 로드한다.
/// 일시정지 중에도 진행되도록 unscaled time 을 쓴다. 화면 연출(FadOutTime, 팁, 로딩 문구)은 설정값만 보관한다.
/// </summary>
public class TransitionManager : MonoBehaviour
{
    public static TransitionManager Instance = null;

    public bool enableTip = false;
    public bool enableLoadingText = false;
    public float FadInTime = 1.5f;
    public float FadOutTime = 1.5f;
    public float SplashScreenWaitingTime = 0f;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // 씬이 변경되어도 파괴되지 않도록 만듬
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void LoadScene(string sceneName, bool useFade)
    {
        StartCoroutine(TaskLoadScene(sceneName, useFade));
    }

    IEnumerator TaskLoadScene(string sceneName, bool useFade)
    {
        if (useFade)
            yield return StartCoroutine(TaskWait(FadInTime));

        yield return StartCoroutine(TaskWait(SplashScreenWaitingTime));

        Application.LoadLevel(sceneName);
    }

    IEnumerator TaskWait(float waitTime)
    {
        float time = 0f;
        while (time < waitTime)
        {
            time += Time.unscaledDeltaTime;
            yield return null;
        }
    }
}
