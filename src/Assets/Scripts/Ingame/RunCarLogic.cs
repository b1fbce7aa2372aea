/*
 * Drives the player's car during a run: it loads the chosen car model, moves it between three
 * lanes, and turns what lies ahead into pickups, hazards, event triggers and pit stops. Each
 * FixedUpdate first counts down the timed shield, magnetic and charge-parts items, then runs one
 * of two collision handlers chosen in Awake: a tutorial handler, or the normal handler, which
 * splits into a wider sweep while the magnetic item is active. Collisions are found with forward
 * raycasts rather than physics triggers, and each hit is routed by the GameObject's name.
 * RunMainLogic calls the SetStatus methods as the game state changes, while the caller drives
 * UpdateRun each frame to move the car, add distance and refresh the speed and score displays.
 * Score, counters and gauges live in RunMainLogic, AppGlobal and the gauge windows, which this
 * class updates in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RunCarLogic : MonoBehaviour
{
    /// <summary>
    /// Static handle to the one active instance, assigned in Awake; other scripts reach the car
    /// through it.
    /// </summary>
    public static RunCarLogic self;

    /// <summary>
    /// Base gold per coin before the coin skill bonus; CalcGoldPerCoin adds a truncated percentage
    /// of it.
    /// </summary>
    public readonly int GOLD_PER_COIN = 1;
    /// <summary>
    /// Base score per bolt before the bolt skill bonus and the run's score multiplier; see
    /// CalcBoltScore.
    /// </summary>
    public readonly int BOLT_SCORE = 100;

    public readonly float KLAXON_COOLTIME = 10.0f;	

    /// <summary>
    /// Base length of the forward collision ray; the speed term below is added on top of it each
    /// physics step.
    /// </summary>
    public readonly float RAYCAST_DIST = 0.5f;
    /// <summary>
    /// Extra ray length per 100 units of speed, so faster cars look further ahead; for example,
    /// speed 40 gives 0.5 + 0.4 * 5.5 = 2.7.
    /// </summary>
    public readonly float RAYCAST_INC_DIST_BY_SPEED = 5.5f;

    /// <summary>
    /// Value stored in enhancedPartsValue when an enhanced-parts item is used at game pre-start;
    /// otherwise the stored value is 0.
    /// </summary>
    public readonly int ITEM_ENHANCED_PARTS_VALUE = 5;
    /// <summary>
    /// Added to the maximum speed when an enhanced-speed item is used; Start consumes the item
    /// before SpeedMax is computed.
    /// </summary>
    public readonly float ITEM_ENHANCED_SPEED_VALUE = 5.0f;

    public readonly int INGAME_ITEM_SHIELD_PROTECT_COUNT;
    /// <summary>
    /// Base seconds for each timed item; SetActiveShield, SetActiveMagnetic and
    /// SetActiveChargeParts add the matching skill's value2 to these.
    /// </summary>
    public readonly float INGAME_ITEM_SHIELD_DURATION = 5.0f;
    public readonly float INGAME_ITEM_MAGNETIC_DURATION = 5.0f;
	public readonly float INGAME_ITEM_CHARGE_PARTS_DURATION = 5.0f;

    /// <summary>
    /// Inspector-assigned HUD windows; the three part gauges are also picked from by
    /// UseChargeParts, which compares their GaugeValue.
    /// </summary>
    public SpeedWindowLogic speedWindowLogic;
    public BatteryGuageWindowLogic batteryGuageWindowLogic;
    public MotorGuageWindowLogic motorGuageWindowLogic;
    public TireGuageWindowLogic tireGuageWindowLogic;
    public BoosterGuageWindowLogic boosterGuageWindowLogic;
    public CoinGuageWindowLogic coinGuageWindowLogic;
    
    public ScoreWindowLogic scoreWindowLogic;

    /// <summary>
    /// SmoothFollow is found on the main camera's parent and CameraEffectLogic on the main camera
    /// itself, both in Awake.
    /// </summary>
    public CameraTargetLogic cameraTargetLogic;
    SmoothFollow smoothFollowCamera;
    CameraEffectLogic cameraEffect;

    public HudBTMLogic hudBoosterLogic;
    public HudBTMLogic2 hudScoreLogic;

    /// <summary>
    /// Path follower on this GameObject; Start, SetCar and SetStatusGameStart each fetch it, and
    /// the Speed setter needs it before it is first used.
    /// </summary>
    private PathMove pathMove;

    /// <summary>
    /// Lane anchors: ChangeTrack reparents controller to one of these three, so controller.parent
    /// is the only record of the current lane.
    /// </summary>
    public Transform pivotL;
    public Transform pivotR;
    public Transform pivotC;
    public Transform normalTracker;
    /// <summary>
    /// Origin and direction of every collision and klaxon ray; its forward and right axes also set
    /// the magnetic sweep directions.
    /// </summary>
    public Transform raycaster;
    /// <summary>
    /// Holds the instantiated car model; UpdateRun eases its local x to produce the lane-change
    /// bounce.
    /// </summary>
    public Transform controller;
    public GameObject realCar;
    public CarLogic realCarLogic;
    public Animation realCarAni;
    public Transform realCarTr;
    public GameObject objectDalligoResultWindow;

	/// <summary>
	/// Signature shared by CheckCollision and CheckCollisionForTutorial, so FixedUpdate can call
	/// whichever is current.
	/// </summary>
	public delegate void delegateCheckCollision();
	/// <summary>
	/// Set in Awake from the tutorial flag and replaced by SetStatusTutorialFinish; FixedUpdate
	/// calls it every physics step.
	/// </summary>
	delegateCheckCollision onCheckCollision;

    public GameObject cameraPosition;

    /// <summary>
    /// Raw maximum speed; reads go through SpeedMax, which scales it by slowValue.
    /// </summary>
    private float speedMax = 45;
    public float SpeedMax
    {
        // The slow factor is applied on every read and is never stored, so with 45 and a slowValue
        // of 0.5 callers see 22.5, and setting slowValue back to 1 restores 45.
        get { return speedMax * slowValue; }
        set { speedMax = value; }
    }

    private float speed = 0;
    public float Speed
    {
        // Every write is also pushed to PathMove, so assigning Speed directly is how the car's
        // travel speed changes.
        set
        {
            speed = value;
            pathMove.ChangeSpeedByOut(speed);
        }

        get { return speed; }
    }

    /// <summary>
    /// Sideways offset that a lane change starts from, relative to the new pivot; positive when
    /// moving left and negative when moving right.
    /// </summary>
    readonly float bouncLimit = 0.9f;
    /// <summary>
    /// Overshoot target the controller eases toward after a lane change, before bouncePos snaps
    /// back to 0.
    /// </summary>
    readonly float bouncTilt = 0.2f;

    float speedMin;

    public float SpeedMin
    {
        get { return speedMin; }
    }

    /// <summary>
    /// Current x target that UpdateRun lerps the controller toward; ChangeTrack sets it to plus or
    /// minus bouncTilt and UpdateRun zeroes it once reached.
    /// </summary>
    float bouncePos;
    /// <summary>
    /// When nonzero, UpdateRun adds a second, time-based lerp toward this x.
    /// </summary>
    float spinPos;

    private float durablity;

    public GameObject prefabTrapBreak;
    public GameObject prefabEventBreak;
    public GameObject prefabEventBreak2;
    public GameObject prefabEventBreak3;

    [HideInInspector]
    public GameObject objectMagneticPoint;

    /// <summary>
    /// Distance covered since the last pit stop: UpdateRun adds Speed * deltaTime and
    /// SetStatusPitin resets it to 0.
    /// </summary>
    [HideInInspector]
    public float distance;

    /// <summary>
    /// True only while the car actually races; when false, UpdateRun will not restart the run
    /// animation and ChangeTrack plays only the steering animation without moving lanes.
    /// </summary>
    private bool running = false;

    /// <summary>
    /// Seconds left on the shield; it only ticks down while GameState is START.
    /// </summary>
    private float shieldDuration;
    /// <summary>
    /// Hits the shield can still absorb; UseShield ends the shield when this reaches zero.
    /// </summary>
    private int curShieldProtectCount;
    private bool activeShield;
    public bool ActiveShield { get { return activeShield; } }

    private float magneticDuration;
    private bool activeMagnetic;
    public bool ActiveMagnetic { get { return activeMagnetic; } }

	private float chargePartsDuration;
	private bool activeChargeParts;
	public bool ActiveChargeParts { get { return activeChargeParts; } }

	private GameObject objectLightForLens;
	private GameObject objectSnowEffect;

    private Vector3 posJump = new Vector3(0.0f, 2.0f, 0.0f);
    private GameObject objectBalloon;

    private float balloonTargetPosX;

    /// <summary>
    /// Multiplier applied to SpeedMax on every read; 1 means no slowdown.
    /// </summary>
    private float slowValue = 1.0f;
    public float SlowValue
    {
        set { slowValue = value; }
    }

    public float SkillCoinAmountRate
    {
        // Skill values are stored as whole percentages, so a value1 of 20 gives a rate of 0.2,
        // which is a 20% bonus.
        get { return dicCurSkillInfo[SKILL_TYPE.COIN_AMOUNT].value1 * 0.01f; }
    }

    public float SkillBoltAmountRate
    {
        get { return dicCurSkillInfo[SKILL_TYPE.BOLT_AMOUNT].value1 * 0.01f; }
    }

    public int SkillBoosterDuration
    {
        // These getters index dicCurSkillInfo directly, so a skill type that SetSkillInfo failed
        // to load makes the read throw KeyNotFoundException.
        get { return dicCurSkillInfo[SKILL_TYPE.BOOSTER_DURATION].value1; }
    }

    public int SkillKlaxonCooltime
    {
        get { return dicCurSkillInfo[SKILL_TYPE.KLAXON_COOLTIME].value1; }
    }

	public int SkillChargePartsRecoveryValue
	{
		// The charge-parts skill packs two numbers: value1 is read here, and value2 is the extra
		// duration in seconds.
		get { return dicCurSkillInfo[SKILL_TYPE.CHARGE_PARTS].value1; }
	}

	public int SkillChargePartsDuration
	{
		get { return dicCurSkillInfo[SKILL_TYPE.CHARGE_PARTS].value2; }
	}

    public float SkillMagneticRange
    {
        // Extra ray length per 100 units of speed while magnetic;
        // CheckCollisionWithItemsOnMagnetic adds it to RAYCAST_INC_DIST_BY_SPEED.
        get { return dicCurSkillInfo[SKILL_TYPE.MAGNETIC].value1; }
    }

    public int SkillMagneticDuration
    {
        get { return dicCurSkillInfo[SKILL_TYPE.MAGNETIC].value2; }
    }

    public int SkillShieldProtectCount
    {
        // Number of hits one shield absorbs; SetActiveShield copies it into curShieldProtectCount
        // each time the shield turns on.
        get { return dicCurSkillInfo[SKILL_TYPE.SHIELD].value1; }
    }

    public int SkillShieldDuration
    {
        get { return dicCurSkillInfo[SKILL_TYPE.SHIELD].value2; }
    }

    /// <summary>
    /// Current skill row per SKILL_TYPE for the player's current grades, filled by SetSkillInfo
    /// during Awake.
    /// </summary>
    private Dictionary<SKILL_TYPE, SkillInfo> dicCurSkillInfo = null;

    private int enhancedPartsValue;
    public int EnhancedPartsValue { get { return enhancedPartsValue; } }

    private float enhancedSpeedValue;
    public float EnhancedSpeedValue { get { return enhancedSpeedValue; } }

    // Use this for initialization
    void Awake()
    {
        // The singleton is set before anything else so other scripts' Start methods can already
        // use RunCarLogic.self.
        self = this;

		// The tutorial handler knows the tutorial trigger names and ignores bombs, clouds and the
		// magnetic split; SetStatusTutorialFinish switches to the normal handler later.
		if (AppGlobal.self.IsPlayTutorial())
		{
			onCheckCollision = new delegateCheckCollision(CheckCollisionForTutorial);
		}
		else
		{
			onCheckCollision = new delegateCheckCollision(CheckCollision);
		}

		// Must run before any skill getter is used, because every getter indexes dicCurSkillInfo.
		SetSkillInfo();

        // Both lookups assume Camera.main exists and that its parent carries SmoothFollow; the
        // booster, pit and event methods use these without null checks.
        smoothFollowCamera = Camera.main.transform.parent.GetComponent<SmoothFollow>();
        cameraEffect = Camera.main.GetComponent<CameraEffectLogic>();
    }

    // Use this for initialization
    void Start()
    {
        // Consumed before any SpeedMax calculation, so EnhancedSpeedValue already holds 5 or 0
        // when it is added below or in SetCar.
        ApplyItemEnhancedSpeed();

        // 성장 모드 일떄 적용해야함
        if (RunMainLogic.self.RushMode == RunMainLogic.RUSH_MODE.PITIN)
        {
            // The last look is saved first because SetSelectCar is followed by an explicit
            // SetSelectCarLook restoring it.
            int lastSelectedLook = AppGlobal.self.SelectModelLast;
            AppGlobal.self.SetSelectCar(AppGlobal.self.MyCarID);
            AppGlobal.self.SetSelectCarLook(lastSelectedLook);

            SpeedMax = AppGlobal.self.GetCurSpeedGauge() + EnhancedSpeedValue;
        }

        pathMove = GetComponent<PathMove>();

		// GameObject.Find only returns active objects, so these must be active at Start;
		// SetStatusPitinReady and SetStatusTunnelOut later toggle the first two.
		objectLightForLens = GameObject.Find("Lens Light");
		objectSnowEffect = GameObject.Find("Snowfall");
        objectMagneticPoint = GameObject.Find("MagneticPoint");
    }

    void FixedUpdate()
    {
        UpdateIngameItemDuration();
        onCheckCollision();
    }

    /// <summary>
    /// Loads and attaches the car model for the given car index and grade, then sets the maximum
    /// speed for the current rush mode.
    /// </summary>
    public void SetCar(int index, int grade)
    {
        // Index and grade are joined as text with no separator, so index 3 with grade 2 loads
        // "car32" under that folder.
        var resourceName = "Dalligo/Car/car" + index.ToString() + grade.ToString();

        realCar = Instantiate(Resources.Load(resourceName), Vector3.zero, Quaternion.identity) as GameObject;
        // Parenting to controller makes the model follow lane changes and the bounce in UpdateRun.
        realCar.transform.parent = controller;

        realCarLogic = realCar.GetComponent<CarLogic>();
        realCarAni = realCar.GetComponent<Animation>();
        realCarTr = realCar.transform;

        // Must run after the model is instantiated, because SetMeterial finds the model's parts by
        // name across the scene.
        SetMeterial();

        pathMove = GetComponent<PathMove>();

        // Maximum mode sums the car's base speed gauge, its look's speed gauge for this grade, and
        // any enhanced-speed bonus; other modes use the current speed gauge plus the bonus.
        if (RunMainLogic.self.RushMode == RunMainLogic.RUSH_MODE.MAXIMUM)
        {
            SpeedMax = AppGlobal.self.GetCarSpeedGauge(index) + AppGlobal.self.GetCarLookSpeedGauge(index, grade) + EnhancedSpeedValue;

            batteryGuageWindowLogic.SetGuageForMaximum(index, grade);
            motorGuageWindowLogic.SetGuageForMaximum(index, grade);
            tireGuageWindowLogic.SetGuageForMaximum(index, grade);
        }
        else
        {
            SpeedMax = AppGlobal.self.GetCurSpeedGauge() + EnhancedSpeedValue;
        }
    }

    /// <summary>
    /// Refills dicCurSkillInfo with one SkillInfo for every SKILL_TYPE value, at the player's
    /// current grade for that skill.
    /// </summary>
    private bool SetSkillInfo()
    {
        // Reuses the existing dictionary when called again, so old entries never mix with new
        // ones.
        if (dicCurSkillInfo != null)
        {
            dicCurSkillInfo.Clear();
        }
        else
        {
            dicCurSkillInfo = new Dictionary<SKILL_TYPE, SkillInfo>();
        }

        SkillInfo skillInfo = null;

        foreach (SKILL_TYPE type in System.Enum.GetValues(typeof(SKILL_TYPE)))
        {
            skillInfo = AppGlobal.self.GetSkillInfo(type, AppGlobal.self.GetCurSkillGrade(type));

            // Stops at the first skill type with no data and returns false. Types already added
            // stay in the dictionary and later types are missing, so their getters would throw.
            if (skillInfo == null)
            {
                return false;
            }

            // Dictionary.Add would throw on a duplicate key; the Clear above keeps repeated calls
            // from causing that.
            dicCurSkillInfo.Add(type, skillInfo);
        }

        return true;
    }

    /// <summary>
    /// Gives the car's body, accessory and four tires one shared toon shader, the body's main
    /// texture and a shadow ramp texture loaded from Resources.
    /// </summary>
    private void SetMeterial()
    {
        var cartoonShadowMap = Resources.Load("AppGlobal/SugiyamaToonShadow") as Texture;

        var objectBody = GameObject.Find("Body");
        // The body's texture is read from sharedMaterial before any shader is swapped, and that
        // single texture is then applied to every part. If no Body object is found it stays null.
        var body_MainTex = objectBody ? objectBody.GetComponent<Renderer>().sharedMaterial.GetTexture("_MainTex") : null;

        if (objectBody)
        {
            // Reading Renderer.material makes a per-renderer copy of the material, so these
            // changes stay on this car instance and leave the shared asset unchanged.
            objectBody.GetComponent<Renderer>().material.shader = Shader.Find("Sugiyama/Toon/Auto");
            objectBody.GetComponent<Renderer>().material.SetTexture("_MainTex", body_MainTex);
            objectBody.GetComponent<Renderer>().material.SetTexture("_ShadowSampler", cartoonShadowMap);
        }

        // Each lookup is done by name across the whole scene and is skipped when the part is
        // missing, so a model without an accessory or a tire still loads.
        var objectAcc = GameObject.Find("acc");

        if (objectAcc)
        {
            objectAcc.GetComponent<Renderer>().material.shader = Shader.Find("Sugiyama/Toon/Auto");
            objectAcc.GetComponent<Renderer>().material.SetTexture("_MainTex", body_MainTex);
            objectAcc.GetComponent<Renderer>().material.SetTexture("_ShadowSampler", cartoonShadowMap);
        }

        var objectTire_FL = GameObject.Find("Tire_FL");
        
        if (objectTire_FL)
        {
            objectTire_FL.GetComponent<Renderer>().material.shader = Shader.Find("Sugiyama/Toon/Auto");
            objectTire_FL.GetComponent<Renderer>().material.SetTexture("_MainTex", body_MainTex);
            objectTire_FL.GetComponent<Renderer>().material.SetTexture("_ShadowSampler", cartoonShadowMap);
        }

        var objectTire_FR = GameObject.Find("Tire_FR");
        
        if (objectTire_FR)
        {
            objectTire_FR.GetComponent<Renderer>().material.shader = Shader.Find("Sugiyama/Toon/Auto");
            objectTire_FR.GetComponent<Renderer>().material.SetTexture("_MainTex", body_MainTex);
            objectTire_FR.GetComponent<Renderer>().material.SetTexture("_ShadowSampler", cartoonShadowMap);
        }

        var objectTire_RL = GameObject.Find("Tire_RL");
        
        if (objectTire_RL)
        {
            objectTire_RL.GetComponent<Renderer>().material.shader = Shader.Find("Sugiyama/Toon/Auto");
            objectTire_RL.GetComponent<Renderer>().material.SetTexture("_MainTex", body_MainTex);
            objectTire_RL.GetComponent<Renderer>().material.SetTexture("_ShadowSampler", cartoonShadowMap);
        }

        var objectTire_RR = GameObject.Find("Tire_RR");
        
        if (objectTire_RR)
        {
            objectTire_RR.GetComponent<Renderer>().material.shader = Shader.Find("Sugiyama/Toon/Auto");
            objectTire_RR.GetComponent<Renderer>().material.SetTexture("_MainTex", body_MainTex);
            objectTire_RR.GetComponent<Renderer>().material.SetTexture("_ShadowSampler", cartoonShadowMap);
        }
    }

    /// <summary>
    /// Points PathMove at the next path; moveToPath is set first so that SetPath sees the value for
    /// this call.
    /// </summary>
    public void SetPath(PathManager nextPath, bool moveToPath = true)
    {
        pathMove.moveToPath = moveToPath;
        pathMove.SetPath(nextPath);
    }

    /// <summary>
    /// Booster visuals only: the car effect, the camera wind and a camera follow flag. Speed
    /// changes are handled elsewhere.
    /// </summary>
    public void UseBooster()
    {
        realCarLogic.ActiveBooster(true);
        cameraEffect.ActiveWind(true);
        smoothFollowCamera.UseBooster = true;
    }

    public void StopBooster()
    {
        realCarLogic.ActiveBooster(false);
        cameraEffect.ActiveWind(false);
        smoothFollowCamera.UseBooster = false;
    }

    /// <summary>
    /// Sweeps 30 units ahead on layer 10 and clears every listed hazard the ray passes through,
    /// giving score for each one.
    /// </summary>
    public void UseKlaxon()
    {
        // Each trap-type hit gets its break effect 0.15 s after the previous one, so three traps
        // burst at 0, 0.15 and 0.30 s instead of all at once.
        float deleyTime = 0f;
        int layerMask = (1 << 10);

        RaycastHit[] hitted = Physics.RaycastAll(raycaster.position, raycaster.forward, 30.0f, layerMask);
        int addScore = 0;
        foreach (RaycastHit h in hitted)
        {
            var trHit = h.transform;
            switch (trHit.name)
            {
                case "Bomb":
                    // Every cleared hazard is worth 10000 times the run's score multiplier, so
                    // with a multiplier of 2, clearing three traps adds 60000.
                    addScore += 10000 * RunMainLogic.self.scoreMultiple;
                    RunMainLogic.self.breakTrapCount++;
                    // Hidden by scaling to zero rather than destroyed. Bombs and clouds get no
                    // break effect, only the score and the count.
                    h.transform.localScale = Vector3.zero;
                    break;
                case "Cloud":
                    addScore += 10000 * RunMainLogic.self.scoreMultiple;
                    RunMainLogic.self.breakTrapCount++;
                    h.transform.localScale = Vector3.zero;
                    break;
                case "Trap0":
                case "Trap1":
                case "TrapTutorial":
                case "item_signal01a":
                case "item_signal01c":
                case "item_signal01d":
                case "item_signal02a":
                case "item_signal02b":
                    addScore += 10000 * RunMainLogic.self.scoreMultiple;
                    StartCoroutine(TrapBreakEffectByKlaxon(h.transform, deleyTime));
                    deleyTime += 0.15f;
                    RunMainLogic.self.breakTrapCount++;
                    h.transform.localScale = Vector3.zero;
                    break;
            }
        }

        // The score popup is shown only when something was cleared; it is placed on the first ray
        // hit and shows the total for this press.
        if (addScore > 0)
        {
            hudScoreLogic.GetComponent<HudBTMLogic2>().hudObject.GetComponent<UILabel>().text = addScore.ToString();

            hudScoreLogic.Add(hitted[0].transform);
            RunMainLogic.self.scoreBreak += addScore;
        }
    }

    /// <summary>
    /// Moves the car one lane left (dir &lt; 0) or right (dir &gt; 0). It stops at the outer lanes
    /// and goes through the center lane when crossing.
    /// </summary>
    public void ChangeTrack(int dir, bool force = false)
    {
        // Lane changes are ignored during ready, pit and event states unless force is true.
        if (RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.READY
            || RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.PITIN
            || RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.PITIN_READY
            || RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.EVENT)
        {
            if (!force)
            {
                return;
            }
        }

        // Before the run starts, only the steering animation plays; the lane and the controller
        // stay as they are.
        if (!running)
        {
            if (dir < 0)
            {
                realCarLogic.CarMoveLeft();
            }
            else if (dir > 0)
            {
                realCarLogic.CarMoveRight();
            }
            return;
        }

        if (dir < 0)
        {
            float startPosX = 0f;

            // Already in the leftmost lane, so there is nothing to do; no sound and no animation.
            if (controller.parent == pivotL)
            {
                return;
            }

            // From the right lane a left move ends in the center, and from the center it ends on
            // the left; there is no direct right-to-left jump.
            if (controller.parent == pivotR)
            {
                controller.parent = pivotC;
                startPosX = bouncLimit;
                bouncePos = -bouncTilt;
                balloonTargetPosX = 0f;
            }
            else
            {
                controller.parent = pivotL;
                startPosX = bouncLimit;
                bouncePos = -bouncTilt;
                balloonTargetPosX = -1.11f;
            }

            // The controller starts 0.9 to the right of its new pivot, and UpdateRun then eases it
            // past center to -0.2 before settling at 0, which gives the swing of the lane change.
            controller.localPosition = new Vector3(startPosX, controller.localPosition.y, 0f);

            SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 2);
            realCarLogic.CarMoveLeft();
            // Tilts the steering HUD toward the turn; right turns use the opposite sign.
            SteeringWindowLogic.self.ToRotationZ = 0.1f;
        }
        else if (dir > 0)
        {
            float startPosX = 0f;

            // Already in the rightmost lane, so nothing happens.
            if (controller.parent == pivotR)
            {
                return;
            }

            if (controller.parent == pivotL)
            {
                controller.parent = pivotC;
                startPosX = -bouncLimit;
                bouncePos = bouncTilt;
                balloonTargetPosX = 0f;
            }
            else
            {
                controller.parent = pivotR;
                startPosX = -bouncLimit;
                bouncePos = bouncTilt;
                balloonTargetPosX = 1.11f;
            }

            controller.localPosition = new Vector3(startPosX, controller.localPosition.y, 0f);

            SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 2);
            realCarLogic.CarMoveRight();
            SteeringWindowLogic.self.ToRotationZ = -0.1f;
        }
    }

    /// <summary>
    /// Bolt score with the skill bonus truncated to an integer, then scaled by the run multiplier:
    /// a 20% skill and a multiplier of 2 give (100 + 20) * 2 = 240.
    /// </summary>
    private int CalcBoltScore()
    {
        return (BOLT_SCORE + (int)(BOLT_SCORE * SkillBoltAmountRate)) * RunMainLogic.self.scoreMultiple;
    }

    /// <summary>
    /// Gold per coin; because the bonus is truncated from a base of 1, it adds nothing below a
    /// skill value of 100, and 150 gives 1 + 1 = 2.
    /// </summary>
    private int CalcGoldPerCoin()
    {
        return GOLD_PER_COIN + (int)(GOLD_PER_COIN * SkillCoinAmountRate);
    }

    /// <summary>
    /// Prepares a continued run: restarts the ready animation and the gauges, and clears hazards
    /// ahead so the car does not crash straight away.
    /// </summary>
    public void SetStatusContinuePlay()
    {
        realCarAni.Play("ready");

        batteryGuageWindowLogic.ContinuePlay();
        motorGuageWindowLogic.ContinuePlay();
        tireGuageWindowLogic.ContinuePlay();
        boosterGuageWindowLogic.ContinuePlay();

        float deleyTime = 0f;
        int layerMask = (1 << 10);

        // Same 30-unit layer-10 sweep as UseKlaxon, but it gives no score, adds no break count and
        // shows no HUD popup.
        RaycastHit[] hitted = Physics.RaycastAll(raycaster.position, raycaster.forward, 30.0f, layerMask);
        foreach (RaycastHit h in hitted)
        {
            switch (h.transform.name)
            {
                case "Bomb":
                case "Cloud":
                    h.transform.localScale = Vector3.zero;
                    break;
                case "Trap0":
                case "Trap1":
                case "TrapTutorial":
                case "item_signal01a":
                case "item_signal01c":
                case "item_signal01d":
                case "item_signal02a":
                case "item_signal02b":
                    h.transform.localScale = Vector3.zero;

                    StartCoroutine(TrapBreakEffectByKlaxon(h.transform, deleyTime));
                    deleyTime += 0.15f;
                    break;
            }
        }
    }

    /// <summary>
    /// Called before the start: enhanced parts are consumed first, so enhancedPartsValue is already
    /// set when the gauges run their GameStart.
    /// </summary>
    public void SetStatusGamePreStart()
    {
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIORUN, 2);

        ApplyItemEnhancedParts();
        
        batteryGuageWindowLogic.GameStart();
        motorGuageWindowLogic.GameStart();
        tireGuageWindowLogic.GameStart();
        boosterGuageWindowLogic.GameStart();
    }

    /// <summary>
    /// Begins racing: running must be true before the start booster and path movement so that
    /// UpdateRun and ChangeTrack treat the car as moving.
    /// </summary>
    public void SetStatusGameStart()
    {
        running = true;

        ApplyItemStartBooster();

		// pathMove may still be null if neither Start nor SetCar has run yet, so it is fetched
		// here before GameStart is called on it.
		if (pathMove == null)
		{
			pathMove = GetComponent<PathMove>();
		}

        pathMove.GameStart();

        realCarLogic.CarStart();
        
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 0);

        // Started by name, so the delayed run sound can be stopped by that string name.
        StartCoroutine("TaskPostStartEffectCall");
    }

    /// <summary>
    /// Restart after a continue: unlike SetStatusGameStart it does not consume a start booster or
    /// restart PathMove.
    /// </summary>
    public void SetStatusGameStartByContinue()
    {
        running = true;

        realCarLogic.CarStart();
        
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 0);

        StartCoroutine("TaskPostStartEffectCall");
    }

    /// <summary>
    /// Plays the running loop 1.9 seconds after the start.
    /// </summary>
    IEnumerator TaskPostStartEffectCall()
    {
        yield return new WaitForSeconds(1.9f);

        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIORUN, 0);
    }

    public void SetStatusGameOver()
    {
        // Speed is set through the property, so PathMove also gets the near-zero value, and the
        // speed display is zeroed directly.
        Speed = 0.0001f;
        speedWindowLogic.Velocity = 0;

        boosterGuageWindowLogic.GameOver();
    }

    /// <summary>
    /// Start of the game-over sequence: clearing running stops lane changes, and all three timed
    /// items are ended, with their durations reset to zero.
    /// </summary>
    public void SetStatusPreOver()
    {
        running = false;
        
        realCarLogic.CarSpin("left_spin");

        SetActiveShield(false);
        SetActiveMagnetic(false);
		SetActiveChargeParts(false);

        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 3);
    }

    /// <summary>
    /// Brings the car back to the center lane before the pit. ChangeTrack is called without force,
    /// so it still applies its own state check.
    /// </summary>
    public void SetStatusPitinReady()
    {
        if (controller.parent == pivotL)
        {
            ChangeTrack(1);
        }
        else if (controller.parent == pivotR)
        {
            ChangeTrack(-1);
        }

        // These stay off during the pit and are turned on again by SetStatusTunnelOut.
        objectLightForLens.SetActive(false);
        objectSnowEffect.SetActive(false);

        smoothFollowCamera.cameraState = SmoothFollow.CAMERA_STATUS.STATE_PITINREADY;
    }

    /// <summary>
    /// Stops the car in the pit and resets the distance counter for the next stint.
    /// </summary>
    public void SetStatusPitin()
    {
        Speed = 0;
        running = false;
        
        distance = 0;

        if (MapWindowLogic.self)
        {
            MapWindowLogic.self.Pitin();
        }

        // Only the car's item visuals are hidden; the active flags stay set, so SetStatusPitout
        // can see which items to restore.
        if (ActiveShield)
        {
            realCarLogic.ActiveShield(false);
        }
        
        if (ActiveMagnetic)
        {
            realCarLogic.ActiveMagnetic(false);
        }

		if (ActiveChargeParts)
		{
			realCarLogic.ActiveChargeParts(false);
		}
        
        SoundLogic.self.Stop(SoundLogic.AUDIOKIND.AUDIORUN);
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOVOICE, 4);
    }

    public void SetStatusRecoveryOnPitin()
    {
        smoothFollowCamera.StartPitin();
        realCarLogic.Pitin();
    }

    /// <summary>
    /// Leaving the pit: each item still flagged active is turned on again through SetActive, which
    /// also refills its duration to the full base plus skill time.
    /// </summary>
    public void SetStatusPitout()
    {
		if (MapWindowLogic.self != null)
		{
			MapWindowLogic.self.Pitout();
		}

        if (ActiveShield)
        {
            SetActiveShield(true);
        }

        if (ActiveMagnetic)
        {
            SetActiveMagnetic(true);
        }

		if (ActiveChargeParts)
		{
			SetActiveChargeParts(true);
		}

        StartCoroutine("TaskPitout");
    }

    /// <summary>
    /// Timed pit exit: the booster is charged at 0 s, the car races again at 0.2 s, the car sound
    /// and stars start at 0.7 s and the voice plays at 1.2 s.
    /// </summary>
    IEnumerator TaskPitout()
    {
		boosterGuageWindowLogic.ChargeGuage();
		realCarLogic.AtachBooster(true);

        yield return new WaitForSeconds(0.1f);		
        yield return new WaitForSeconds(0.1f);

        running = true;

        smoothFollowCamera.StartPitout();
        
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIORUN, 0);
        
        yield return new WaitForSeconds(0.5f);
        
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 0);
        
        cameraEffect.ActiveStars(true);

        yield return new WaitForSeconds(0.5f);
        
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOVOICE, 0);
    }

    /// <summary>
    /// End of the pit tunnel: turns the lens light and snow back on, which SetStatusPitinReady had
    /// turned off, and ends the stars started in TaskPitout.
    /// </summary>
    public void SetStatusTunnelOut()
    {
		objectLightForLens.SetActive(true);
		objectSnowEffect.SetActive(true);

        cameraEffect.ActiveStars(false);

        smoothFollowCamera.StartPitoutEnd();
    }

    /// <summary>
    /// Entering an event hides the item visuals but keeps the flags, just as the pit does, so
    /// SetStatusEventOut can restore them.
    /// </summary>
    public void SetStatusEventIn()
    {
        if (ActiveShield)
        {
            realCarLogic.ActiveShield(false);
        }

        if (ActiveMagnetic)
        {
            realCarLogic.ActiveMagnetic(false);
        }

		if (ActiveChargeParts)
		{
			realCarLogic.ActiveChargeParts(false);
		}

        EventEffect();
    }

    /// <summary>
    /// Refills tire, motor and battery by the event window's success reward rate, reaching the
    /// gauges through their static handles rather than the fields here.
    /// </summary>
    public void SetStatusEventEnd()
    {
        TireGuageWindowLogic.self.ChargeByRush(DalligoEventWindowLogic.self.RewardRateSuccess);
        MotorGuageWindowLogic.self.ChargeByRush(DalligoEventWindowLogic.self.RewardRateSuccess);
        BatteryGuageWindowLogic.self.ChargeByRush(DalligoEventWindowLogic.self.RewardRateSuccess);
    }

    /// <summary>
    /// Restores the flagged items with full durations and puts the car back into its run animation.
    /// </summary>
    public void SetStatusEventOut()
    {
        if (ActiveShield)
        {
            SetActiveShield(true);
        }

        if (ActiveMagnetic)
        {
            SetActiveMagnetic(true);
        }

		if (ActiveChargeParts)
		{
			SetActiveChargeParts(true);
		}

        realCarLogic.CarRun();
    }

    /// <summary>
    /// Tutorial step: charges and attaches a booster, as picking up a wing does when boosting is
    /// automatic.
    /// </summary>
    public void SetStatusTutorialBoosterStep3()
    {
        boosterGuageWindowLogic.ChargeGuage();
        realCarLogic.AtachBooster(true);
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOVOICE, 7);
        hudBoosterLogic.Add();
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 3);
    }

    /// <summary>
    /// Tutorial step: recharges the booster and fires it at once, as a manual-boost wing pickup
    /// does.
    /// </summary>
    public void SetStatusTutorialBoosterStep6()
    {
        boosterGuageWindowLogic.ReChargeGuage();
        RunMainLogic.self.UseBooster();

        hudBoosterLogic.Add();
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 3);
    }

    /// <summary>
    /// From here on FixedUpdate uses the normal collision handler, including bombs, clouds and the
    /// magnetic sweep.
    /// </summary>
    public void SetStatusTutorialFinish()
    {
        onCheckCollision = new delegateCheckCollision(CheckCollision);
    }

    /// <summary>
    /// Per-frame run update: animation, wind effect, track hand-off, lane bounce, distance and
    /// score, and the HUD.
    /// </summary>
    public void UpdateRun()
    {
        if (!realCarAni.isPlaying && running == true)
        {
            realCarAni.Play("run");
        }

        // Wind shows at 80% of the current max speed or more; with SpeedMax 45 that is a speed of
        // 36 and above.
        float ratio = Speed / SpeedMax;
        if (ratio >= 0.8f)
        {
            realCarLogic.ActiveWind(true);
        }
        else
        {
            realCarLogic.ActiveWind(false);
        }

        // Within two points of the path's end, the track logic is asked to hand over to the next
        // track piece.
        if (pathMove.currentPoint >= pathMove.maxPoint - 2)
        {
            RunTrackLogic.self.ProcessTrackPassedByTrigger();
        }

        Vector3 p = controller.localPosition;
        // Each frame moves the controller 20% of the remaining gap toward bouncePos, so the offset
        // shrinks quickly at first and then more slowly.
        p.x = Mathf.Lerp(p.x, bouncePos, 0.2f);
        controller.localPosition = p;

        // Once the overshoot target is nearly reached, the target becomes 0, so the car settles
        // back to its pivot.
        if (Mathf.Abs(bouncePos - p.x) < 0.01f)
        {
            bouncePos = 0;
        }

        if (spinPos != 0)
        {
            Vector3 s = controller.localPosition;
            // The spin lerp is tied to deltaTime, so it runs at a steady rate whatever the frame
            // rate.
            s.x = Mathf.Lerp(s.x, spinPos, Time.deltaTime * 2.0f);
            controller.localPosition = s;
        }

        distance += Speed * Time.deltaTime;
        // Distance score grows with speed times the run multiplier, scaled by deltaTime so the
        // rate does not depend on frame rate.
        RunMainLogic.self.scoreDistance += Speed * RunMainLogic.self.scoreMultiple * Time.deltaTime;

        // Display value is Speed * 7.2 (a km/h conversion doubled), so a speed of 40 shows 288.
        float val = (3600 * Speed) / 1000 * 2;
        speedWindowLogic.Velocity = (int)val;

        scoreWindowLogic.UpdateScore((int)RunMainLogic.self.scoreDistance, RunMainLogic.self.scoreBolt, RunMainLogic.self.scoreEvent, RunMainLogic.self.scoreBreak);
    }

    /// <summary>
    /// Tutorial collision pass: a single forward ray whose reach grows with speed. It handles
    /// pickups, traps, tiles and events, plus the tutorial step triggers, and ignores bombs and
    /// clouds.
    /// </summary>
    private void CheckCollisionForTutorial()
    {
        int layerMask = (1 << 10);
        // Speed 40 gives 0.5 + 0.4 * 5.5 = 2.7 units of reach.
        float d = RAYCAST_DIST + (Speed / 100.0f) * RAYCAST_INC_DIST_BY_SPEED;
        
        RaycastHit[] hitted = Physics.RaycastAll(raycaster.position, raycaster.forward, d, layerMask);

        Transform trHit = null;
        foreach (RaycastHit h in hitted)
        {
            trHit = h.transform;
            switch (trHit.name)
            {
                case "Bolt0":
                case "Bolt1":
                case "Bolt2":
                    {					
                        GetBolt(trHit);
                        break;
                    }
                case "Coin0":
                    {					
                        GetCoin(trHit);
                        break;
                    }
                case "Wing":
                    {
                        GetBooster(trHit);
                        break;
                    }
                case "Battery":
                    {					
                        GetBattery(trHit);
                        break;
                    }
                case "Tire":
                    {					
                        GetTire(trHit);
                        break;
                    }
                case "Motor":
                    {		
                        GetMotor(trHit);
                        break;
                    }
			    case "RandomBox":
				    {
                           GetRandomBox(trHit);
                           break;
                    }                
                case "Trap0":
                case "Trap1":
                case "item_signal02a":
                case "item_signal02b":
                case "item_signal01a":
                case "item_signal01c":
                case "item_signal01d":
                    {
                        CollideTrap(trHit);
                        break;
                    }
                case "special_tile0":
                    {
                        CollideBlueBlock(trHit);
                        break;
                    }
                case "special_tile1":
                    {
                        CollideRedBlock(trHit);
                        break;
                    }
                case "EventReady":
                    {
                        trHit.localScale = Vector3.zero;
                        RunMainLogic.self.EventReady();
						
                        break;
                    }			
                // Drift strength grows with speed: speed 40 gives 0.5, and 80 gives 1.
                case "DriftLeft":
                    {
                        trHit.localScale = Vector3.zero;

                        var driftStrength = Speed / 80;
                        realCarLogic.CarDriftLeft(driftStrength);
						
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 1);
                        RunMainLogic.self.EventIn();
                        break;
                    }
                case "DriftRight":
                    {
                        trHit.localScale = Vector3.zero;
                        
                        var driftStrength = Speed / 80;
                        realCarLogic.CarDriftRight(driftStrength);
						
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 1);
                        RunMainLogic.self.EventIn();
                        break;
                    }
                case "HillUp":
                    {
                        trHit.localScale = Vector3.zero;
						
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 1);
                        RunMainLogic.self.EventIn();
                        break;
                    }
                case "HillDown":
                    {
                        trHit.localScale = Vector3.zero;
						
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 1);
                        RunMainLogic.self.EventIn();
                        break;
                    }
                case "DriftOut":
                // Both exit triggers end the event in the same way and mark it as passed.
                case "HillOut":
                    {
                        trHit.localScale = Vector3.zero;
                        
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 4);

                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, 13);

                        RunMainLogic.self.EventOut();
                        RunMainLogic.self.eventPass = true;
                        break;
                    }
                case "EventEnd":
                    {
                        trHit.localScale = Vector3.zero;
						
                        RunMainLogic.self.EventEnd();
                        break;
                    }
                // This trigger calls the tutorial pit step and plays the event burst; the normal
                // handlers do the same.
                case "PitinReady":
                    {
                        trHit.localScale = Vector3.zero;
                        
                        EventEffect();

						RunMainLogic.self.TutorialPitin1();
                        break;
                    }
                case "Pitin":
                    {
                        trHit.localScale = Vector3.zero;
                        
                        RunMainLogic.self.PitinReady();
                        break;
                    }
                case "TunnelOut":
                    {
                        trHit.localScale = Vector3.zero;
						
                        RunMainLogic.self.TunnelOut();
                        break;
                    }
				// Each tutorial trigger is hidden and then moves RunMainLogic to the matching
				// tutorial step, once per trigger object.
				case "TutorialBooster1":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialBooster1();
						break;
					}
				case "TutorialWing":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialBooster2();
						break;
					}
				case "TutorialBooster4":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialBooster4();
						break;
					}
				case "TutorialBooster5":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialBooster5();
						break;
					}
				case "TutorialWing2":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialBooster6();
						break;
					}
				case "TutorialBooster7":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialBooster7();
						break;
					}
				case "TutorialBooster9":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialBooster9();
						break;
					}
				case "TutorialEnergy1":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialEnergy1();
						break;
					}
				case "TutorialEvent1":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialEvent1();
						break;
					}
				case "TutorialEvent2":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialEvent2();
						break;
					}
				case "TutorialEvent4":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialEvent4();
						break;
					}
				case "TutorialEvent6":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialEvent6();
						break;
					}
				case "TutorialHurdleAndKlaxon1":
					{
						trHit.localScale = Vector3.zero;
						RunMainLogic.self.TutorialHurdleAndKlaxon1();
						break;
					}
            }
        }
    }

    /// <summary>
    /// Normal collision entry: while magnetic, hazards are checked on the plain forward ray and
    /// pickups on a longer three-ray fan; otherwise one ray handles everything.
    /// </summary>
    private void CheckCollision()
    {
        if (activeMagnetic)
        {
            CheckCollisionWithHurdlesOnMagnetic();
            CheckCollisionWithItemsOnMagnetic();
        }
        else
        {
            CheckCollisionWithObjects();
        }
    }

    /// <summary>
    /// One forward ray per physics step; everything on layer 10 within reach is handled by name,
    /// and names not listed are ignored.
    /// </summary>
    private void CheckCollisionWithObjects()
    {
        int layerMask = (1 << 10);
        float d = RAYCAST_DIST + (Speed / 100.0f) * RAYCAST_INC_DIST_BY_SPEED;
        
        RaycastHit[] hitted = Physics.RaycastAll(raycaster.position, raycaster.forward, d, layerMask);

        Transform trHit = null;
        foreach (RaycastHit h in hitted)
        {
            trHit = h.transform;
            switch (trHit.name)
            {
                case "Bolt0":
                case "Bolt1":
                case "Bolt2":
                    {					
                        GetBolt(trHit);
                        break;
                    }
                case "Coin0":
                    {					
                        GetCoin(trHit);
                        break;
                    }
                case "Wing":
                    {
                        GetBooster(trHit);
                        break;
                    }
                case "Battery":
                    {					
                        GetBattery(trHit);
                        break;
                    }
                case "Tire":
                    {					
                        GetTire(trHit);
                        break;
                    }
                case "Motor":
                    {		
                        GetMotor(trHit);
                        break;
                    }
			    case "RandomBox":
				    {
                           GetRandomBox(trHit);
                           break;
                    }		
                // Bombs are not stopped by the shield; see GetBomb.
                case "Bomb":
                    {
                        GetBomb(trHit);
                        break;
                    }
                case "Cloud":
                    {
                        GetCloud(trHit);
                        break;
                    }
                case "Trap0":
                case "Trap1":
                case "item_signal02a":
                case "item_signal02b":
                case "item_signal01a":
                case "item_signal01c":
                case "item_signal01d":
                    {
                        CollideTrap(trHit);
                        break;
                    }
                case "special_tile0":
                    {
                        CollideBlueBlock(trHit);
                        break;
                    }
                case "special_tile1":
                    {
                        CollideRedBlock(trHit);
                        break;
                    }
                case "EventReady":
                    {
                        trHit.localScale = Vector3.zero;
                        RunMainLogic.self.EventReady();

                        break;
                    }          		
                case "DriftLeft":
                    {
                        trHit.localScale = Vector3.zero;

                        var driftStrength = Speed / 80;
                        realCarLogic.CarDriftLeft(driftStrength);
						
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 1);
                        RunMainLogic.self.EventIn();
                        break;
                    }
                case "DriftRight":
                    {
                        trHit.localScale = Vector3.zero;
                        
                        var driftStrength = Speed / 80;
                        realCarLogic.CarDriftRight(driftStrength);
						
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 1);
                        RunMainLogic.self.EventIn();
                        break;
                    }
                case "HillUp":
                    {
                        trHit.localScale = Vector3.zero;
						
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 1);
                        RunMainLogic.self.EventIn();
                        break;
                    }
                case "HillDown":
                    {
                        trHit.localScale = Vector3.zero;

                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 1);
                        RunMainLogic.self.EventIn();
                        break;
                    }
                case "DriftOut":
                case "HillOut":
                    {
                        trHit.localScale = Vector3.zero;
                        
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 4);

                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, 13);
                        RunMainLogic.self.EventOut();
                        RunMainLogic.self.eventPass = true;
                        break;
                    }
                case "EventEnd":
                    {
                        trHit.localScale = Vector3.zero;
						
                        RunMainLogic.self.EventEnd();
                        break;
                    }
                case "PitinReady":
                    {
                        trHit.localScale = Vector3.zero;
                        
                        EventEffect();

                        RunMainLogic.self.TutorialPitin1();
                        break;
                    }
                case "Pitin":
                    {
                        trHit.localScale = Vector3.zero;
                        
                        RunMainLogic.self.PitinReady();
                        break;
                    }
                case "TunnelOut":
                    {
                        trHit.localScale = Vector3.zero;
						
                        RunMainLogic.self.TunnelOut();
                        break;
                    }
            }
        }		
    }

    /// <summary>
    /// Hazards and event triggers only, on the plain forward ray with no magnetic range bonus, so
    /// the magnetic item does not pull traps in from further away.
    /// </summary>
    private void CheckCollisionWithHurdlesOnMagnetic()
    {
        int layerMask = (1 << 10);
        float d = RAYCAST_DIST + (Speed / 100.0f) * RAYCAST_INC_DIST_BY_SPEED;
        
        RaycastHit[] hitted = Physics.RaycastAll(raycaster.position, raycaster.forward, d, layerMask);

        Transform trHit = null;
        foreach (RaycastHit h in hitted)
        {
            trHit = h.transform;
            switch (trHit.name)
            {
                case "Bomb":
                    {
                        GetBomb(trHit);
                        break;
                    }
                case "Cloud":
                    {
                        GetCloud(trHit);
                        break;
                    }
                case "Trap0":
                case "Trap1":
                case "item_signal02a":
                case "item_signal02b":
                case "item_signal01a":
                case "item_signal01c":
                case "item_signal01d":
                    {
                        CollideTrap(trHit);
                        break;
                    }
                case "special_tile0":
                    {
                        CollideBlueBlock(trHit);
                        break;
                    }
                case "special_tile1":
                    {
                        CollideRedBlock(trHit);
                        break;
                    }
                case "EventReady":
                    {
                        trHit.localScale = Vector3.zero;
                        RunMainLogic.self.EventReady();

                        break;
                    }         		
                case "DriftLeft":
                    {
                        trHit.localScale = Vector3.zero;

                        var driftStrength = Speed / 80;
                        realCarLogic.CarDriftLeft(driftStrength);
						
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 1);
                        RunMainLogic.self.EventIn();
                        break;
                    }
                case "DriftRight":
                    {
                        trHit.localScale = Vector3.zero;
                        
                        var driftStrength = Speed / 80;
                        realCarLogic.CarDriftRight(driftStrength);
						
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 1);
                        RunMainLogic.self.EventIn();
                        break;
                    }
                case "HillUp":
                    {
                        trHit.localScale = Vector3.zero;
						
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 1);
                        RunMainLogic.self.EventIn();
                        break;
                    }
                case "HillDown":
                    {
                        trHit.localScale = Vector3.zero;
						
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 1);
                        RunMainLogic.self.EventIn();
                        break;
                    }
                case "DriftOut":
                case "HillOut":
                    {
                        trHit.localScale = Vector3.zero;
                        
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 4);
                        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, 13);

                        RunMainLogic.self.EventOut();
                        RunMainLogic.self.eventPass = true;
                        break;
                    }
                case "EventEnd":
                    {
                        trHit.localScale = Vector3.zero;
						
                        RunMainLogic.self.EventEnd();
                        break;
                    }
                case "PitinReady":
                    {
                        trHit.localScale = Vector3.zero;
                        
                        EventEffect();

                        RunMainLogic.self.TutorialPitin1();
                        break;
                    }
                case "Pitin":
                    {
                        trHit.localScale = Vector3.zero;

                        RunMainLogic.self.PitinReady();
                        break;
                    }
                case "TunnelOut":
                    {
                        trHit.localScale = Vector3.zero;
						
                        RunMainLogic.self.TunnelOut();
                        break;
                    }
            }
        }		
    }

    /// <summary>
    /// Pickup sweep while magnetic: three rays (straight ahead and about 13.5 degrees to each side)
    /// reaching further ahead by the magnetic skill range.
    /// </summary>
    private void CheckCollisionWithItemsOnMagnetic()
    {
        int layerMask = (1 << 10);
        // With speed 40 and a skill range of 3: 0.5 + 0.4 * (5.5 + 3) = 3.9 units, compared with
        // 2.7 without magnetic.
        float d = RAYCAST_DIST + (Speed / 100.0f) * (RAYCAST_INC_DIST_BY_SPEED + SkillMagneticRange);

        // Slerp at 0.15 between forward and right turns the ray 0.15 of 90 degrees, which is 13.5
        // degrees, toward each side.
        Vector3[] rayDirs = new Vector3[]{ Vector3.Normalize(Vector3.Slerp(raycaster.forward, raycaster.right, 0.15f))
                                         , Vector3.Normalize(Vector3.Slerp(raycaster.forward, -raycaster.right, 0.15f))
                                         , raycaster.forward
                                         };

        Transform trHit = null;
        for (int i = 0; i < 3; ++i)
        {
            RaycastHit[] hitted = Physics.RaycastAll(raycaster.position, rayDirs[i], d, layerMask);

            foreach (RaycastHit h in hitted)
            {
                trHit = h.transform;
                switch (trHit.name)
                {
                    case "Bolt0":
                    case "Bolt1":
                    case "Bolt2":
                        {					
                            GetBolt(trHit);
                            break;
                        }
                    case "Coin0":
                        {					
                            GetCoin(trHit);
                            break;
                        }
                    case "Wing":
                        {
                            GetBooster(trHit);
                            break;
                        }
                    case "Battery":
                        {					
                            GetBattery(trHit);
                            break;
                        }
                    case "Tire":
                        {					
                            GetTire(trHit);
                            break;
                        }
                    case "Motor":
                        {		
                            GetMotor(trHit);
                            break;
                        }
			        case "RandomBox":
				        {
                            GetRandomBox(trHit);
                            break;
                        }
                }
            }		
        }
    }

    /// <summary>
    /// Break burst for a trap the car hit: it is attached to the car, so it moves with it, and it
    /// is destroyed after half a second.
    /// </summary>
    private void TrapBreakEffect()
    {
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 1);

        GameObject effectBrokenTrap = (GameObject)Instantiate(prefabTrapBreak);
        effectBrokenTrap.transform.parent = realCarTr;
        effectBrokenTrap.transform.localPosition = prefabTrapBreak.transform.localPosition;
        effectBrokenTrap.transform.localRotation = prefabTrapBreak.transform.localRotation;
        Destroy(effectBrokenTrap, 0.5f);
    }

    /// <summary>
    /// Break burst for a trap cleared by the klaxon or a continue: after the given delay it is
    /// placed at the trap's world position without a parent, so it stays where the trap was.
    /// </summary>
    private IEnumerator TrapBreakEffectByKlaxon(Transform trapTransform, float delay)
    {
        yield return new WaitForSeconds(delay);

        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 1);

        GameObject effectBrokenTrap = (GameObject)Instantiate(prefabTrapBreak);
        effectBrokenTrap.transform.position = trapTransform.position;
        effectBrokenTrap.transform.localRotation = prefabTrapBreak.transform.localRotation;
        
        Destroy(effectBrokenTrap, 0.5f);
    }

    /// <summary>
    /// Burst attached to the car for event entry and pit-ready triggers, with a sound; EventEffect2
    /// and EventEffect3 below are silent versions used for the tiles.
    /// </summary>
    private void EventEffect()
    {
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 7);

        GameObject effect = (GameObject)Instantiate(prefabEventBreak);
        effect.transform.parent = realCarTr;
        effect.transform.localPosition = prefabEventBreak.transform.localPosition;
        effect.transform.localRotation = prefabEventBreak.transform.localRotation;
        Destroy(effect, 0.5f);
    }

    private void EventEffect2()
    {
        GameObject effect = (GameObject)Instantiate(prefabEventBreak2);
        effect.transform.parent = realCarTr;
        effect.transform.localPosition = prefabEventBreak2.transform.localPosition;
        effect.transform.localRotation = prefabEventBreak2.transform.localRotation;
        Destroy(effect, 0.5f);
    }

    private void EventEffect3()
    {
        GameObject effect = (GameObject)Instantiate(prefabEventBreak3);
        effect.transform.parent = realCarTr;
        effect.transform.localPosition = prefabEventBreak3.transform.localPosition;
        effect.transform.localRotation = prefabEventBreak3.transform.localRotation;
        Destroy(effect, 0.5f);
    }

    /// <summary>
    /// Removes the booster from the car and also stops the camera wind; AtachBoosterEffect only
    /// reattaches it to the car.
    /// </summary>
    public void DetachBoosterEffect()
    {
		realCarLogic.AtachBooster(false);
		cameraEffect.ActiveWind(false);
    }

    public void AtachBoosterEffect()
    {
		realCarLogic.AtachBooster(true);
    }

    public void PlayBoosterStartEffect(int boosterLv)
    {
        realCarLogic.ActiveBoosterStartEffect(boosterLv);
    }

    /// <summary>
    /// Uses one stored start booster, if any: the gauge is charged, the booster attached and fired,
    /// and the mission count updated.
    /// </summary>
    private void ApplyItemStartBooster()
    {
        if (AppGlobal.self.MySBooster > 0)
        {
            AppGlobal.self.MySBooster--;

            boosterGuageWindowLogic.ChargeGuage();
            realCarLogic.AtachBooster(true);
            RunMainLogic.self.UseBooster();
            boosterGuageWindowLogic.UseBooster();

            RunMainLogic.self.SetMissionCountInGame(MISSION_TYPE.USE_START_BOOSTER, 1);
        }
    }

    /// <summary>
    /// Uses one enhanced-parts item if owned; otherwise the value is explicitly reset to 0, so a
    /// value from an earlier run never carries over.
    /// </summary>
    private void ApplyItemEnhancedParts()
    {
        if (AppGlobal.self.EnhancedParts > 0)
        {
            AppGlobal.self.EnhancedParts--;

            enhancedPartsValue = ITEM_ENHANCED_PARTS_VALUE;

            RunMainLogic.self.SetMissionCountInGame(MISSION_TYPE.USE_ENHANCED_PARTS, 1);
        }
        else
        {
            enhancedPartsValue = 0;
        }
    }

    /// <summary>
    /// Same pattern for enhanced speed: one item gives +5 max speed for this run, otherwise 0.
    /// </summary>
    private void ApplyItemEnhancedSpeed()
    {
        if (AppGlobal.self.EnhancedSpeed > 0)
        {
            AppGlobal.self.EnhancedSpeed--;

            enhancedSpeedValue = ITEM_ENHANCED_SPEED_VALUE;

            RunMainLogic.self.SetMissionCountInGame(MISSION_TYPE.USE_ENHANCED_SPEED, 1);
        }
        else
        {
            enhancedSpeedValue = 0.0f;
        }
    }

    /// <summary>
    /// Turning the shield on always refills both the hit count and the timer; turning it off zeroes
    /// both.
    /// </summary>
    public void SetActiveShield(bool isActive)
    {
        activeShield = isActive;

        realCarLogic.ActiveShield(isActive);

        if (isActive == true)
        {
            curShieldProtectCount = SkillShieldProtectCount;
            // Lasts the base 5 seconds plus the skill's value2, so a skill of 3 gives 8 seconds,
            // counted only while GameState is START.
            shieldDuration = INGAME_ITEM_SHIELD_DURATION + SkillShieldDuration;
        }
        else
        {
            curShieldProtectCount = 0;
            shieldDuration = 0;
        }
    }

    /// <summary>
    /// Uses up one absorbed hit. With a protect count of 2, the first hit leaves 1 and keeps the
    /// shield, and the second ends it. A count of 0 or less ends it on the first hit.
    /// </summary>
    public void UseShield()
    {
        curShieldProtectCount--;
        
        if (curShieldProtectCount <= 0)
        {
            curShieldProtectCount = 0;
            SetActiveShield(false);
        }
    }

    public void SetActiveMagnetic(bool isActive)
    {
        activeMagnetic = isActive;

        realCarLogic.ActiveMagnetic(isActive);

        if (isActive == true)
        {
            // Base 5 seconds plus the magnetic skill's value2; calling it again while active
            // restarts the full time.
            magneticDuration = INGAME_ITEM_MAGNETIC_DURATION + SkillMagneticDuration;
        }
        else
        {
            magneticDuration = 0;
        }
    }

	public void SetActiveChargeParts(bool isActive)
	{
		activeChargeParts = isActive;
		
		realCarLogic.ActiveChargeParts(isActive);
		
		if (isActive == true)
		{
			chargePartsDuration = INGAME_ITEM_CHARGE_PARTS_DURATION + SkillChargePartsDuration;
		}
		else
		{
			chargePartsDuration = 0;
		}
	}

	/// <summary>
	/// Sends a part pickup to whichever of battery, motor or tire is lowest. On a tie the tire
	/// wins, and battery wins over motor.
	/// </summary>
	public void UseChargeParts()
	{
		// Example: battery 30, motor 50, tire 30 gives battery <= motor, then tire <= battery, so
		// the tire is raised.
		if (batteryGuageWindowLogic.GaugeValue <= motorGuageWindowLogic.GaugeValue) // battery guage is the lowest.
		{
			if (tireGuageWindowLogic.GaugeValue <= batteryGuageWindowLogic.GaugeValue) // tire guage is also the lowest.
			{
				tireGuageWindowLogic.IncreaseGuageOnChargeParts();
			}
			else // battery guage is the lowest.
			{
				batteryGuageWindowLogic.IncreaseGuageOnChargeParts();
			}
		}
		else // motor guage is the lowest.
		{
			// Example: battery 40, motor 20, tire 60 gives motor as lower than battery and tire
			// not <= motor, so the motor is raised.
			if (tireGuageWindowLogic.GaugeValue <= motorGuageWindowLogic.GaugeValue) // tire guage is also the lowest.
			{
				tireGuageWindowLogic.IncreaseGuageOnChargeParts();
			}
			else // motor gauege lowest.
			{
				motorGuageWindowLogic.IncreaseGuageOnChargeParts();
			}
		}
	}

    /// <summary>
    /// Random.Range with integers excludes the upper bound, so this picks one of INGAME_ITEM values
    /// 0, 1 or 2 with equal odds.
    /// </summary>
    public void ApplyRandomBox()
    {
        var idItem = (INGAME_ITEM)Random.Range(0, 3);

        switch (idItem)
        {
            case INGAME_ITEM.CHARGE_PARTS:
                RunMainLogic.self.SetMissionCountInGame(MISSION_TYPE.GET_CHARGE_PARTS, 1);
				SetActiveChargeParts(true);
				break;
			case INGAME_ITEM.MAGNETIC:
                RunMainLogic.self.SetMissionCountInGame(MISSION_TYPE.GET_MAGNETIC, 1);
                SetActiveMagnetic(true);
				break;
            case INGAME_ITEM.SHIELD:
                RunMainLogic.self.SetMissionCountInGame(MISSION_TYPE.GET_SHIELD, 1);
                SetActiveShield(true);
                break;
        } 
    }

    /// <summary>
    /// Counts down the timed items only while GameState is START, so pit, event and ready phases
    /// pause them.
    /// </summary>
    private void UpdateIngameItemDuration()
    {
        if (RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.START)
        {
            return;
        }

        if (activeShield == true)
        {
            // Each item ends on the step its timer reaches zero or below, through its
            // SetActive(false), which also hides the car visual.
            shieldDuration -= Time.deltaTime;
            
            if (shieldDuration <= 0)
            {
                SetActiveShield(false);
            }
        }

        if (activeMagnetic == true)
        {
            magneticDuration -= Time.deltaTime;
            
            if (magneticDuration <= 0)
            {
                SetActiveMagnetic(false);
            }
        }

		if (activeChargeParts == true)
		{
			chargePartsDuration -= Time.deltaTime;
			
			if (chargePartsDuration <= 0)
			{
				SetActiveChargeParts(false);
			}
		}
    }

    /// <summary>
    /// Bolt pickup: hides the bolt, adds the multiplied and skill-boosted bolt score, and counts it
    /// for the result and the missions.
    /// </summary>
    private void GetBolt(Transform trHit)
    {
        trHit.localScale = Vector3.zero;
        realCarLogic.ActiveItemEffect();
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOBOLT, 0);
        RunMainLogic.self.scoreBolt += CalcBoltScore();

		AppGlobal.self.resultBolt++;

        RunMainLogic.self.SetMissionCountInGame(MISSION_TYPE.GET_BOLT, 1);
        RunMainLogic.self.UdpateIngameMission(RunMainLogic.INGAME_MISSION_TYPE.BOLT);
    }

    /// <summary>
    /// Coin pickup adds gold to the run result; it adds no score.
    /// </summary>
    private void GetCoin(Transform trHit)
    {
        trHit.localScale = Vector3.zero;
        realCarLogic.ActiveCoinEffect();
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCOIN, 0);
        
        AppGlobal.self.resultCoin += CalcGoldPerCoin();

        RunMainLogic.self.SetMissionCountInGame(MISSION_TYPE.GET_COIN, 1);
        RunMainLogic.self.UdpateIngameMission(RunMainLogic.INGAME_MISSION_TYPE.COIN);
    }

    /// <summary>
    /// With charge parts active, the pickup raises the lowest of the three gauges instead of the
    /// battery, though the mission still counts a battery.
    /// </summary>
    private void GetBattery(Transform trHit)
    {
        trHit.localScale = Vector3.zero;
        realCarLogic.ActiveEnergyEffect();
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 0);

		if (activeChargeParts)
		{
			UseChargeParts();
		}
		else
		{
			batteryGuageWindowLogic.IncreaseGuage();
		}

        RunMainLogic.self.SetMissionCountInGame(MISSION_TYPE.GET_BATTERY, 1);
    }

    private void GetTire(Transform trHit)
    {
        trHit.localScale = Vector3.zero;
        realCarLogic.ActiveEnergyEffect();
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 0);

		if (activeChargeParts)
		{
			UseChargeParts();
		}
		else
		{
			tireGuageWindowLogic.IncreaseGuage();
		}

        RunMainLogic.self.SetMissionCountInGame(MISSION_TYPE.GET_TIRE, 1);
    }

    private void GetMotor(Transform trHit)
    {
        trHit.localScale = Vector3.zero;
        realCarLogic.ActiveEnergyEffect();
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 0);

		if (activeChargeParts)
		{
			UseChargeParts();
		}
		else
		{
			motorGuageWindowLogic.IncreaseGuage();
		}
        
        RunMainLogic.self.SetMissionCountInGame(MISSION_TYPE.GET_MOTOR, 1);
    }

    /// <summary>
    /// Wing pickup: with manual boost the booster is recharged and fired at once; otherwise it is
    /// charged and attached for later use.
    /// </summary>
    private void GetBooster(Transform trHit)
    {
        trHit.localScale = Vector3.zero;
		if (RunMainLogic.self.manualBoost)
		{
			boosterGuageWindowLogic.ReChargeGuage();
			RunMainLogic.self.UseBooster();
		}
		else
		{
	        boosterGuageWindowLogic.ChargeGuage();

	        realCarLogic.AtachBooster(true);
	        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOVOICE, 7);
		}

        hudBoosterLogic.Add();
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 3);
    }

    /// <summary>
    /// Bombs play a camera cloud effect and check neither the shield nor the gauges.
    /// </summary>
    private void GetBomb(Transform trHit)
    {
        trHit.localScale = Vector3.zero;
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 2);

        cameraEffect.ActiveEruptionCloud();
    }

    /// <summary>
    /// A cloud hit uses one shield charge if the shield is up; otherwise it plays the car's cloud
    /// effect.
    /// </summary>
    private void GetCloud(Transform trHit)
    {
        trHit.localScale = Vector3.zero;
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 4);

        if (ActiveShield)
        {
            UseShield();
        }
        else
        {
            realCarLogic.ActiveCloud();
        }
    }

    private void GetRandomBox(Transform trHit)
    {
        trHit.localScale = Vector3.zero;
        SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 3);

        // The first random box in pit-in mode also shows a guide tooltip until that guide is
        // marked complete.
        if (RunMainLogic.self.RushMode == RunMainLogic.RUSH_MODE.PITIN && !AppGlobal.self.IsCompleteGuide(GUIDE_TYPE.RANDOMBOX))
        {
            DalligoTooltipWindowLogic.self.ShowRandomBoxGuide();
        }

        ApplyRandomBox();
    }

    /// <summary>
    /// Trap hit: the shield absorbs it, otherwise the battery drops, the car plays damage and the
    /// camera shakes. The break burst plays either way.
    /// </summary>
    private void CollideTrap(Transform trHit)
    {
        trHit.localScale = Vector3.zero;

        if (ActiveShield)
        {
            UseShield();
        }
        else
        {
            batteryGuageWindowLogic.DecreaseGuage();

            realCarLogic.CarDamage(trHit);

            cameraPosition.GetComponent<ShakeCamera>().DoShake(0.15f, 0.01f);
        }

        TrapBreakEffect();
    }

    /// <summary>
    /// Blue and red tiles only set flags on the event window, which decides what they mean for the
    /// event result.
    /// </summary>
    private void CollideBlueBlock(Transform trHit)
    {
        trHit.localScale = Vector3.zero;
        DalligoEventWindowLogic.self.IsCollisionBlue = true;
        EventEffect2();
    }

    private void CollideRedBlock(Transform trHit)
    {
        trHit.localScale = Vector3.zero;
        DalligoEventWindowLogic.self.IsCollisionRed = true;
        EventEffect3();
    }
}
