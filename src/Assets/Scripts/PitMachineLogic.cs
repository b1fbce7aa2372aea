/*
 * Drives a slot-machine style pit minigame: the reels in slotList spin, and each stop reads a
 * reel's current angle to fix its symbol. PlayPitmachine or ReplayPitMachine reset the state,
 * start the spin, then wait until isPlayPitmachine goes false. StopRullet, from the player's
 * button, stops one reel at a time; machineStep gates presses, and TaskButtonActive reopens the
 * gate. Tutorial variants either wait for a chosen angle before stopping or stop reels
 * automatically. GetRewardCount turns the stored symbols into a reward count, and TaskMachaineStop
 * plays the exit.
 */
using UnityEngine;
using System.Collections;

public class PitMachineLogic : MonoBehaviour
{
    public GameObject steeringWindow;
    public GameObject objectBody;
    public GameObject[] slotList;
    public GameObject objectJackpot;
    public GameObject prefabRulletEffect;

    /// <summary>
    /// 1 while a reel may be stopped by the button, 0 before the spin starts or right after a
    /// press; StopRullet ignores presses at 0.
    /// </summary>
    int machineStep = 0;
    /// <summary>
    /// Index of the next reel to stop; reaching slotList.Length ends the run.
    /// </summary>
    int rulletIndex = 0;
    /// <summary>
    /// Light found by name in Start; it is set to 8 when a stop is allowed and to 1 on each press.
    /// </summary>
    GameObject objectLight;

    //플레이 판정
    bool isPlayPitmachine = false;
    //결과값
    int[] rulletResult = new int[3];

    void Start()
    {
        objectLight = GameObject.Find("PitButton Light");
        objectLight.GetComponent<Light>().intensity = 1.0f;
    }

    /// <summary>
    /// 머신 시작
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayPitmachine()
    {
        rulletIndex = 0;
        machineStep = 0;
        isPlayPitmachine = true;

        // TaskMachineReady is started without waiting. machineStep stays 0 until its StartMachine
        // call, so presses during the entry animation are ignored.
        StartCoroutine(TaskMachineReady());
        while (isPlayPitmachine)
        {
            yield return 0;
        }
    }

    /// <summary>
    /// 머신 재시작
    /// </summary>
    /// <returns></returns>
    public IEnumerator ReplayPitMachine()
    {
        rulletIndex = 0;
        machineStep = 0;
        isPlayPitmachine = true;
        // Replay skips the entry animation and tip button: reels are reset to their start rotation
        // and spun at once.
        for (int a = 0; a < slotList.Length; a++)
        {
            slotList[a].transform.localRotation = Quaternion.identity;
        }
        StartMachine();
        yield return new WaitForSeconds(0.2f);
        objectLight.GetComponent<Light>().intensity = 8.0f;

        while (isPlayPitmachine)
        {
            yield return 0;
        }
    }

    /// <summary>
    /// 머신 입장
    /// </summary>
    /// <returns></returns>
    IEnumerator TaskMachineReady()
    {
        for (int a = 0; a < slotList.Length; a++)
        {
            slotList[a].transform.localRotation = Quaternion.identity;
        }

        // Entry order: the machine slides in; after 0.6 s the tip button and start animation play;
        // 0.5 s later the reels spin; 0.2 s after that the light comes on.
        GetComponent<UIButtonPlayAnimation>().PlayForward(0);
        yield return new WaitForSeconds(0.6f);
        DalligoTipLogic.self.ShowPitMachineTipButton();
        objectBody.GetComponent<Animation>().Play("pit_Machine_start");
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, 8);

        yield return new WaitForSeconds(0.5f);
        StartMachine();

