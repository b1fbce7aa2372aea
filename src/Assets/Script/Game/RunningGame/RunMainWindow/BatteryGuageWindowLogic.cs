/*
 * Keeps the battery gauge for a run. Update drains it on a fixed tick while the state is START,
 * pulses a warning sprite and holds the BATTERY_ALERT warning at or below 30% of the maximum, and
 * eases the window scale back to one. Pickups, pit-ins and rushes refill it, and each refill
 * replays a recovery particle effect. Hits and the timed drain lower it, and reaching zero hands
 * over to GamePreOver. GameStart must come after Start, or Start overwrites the part bonus that
 * GameStart adds.
 */
using UnityEngine;
using System.Collections;

public class BatteryGuageWindowLogic : MonoBehaviour
{
    public static BatteryGuageWindowLogic self;

    public UISlider slider;
    public TweenScale tweenScaleForTutorial;
    public GameObject goRecoveryEffect;
    public ParticleSystem particleRecovery1;
    public ParticleSystem particleRecovery2;

    private float consumeTime = 0.1f;

    private float lastTime;

    private float guageValue;
    public float GaugeValue
    {
        get { return guageValue; }
    }
    private float maxGuageValue = 100;

    public UISprite spriteWarnning;
    private float alpha = 1f;
    private bool showUP = true;
    private bool activeWarnning;

    /// <summary>
    /// Authored playback speeds, cached here so the time-scale correction in TaskPlayRecoveryEffect
    /// always starts from them and never compounds.
    /// </summary>
    private float oriParticle1Speed;
    private float oriParticle2Speed;

    void Awake()
    {
        self = this;

        oriParticle1Speed = particleRecovery1.playbackSpeed;
        oriParticle2Speed = particleRecovery2.playbackSpeed;
    }
    void Start()
    {
        // Start runs after Awake, so a SetGuageForMaximum call made before this point is
        // overwritten by the current car's gauge.
        maxGuageValue = AppGlobal.self.GetCurBatteryGauge();

        guageValue = maxGuageValue;
        lastTime = Time.time;

        spriteWarnning.alpha = 0;
        showUP = true;

        consumeTime = AppGlobal.self.BATTERY_CONSUME_TIME;
    }

    public void SetGuageForMaximum(int index, int grade)
    {
        // The car's base gauge at index plus its look bonus for grade; the gauge is refilled to
        // the new maximum.
        maxGuageValue = AppGlobal.self.GetCarBatteryGaugeMax(index) + AppGlobal.self.GetCarLookBatteryGauge(index, grade);
        guageValue = maxGuageValue;
    }

    void Update()
    {
        if (RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.START && (Time.time - lastTime >= consumeTime))
        {
            DecreaseGuageAuto();
            // Adding one tick instead of taking Time.time keeps the drain rate exact. With a 0.1 s
            // tick and a 0.25 s frame, one tick drains now and lastTime still trails, so the owed
            // ticks drain on the next frames.
            lastTime += consumeTime;
        }
        else if (RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.PITIN || RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.EVENT)
        {
            // Pinning the clock during pit-in and events means no backlog of ticks drains when
            // racing resumes; other states leave it untouched.
            lastTime = Time.time;
        }

        // The pulse: alpha eases toward 1 until it passes 0.99, then toward 0 until it drops below
        // 0.01, then flips again.
        if (guageValue / maxGuageValue <= 0.3f)
        {
            if (showUP)
            {
                alpha = Mathf.Lerp(alpha, 1, Time.deltaTime * 10);

                if (alpha > 0.99f)
                {
                    showUP = false;
                }
            }
            else
            {
                alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * 10);

                if (alpha < 0.01f)
                {
                    showUP = true;
                }
            }

            spriteWarnning.alpha = alpha;
        }
        else
        {
            spriteWarnning.alpha = 0;
            showUP = true;
        }

        // The flag takes the panel's result, so if ActiveWarnning returns false the request
        // repeats next frame; clearing works the same way through DeactiveWarnning.
        if (!activeWarnning && guageValue / maxGuageValue <= 0.3f)
        {
            activeWarnning = WarnningPanelManagerLogic.self.ActiveWarnning((int)WarnningPanelManagerLogic.WARNING_INDEX.BATTERY_ALERT);
        }
        else if (activeWarnning && guageValue / maxGuageValue > 0.3f)
        {
            activeWarnning = !WarnningPanelManagerLogic.self.DeactiveWarnning((int)WarnningPanelManagerLogic.WARNING_INDEX.BATTERY_ALERT);
        }
       
        // 게이지 줄어들때 이펙트.
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * 10);
    }

    public void IncreaseGuage()
    {
        if (guageValue >= maxGuageValue || RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.START)
            return;

        // 충전 이펙트
        PlayRecoveryEffect();

        guageValue += 1f;
        if (guageValue > maxGuageValue)
            guageValue = maxGuageValue;

        slider.value = guageValue / maxGuageValue;
    }

    public void IncreaseGuageOnChargeParts()
    {
        if (guageValue >= maxGuageValue || RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.START)
            return;

        // 충전 이펙트
        PlayRecoveryEffect();

        guageValue += 1f + RunCarLogic.self.SkillChargePartsRecoveryValue;
        if (guageValue > maxGuageValue)
            guageValue = maxGuageValue;

        slider.value = guageValue / maxGuageValue;
    }

    public void ChargeByPitin(float value)
    {
        // 충전 이펙트
        PlayRecoveryEffect();

        StartCoroutine("TaskChargeByPitin", value);
    }
    
    /// <summary>
    /// The target is the current value plus 30% of the maximum plus value times the maximum,
    /// capped: with max 100, a value of 40 and value 0.2 it is 90. The gauge eases toward it each
    /// frame and snaps once within 0.1; scaled delta time stalls it while time is stopped.
    /// </summary>
    IEnumerator TaskChargeByPitin(float value)
    {
        float chargeMax = guageValue + maxGuageValue * 0.3f + maxGuageValue * value;
        if (chargeMax > maxGuageValue)
            chargeMax = maxGuageValue;

        while (true)
        {
            guageValue = Mathf.Lerp(guageValue, chargeMax, Time.deltaTime * 10);
            slider.value = guageValue / maxGuageValue;

            if (chargeMax - guageValue < 0.1f)
            {
                guageValue = chargeMax;
                break;
            }

            yield return 0;
        }
    }

    public void ChargeByRush(float rewardRate)
    {
        // 충전 이펙트
        PlayRecoveryEffect();

        StartCoroutine("TaskChargeByRush", rewardRate);
    }

    /// <summary>
    /// Adds rewardRate of the maximum, capped, and uses unscaled delta time so the fill keeps
    /// moving while game time is slowed or stopped.
    /// </summary>
    IEnumerator TaskChargeByRush(float rewardRate)
    {
        float chargeMax = guageValue + (maxGuageValue * rewardRate);

        if (chargeMax > maxGuageValue)
            chargeMax = maxGuageValue;

        while (true)
        {
            guageValue = Mathf.Lerp(guageValue, chargeMax, Time.unscaledDeltaTime * 10);
            slider.value = guageValue / maxGuageValue;

            if (chargeMax - guageValue < 0.1f)
            {
                guageValue = chargeMax;
                break;
            }

            yield return 0;
        }
    }

    public void DecreaseGuage()
    {
        if (AppGlobal.self.nodieForTest)
            return;

        // Boosting cuts the loss. boostStep 2 gives subRate 1 - 0.2 - 0.2 = 0.6, so at runLevel 3
        // a hit costs (10 + 6) * 0.6 = 9.6.
        float subRate = 1f;
        if (RunMainLogic.self.boostStep > 0)
        {
            subRate -= 0.2f + (RunMainLogic.self.boostStep / 10f);
        }

        guageValue -= (10 + RunMainLogic.self.runLevel * 2) * subRate;
        if (guageValue <= 0)
        {
            guageValue = 0;
            slider.value = 0;
            RunMainLogic.self.GamePreOver();
        }
        else
        {
            slider.value = guageValue / maxGuageValue;
        }
    }

    public void DecreaseGuageAuto()
    {
        if (AppGlobal.self.nodieForTest)
            return;

        // Each tick costs the global amount plus 0.01 per run level, so runLevel 5 takes 0.05 more
        // per tick.
        guageValue -= AppGlobal.self.BATTERY_CONSUME_MOUNT + RunMainLogic.self.runLevel * 0.01f;
        if (guageValue <= 0)
        {
            guageValue = 0;
            slider.value = 0;
            RunMainLogic.self.GamePreOver();
        }
        else
        {
            slider.value = guageValue / maxGuageValue;
        }
    }

    public void GameStart()
    {
        // The bonus is added onto the current maximum, so every call raises it again.
        maxGuageValue += RunCarLogic.self.EnhancedPartsValue;
        guageValue = maxGuageValue;
        StartCoroutine("TaskGuageCharge");
    }

    public void ContinuePlay()
    {
        guageValue = maxGuageValue;
        slider.value = 1f;
    }

    /// <summary>
    /// Twenty frames of 0.05 (i runs 0 to 95 by 5) add 1.0 to the slider. The drain clock then
    /// restarts, so no ticks are owed for the fill time.
    /// </summary>
    IEnumerator TaskGuageCharge()
    {
        for (int i = 0; i < 100; i+=5)
        {
            slider.value += 0.05f;
            yield return 0;
        }

        lastTime = Time.time;
    }
    
    //튜토리얼용도로 연출을 해주는함수.
    public void SetActiveTweenScaleForTutorial(bool isActive)
    {
        tweenScaleForTutorial.enabled = isActive;

        if(isActive)
        {
            tweenScaleForTutorial.PlayForward();
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    void PlayRecoveryEffect()
    {
        // Stopping first restarts the two-second window on each charge instead of stacking runs.
        StopCoroutine("TaskPlayRecoveryEffect");
        StartCoroutine("TaskPlayRecoveryEffect");
    }

    IEnumerator TaskPlayRecoveryEffect()
    {
        goRecoveryEffect.SetActive(true);

        // Dividing by the time scale keeps the particles at their authored on-screen speed, and
        // scaling the wait keeps it near two real seconds. At scale 0.5 the speed doubles and the
        // wait is one scaled second.
        particleRecovery1.playbackSpeed = (Time.timeScale <= 0f) ? oriParticle1Speed : oriParticle1Speed / Time.timeScale;
        particleRecovery2.playbackSpeed = (Time.timeScale <= 0f) ? oriParticle2Speed : oriParticle2Speed / Time.timeScale;

        particleRecovery1.Play();
        particleRecovery2.Play();

        yield return new WaitForSeconds(2f * Time.timeScale);

        particleRecovery1.Stop();
        particleRecovery1.Clear();
        particleRecovery2.Stop();
        particleRecovery2.Clear();

        goRecoveryEffect.SetActive(false);
    }
}