        yield return new WaitForSeconds(0.2f);
        objectLight.GetComponent<Light>().intensity = 8.0f;
    }

    /// <summary>
    /// 머신 가동
    /// </summary>
    /// <returns></returns>
    public void StartMachine()
    {
        machineStep = 1;
        for (int a = 0; a < slotList.Length; a++)
        {
            slotList[a].GetComponent<Animation>().Play("pit_spin");

        }
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOMANDLGO, 10);
    }

    /// <summary>
    /// 결과 로직
    /// </summary>
    /// <returns></returns>
    public IEnumerator TaskMachaineResult()
    {
        // Stops the spin audio started in StartMachine, then waits 4 seconds in total before
        // deactivating the machine's object.
        SoundLogic.self.Stop(SoundLogic.AUDIOKIND.AUDIOMANDLGO);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(3.5f);

        //게임오브젝트 비활성화
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 룰렛 정지
    /// </summary>
    public void StopRullet()
    {
        // A press counts only while machineStep is 1 and a reel is left, which also blocks repeat
        // presses until TaskButtonActive runs.
        if (machineStep == 0 || rulletIndex >= slotList.Length)
        {
            return;
        }

        // In the tutorial the press is handed to a coroutine that holds the stop until the reel
        // reaches a set angle.
        if (AppGlobal.self.IsPlayTutorial())
        {
            StartCoroutine(TaskStopRulletForTutorial());
            return;
        }

        machineStep = 0;

        objectBody.GetComponent<Animation>().Play("pit_Machine_button");
        objectLight.GetComponent<Light>().intensity = 1.0f;
        StartCoroutine(TaskSelectSound());
        // The effect is parented to the reel's parent and given the prefab's local position and
        // rotation, so it sits at the same offset for every reel; it is destroyed after 0.7 s.
        GameObject effect = (GameObject)Instantiate(prefabRulletEffect);
        effect.transform.parent = slotList[rulletIndex].transform.parent;
        effect.transform.localPosition = prefabRulletEffect.transform.localPosition;
        effect.transform.localRotation = prefabRulletEffect.transform.localRotation;
        Destroy(effect, 0.7f);

        float rotationX = 0.0f;
        Vector3 outVector = Vector3.back;
        slotList[rulletIndex].transform.localRotation.ToAngleAxis(out rotationX, out outVector);

        // The angle's quarter picks the stop animation and symbol, e.g. 200 degrees falls in
        // 180–270 and gives pit_stop2 and symbol 2. An angle of 360 matches no branch and leaves
        // the stored symbol as it was.
        if (rotationX < 90.0f)
        {
            slotList[rulletIndex].GetComponent<Animation>().Play("pit_stop0");
            // Symbols are written at rulletIndex into a three-slot array, so slotList must hold no
            // more than three reels.
            rulletResult[rulletIndex] = 0;
        }
        else if (rotationX < 180.0f)
        {
            slotList[rulletIndex].GetComponent<Animation>().Play("pit_stop1");
            rulletResult[rulletIndex] = 1;
        }
        else if (rotationX < 270.0f)
        {
            slotList[rulletIndex].GetComponent<Animation>().Play("pit_stop2");
            rulletResult[rulletIndex] = 2;
        }
        else if (rotationX < 360.0f)
        {
            slotList[rulletIndex].GetComponent<Animation>().Play("pit_stop3");
            rulletResult[rulletIndex] = 3;
        }

        ++rulletIndex;

        if (rulletIndex >= slotList.Length)
        {
            // Clearing this flag ends the waiting loop in PlayPitmachine or ReplayPitMachine;
            // otherwise the button is reopened after 0.5 s.
            isPlayPitmachine = false;
        }
        else
        {
            StartCoroutine(TaskButtonActive());
        }

    }

    IEnumerator TaskStopRulletForTutorial()
    {
        if (machineStep == 0 || rulletIndex >= slotList.Length)
        {
            yield break;
        }

        // machineStep is cleared before the wait, so further presses are ignored while the reel is
        // still turning toward its target.
        machineStep = 0;

        objectBody.GetComponent<Animation>().Play("pit_Machine_button");
        objectLight.GetComponent<Light>().intensity = 1.0f;
        StartCoroutine(TaskSelectSound());
        GameObject effect = (GameObject)Instantiate(prefabRulletEffect);
        effect.transform.parent = slotList[rulletIndex].transform.parent;
        effect.transform.localPosition = prefabRulletEffect.transform.localPosition;
        effect.transform.localRotation = prefabRulletEffect.transform.localRotation;
        Destroy(effect, 0.7f);

        float rotationX = 0.0f;
        Vector3 outVector = Vector3.back;

        //해신 튜토면 최대, 점핑 튜토면 최소
        if (AppGlobal.self.TutorialStep == TUTORIAL_STEP.PITIN_STEP4 || AppGlobal.self.TutorialStep == TUTORIAL_STEP.PITIN_STEP5)
        {
            slotList[rulletIndex].transform.localRotation.ToAngleAxis(out rotationX, out outVector);

            // Waits frame by frame until the angle lies strictly between 180 and 270, so the
            // branch below always records symbol 2 for these tutorial steps.
            while (rotationX <= 180.0f || rotationX >= 270.0f)
            {
                yield return 0;
                slotList[rulletIndex].transform.localRotation.ToAngleAxis(out rotationX, out outVector);
            }
        }
        else
        {
            slotList[rulletIndex].transform.localRotation.ToAngleAxis(out rotationX, out outVector);

            // Every other tutorial step waits for an angle strictly between 90 and 180, which
            // yields symbol 1.
            while (rotationX <= 90.0f || rotationX >= 180.0f)
            {
                yield return 0;
                slotList[rulletIndex].transform.localRotation.ToAngleAxis(out rotationX, out outVector);
            }
        }

        if (rotationX < 90.0f)
        {
            slotList[rulletIndex].GetComponent<Animation>().Play("pit_stop0");
            rulletResult[rulletIndex] = 0;
        }
        else if (rotationX < 180.0f)
        {
            slotList[rulletIndex].GetComponent<Animation>().Play("pit_stop1");
            rulletResult[rulletIndex] = 1;
        }
        else if (rotationX < 270.0f)
        {
            slotList[rulletIndex].GetComponent<Animation>().Play("pit_stop2");
            rulletResult[rulletIndex] = 2;
        }
        else if (rotationX < 360.0f)
        {
            slotList[rulletIndex].GetComponent<Animation>().Play("pit_stop3");
            rulletResult[rulletIndex] = 3;
        }

        ++rulletIndex;

        if (rulletIndex >= slotList.Length)
        {
            isPlayPitmachine = false;
        }
        else
        {
            StartCoroutine(TaskButtonActive());
        }

        DalligoTooltipWindowLogic.self.HideTutorial();
    }

    /// <summary>
    /// 선택 사운드
    /// </summary>
    /// <returns></returns>
    IEnumerator TaskSelectSound()
    {
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, 10);
        yield return new WaitForSeconds(0.2f);
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, 11);
    }

    /// <summary>
    /// 버튼 활성
    /// </summary>
    /// <returns></returns>
    IEnumerator TaskButtonActive()
    {
        yield return new WaitForSeconds(0.5f);
        machineStep = 1;

        objectLight.GetComponent<Light>().intensity = 8.0f;
    }

    /// <summary>
    /// 머신 퇴장
    /// </summary>
    /// <returns></returns>
    public IEnumerator TaskMachaineStop()
    {
        // The exit reverses TaskMachineReady: the tip is hidden, the back animation plays after
        // 1.5 s, then the slide-in animation runs in reverse.
        DalligoTipLogic.self.HidePitMachineTipButton();
        yield return new WaitForSeconds(1.5f);
        objectBody.GetComponent<Animation>().Play("pit_Machine_back");
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, 9);
        yield return new WaitForSeconds(1.1f);
        GetComponent<UIButtonPlayAnimation>().PlayReverse(0);
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// 보상값
    /// </summary>
    /// <returns></returns>
    public int GetRewardCount()
    {
        // serial counts how often each symbol 0–3 appears, and the largest count decides the
        // reward. Results {1, 1, 3} give counts [0, 2, 0, 1], so the maximum is 2 and the method
        // returns 2.
        int[] serial = new int[4];

        int maxCount = rulletResult.Length;
        for(int a=0; a<rulletResult.Length; ++a)
        {
            serial[rulletResult[a]]++;
        }

        maxCount = serial.Length;
        int maxValue = 0;
        for (int a = 0; a < maxCount; ++a)
        {
            if (maxValue < serial[a])
            {
                maxValue = serial[a];
            }
        }

        // All three stored symbols are counted, so maxValue is 1, 2 or 3: three equal symbols
        // return 8, a pair returns 2, and no match returns 1.
        if (maxValue == 2)
        {
            return 2;
        }
        else if (maxValue == 3)
        {
            return 8;
        }

        return 1;
    }

    /// <summary>
    /// 머신 입장
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayPitmachineForTutorial()
    {
        rulletIndex = 0;
        machineStep = 0;
        isPlayPitmachine = true;

        // Unlike PlayPitmachine, this waits for the entry sequence, so the reels are already
        // spinning when polling starts.
        yield return StartCoroutine(TaskMachineReady());

        float rotationX = 0.0f;
        Vector3 outVector = Vector3.back;

        while (isPlayPitmachine)
        {
            slotList[rulletIndex].transform.localRotation.ToAngleAxis(out rotationX, out outVector);

            // No button is needed: each reel is stopped automatically once its angle is strictly
            // between 90 and 180, giving symbol 1, and the next reel is checked 0.5 s later.
            while (rotationX <= 90.0f || rotationX >= 180.0f)
            {
                yield return 0;
                slotList[rulletIndex].transform.localRotation.ToAngleAxis(out rotationX, out outVector);
            }

            StopRulletForTutorial();

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 머신 재시작
    /// </summary>
    /// <returns></returns>
    public IEnumerator ReplayPitmachineForTutorial()
    {
        rulletIndex = 0;
        machineStep = 0;
        isPlayPitmachine = true;
        for (int a = 0; a < slotList.Length; a++)
        {
            slotList[a].transform.localRotation = Quaternion.identity;
        }
        // Same reset and spin as ReplayPitMachine, followed by the automatic stopping loop used in
        // PlayPitmachineForTutorial.
        StartMachine();
        yield return new WaitForSeconds(0.2f);
        objectLight.GetComponent<Light>().intensity = 8.0f;

        float rotationX = 0.0f;
        Vector3 outVector = Vector3.back;

        while (isPlayPitmachine)
        {
            slotList[rulletIndex].transform.localRotation.ToAngleAxis(out rotationX, out outVector);

            while (rotationX <= 90.0f || rotationX >= 180.0f)
            {
                yield return 0;
                slotList[rulletIndex].transform.localRotation.ToAngleAxis(out rotationX, out outVector);
            }

            StopRulletForTutorial();

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 룰렛 정지
    /// </summary>
    public void StopRulletForTutorial()
    {

        // This ignores machineStep and does not start TaskButtonActive; the calling loops pace the
        // reels with their own 0.5 s wait.
        if (rulletIndex >= slotList.Length)
        {
            return;
        }



        objectBody.GetComponent<Animation>().Play("pit_Machine_button");
        objectLight.GetComponent<Light>().intensity = 1.0f;
        StartCoroutine(TaskSelectSound());
        GameObject effect = (GameObject)Instantiate(prefabRulletEffect);
        effect.transform.parent = slotList[rulletIndex].transform.parent;
        effect.transform.localPosition = prefabRulletEffect.transform.localPosition;
        effect.transform.localRotation = prefabRulletEffect.transform.localRotation;
        Destroy(effect, 0.7f);

        float rotationX = 0.0f;
        Vector3 outVector = Vector3.back;
        slotList[rulletIndex].transform.localRotation.ToAngleAxis(out rotationX, out outVector);

        if (rotationX < 90.0f)
        {
            slotList[rulletIndex].GetComponent<Animation>().Play("pit_stop0");
            rulletResult[rulletIndex] = 0;
        }
        else if (rotationX < 180.0f)
        {
            slotList[rulletIndex].GetComponent<Animation>().Play("pit_stop1");
            rulletResult[rulletIndex] = 1;
        }
        else if (rotationX < 270.0f)
        {
            slotList[rulletIndex].GetComponent<Animation>().Play("pit_stop2");
            rulletResult[rulletIndex] = 2;
        }
        else if (rotationX < 360.0f)
        {
            slotList[rulletIndex].GetComponent<Animation>().Play("pit_stop3");
            rulletResult[rulletIndex] = 3;
        }

        ++rulletIndex;

        if (rulletIndex >= slotList.Length)
        {
            isPlayPitmachine = false;
        }

    }
}
