/*
 * Drives the car's visual feedback: it plays car animations and switches particle, trail and
 * booster-wing effects on and off when game logic calls it. Start instantiates the long-lived
 * effects under the Chassis object and finds scene objects by name, leaving most of them inactive,
 * so the other methods depend on Start having run. Short effects are spawned and destroyed on
 * timers, and coroutines turn dust and damage off after a delay. Booster visuals follow
 * RunMainLogic.self.boostStep, and the confusion cloud shares its on/off flag and start time with
 * RunMainLogic.self.
 */
using UnityEngine;
using System.Collections;

public class CarLogic : MonoBehaviour 
{
	public GameObject prefabCoinEffect;			//	코인 파티클
	public GameObject prefabItemEffect;			//	아이템 파티클
	public GameObject prefabEnergyEffect;		//	에너지 파티클
	public GameObject[] prefabBoosterStartEffect;//	부스터 시작시 파티클
	public GameObject prefabBoosterWingL;		//	부스터 파티클(날개 좌측)
	public GameObject prefabBoosterWingR;		//	부스터 파티클(날개 우측)
	public GameObject prefabBoosterEffect;		//	부스터 파티클
	public GameObject prefabBoosterRear;		//	부스터 파티클(후방)
	public GameObject prefabDust;				//	먼지 파티클
	public GameObject prefabDemage;				//	파손 파티클
	public GameObject prefabWingL;				//	날개 파티클(좌측)
	public GameObject prefabWingR;				//	날개 파티클(우측)
	public GameObject prefabCloud;				//	분진 파티클
	public GameObject prefabCarWind;			//	자동차 바람 파티클
	public GameObject prefabShadow;				//	그림자 파티클
	public GameObject prefabTrail;				//	타이어 자국 파티클
	public GameObject prefabShield;				//	실드 파티클
	public GameObject prefabMagnetic;			//	자석 파티클
	public GameObject prefabChargeParts;		//	파츠 충전 파티클
	public GameObject prefabPitinBreak;			//	변신 폭발 파티클
	public GameObject prefabPitinAssem;

	private GameObject objectBoosterWing1L;		//	부스터 날개 1단계 좌
	private GameObject objectBoosterWing1R;		//	부스터 날개 1단계 우
	private GameObject objectBoosterWing2L;		//	부스터 날개 2단계 좌
	private GameObject objectBoosterWing2R;		//	부스터 날개 2단계 우
	private GameObject objectBoosterWing3L;		//	부스터 날개 3단계 좌
	private GameObject objectBoosterWing3R;		//	부스터 날개 3단계 우

	private GameObject objectBoosterEffect2;	//	부스터 이펙트 2단계
	private GameObject objectBoosterEffect3;	//	부스터 이펙트 3단계
	private GameObject objectDust;				//	먼지
	private GameObject objectDemage;			//	파손
	private GameObject objectWingL;				//	좌측 날개
	private GameObject objectWingR;				//	우측 날개
	private GameObject objectCloud;				//	분진
	private GameObject objectCarWind;			//	자동차 바람(속도 이펙트)
	private GameObject objectTrail;				//	타이어 자국
	private GameObject objectBoosterRear;		//	부스터 이펙트(리어)
	private GameObject objectShield;			//	실드
	private GameObject objectMagnetic;			//	자석
	private GameObject objectChargeParts;		//	파츠 충전

	private Transform transformWingL;
	private Transform transformWingR;
	private Transform transformChassis;
	
	private Light mainLight;
	private Shader diffuseShader;

	private GameObject objectBody;
	private GameObject objectShassis;
	private GameObject objectShakeCamera;

	private Animation carAni;
	
	void Awake()
	{
		// Cached in Awake so the Animation component is ready before other objects' Start methods
		// call into this car.
		carAni = GetComponent<Animation>();
	}

	void Start () 
	{
		// GameObject.Find returns only active objects, so these names must exist and be active in
		// the scene when Start runs.
		objectBody = GameObject.Find("Body");
		objectShassis = GameObject.Find("Chassis");

		transformChassis = objectShassis.transform;

		// The shadow is not kept in a field and stays on the chassis for the car's lifetime.
		GameObject shadow = Instantiate(prefabShadow) as GameObject;
		shadow.transform.parent = transformChassis;
		shadow.transform.localPosition = prefabShadow.transform.localPosition;

		objectDust = Instantiate(prefabDust) as GameObject;
		objectDust.transform.parent = transformChassis;
		objectDust.transform.localPosition = Vector3.zero;
		objectDust.SetActive(false);

		objectCarWind = Instantiate(prefabCarWind) as GameObject;
		objectCarWind.transform.parent = transformChassis;
		objectCarWind.transform.localPosition = Vector3.zero;
		objectCarWind.SetActive(false);

		// The damage effect keeps the prefab's active state. ActiveDamage toggles it later.
		objectDemage = Instantiate(prefabDemage) as GameObject;
		objectDemage.transform.parent = transformChassis;

		objectTrail = Instantiate(prefabTrail) as GameObject;
		objectTrail.transform.parent = transformChassis;
		objectTrail.transform.localPosition = prefabTrail.transform.localPosition;
		objectTrail.SetActive(false);

		GameObject boosterEffect = Instantiate(prefabBoosterEffect) as GameObject;
		boosterEffect.transform.parent = transformChassis;
		boosterEffect.transform.localPosition = Vector3.zero;
		
		// Found by name after the booster effect is created and before being hidden, because Find
		// cannot see inactive objects.
		objectBoosterEffect2 = GameObject.Find("BoosterEffect2");
		objectBoosterEffect3 = GameObject.Find("BoosterEffect3");

		objectBoosterEffect2.SetActive(false);
		objectBoosterEffect3.SetActive(false);

		transformWingL = GameObject.Find("wing_L_N_point").transform;
		// The wing particles are parented to the wing anchor transforms, so they follow them.
		objectWingL = Instantiate(prefabBoosterWingL) as GameObject;
		objectWingL.transform.parent = transformWingL;
		objectWingL.transform.localPosition = Vector3.zero;
		objectWingL.transform.localRotation = Quaternion.identity;
		
		// Three wing stages per side are found and hidden. The booster methods show the stage that
		// matches the current boost step.
		objectBoosterWing1L = GameObject.Find("booster1L");
		objectBoosterWing2L = GameObject.Find("booster2L");
		objectBoosterWing3L = GameObject.Find("booster3L");
		
		objectBoosterWing1L.SetActive(false);
		objectBoosterWing2L.SetActive(false);
		objectBoosterWing3L.SetActive(false);
		
		transformWingR = GameObject.Find("wing_R_N_point").transform;
		objectWingR = Instantiate(prefabBoosterWingR) as GameObject;
		objectWingR.transform.parent = transformWingR;
		objectWingR.transform.localPosition = Vector3.zero;
		objectWingR.transform.localRotation = Quaternion.identity;

		objectBoosterWing1R = GameObject.Find("booster1R");
		objectBoosterWing2R = GameObject.Find("booster2R");
		objectBoosterWing3R = GameObject.Find("booster3R");

		objectBoosterWing1R.SetActive(false);
		objectBoosterWing2R.SetActive(false);
		objectBoosterWing3R.SetActive(false);
		
		objectShield = Instantiate(prefabShield) as GameObject;
		objectShield.transform.parent = transformChassis;
		objectShield.transform.localPosition = prefabShield.transform.localPosition;
		objectShield.SetActive(false);

		objectMagnetic = Instantiate(prefabMagnetic) as GameObject;
		objectMagnetic.transform.parent = transformChassis;
		objectMagnetic.transform.localPosition = prefabMagnetic.transform.localPosition;
		objectMagnetic.SetActive(false);

		objectChargeParts = Instantiate(prefabChargeParts) as GameObject;
		objectChargeParts.transform.parent = transformChassis;
		objectChargeParts.transform.localPosition = prefabChargeParts.transform.localPosition;
		objectChargeParts.SetActive(false);

		// This object carries the ShakeCamera used by the pit-in sequence.
		objectShakeCamera = GameObject.Find("CameraPositionParent");

		// Set once here. Drifts instead set their animation speed on every call from the frequency
		// argument.
		carAni["left_move"].speed = 2;
		carAni["right_move"].speed = 2;

		mainLight = GameObject.Find("Main Light").GetComponent<Light>();
		diffuseShader = Shader.Find("Mobile/Diffuse");
	}

	/// <summary>
	/// Ends the confusion cloud once 3 + 0.5 × runLevel seconds have passed since the last
	/// ActiveCloud call; at run level 4 that is 5 seconds. Clearing confuseControl lets the next
	/// ActiveCloud spawn a new cloud.
	/// </summary>
	void Update () 
	{
		float confuseTime = 3f + RunMainLogic.self.runLevel * 0.5f;

		if(RunMainLogic.self.confuseControl && Time.time - RunMainLogic.self.confuseControlTime >= confuseTime)
		{
			RunMainLogic.self.confuseControl = false;
			Destroy(objectCloud);
		}
	}
	
	/// <summary>
	/// Each movement action plays an animation, turns the dust on and starts a named coroutine that
	/// turns it off after a delay.
	/// </summary>
	public void CarStart()
	{
		carAni.Play("start");
		
		ActiveDust(true);
		
		// Each call starts its own timer, so overlapping actions leave several pending, and the
		// first to finish switches the dust off.
		StartCoroutine("TaskDustStopCall", 2f);
	}
	
	public void CarRun()
	{
		carAni.Play("run");
	}
	
	public void CarStop()
	{
		carAni.Play("stop");
		
		ActiveDust(true);
		
		StartCoroutine("TaskDustStopCall", 5f);
	}
	
	public void CarDamage(Transform parent)
	{
		carAni.Play("damage");
		ActiveDamage(true);
		
		StartCoroutine("TaskDemageStopCall", 2f);
	}

	/// <summary>
	/// frequency scales both the animation speed and the dust time. Frequency 1.5 plays the drift
	/// 1.5 times faster and stops the dust after 3 / 1.5 = 2 seconds. Frequency 0 freezes the
	/// animation and gives an infinite wait.
	/// </summary>
	public void CarDriftLeft(float frequency)
	{
		carAni["left_drift"].speed = frequency;
		carAni.Play("left_drift");
		ActiveDust(true);
		
		StartCoroutine("TaskDustStopCall", 3f / frequency);
	}

	public void CarDriftRight(float frequency)
	{
		carAni["right_drift"].speed = frequency;
		carAni.Play("right_drift");
		ActiveDust(true);

		StartCoroutine("TaskDustStopCall", 3f / frequency);
	}

	public void CarMoveLeft()
	{
		carAni.Play("left_move");

		ActiveDust(true);

		StartCoroutine("TaskDustStopCall", 1.2f);
	}

	public void CarMoveRight()
	{
		carAni.Play("right_move");

		ActiveDust(true);

		StartCoroutine("TaskDustStopCall", 1.2f);
	}

	/// <summary>
	/// These toggles call SetActive only when the state changes, so repeating the same value does
	/// nothing.
	/// </summary>
	public void ActiveDust(bool active)
	{
		if(objectDust.activeSelf != active)
		{
			objectDust.SetActive(active);
		}
	}
	
	public void ActiveWind(bool active)
	{
		if(objectCarWind.activeSelf != active)
		{
			objectCarWind.SetActive(active);
		}
	}
	
	public void ActiveDamage(bool active)
	{
		if(objectDemage.activeSelf != active)
		{
			objectDemage.SetActive(active);
		}
	}
	
	public void ActiveShield(bool active)
	{
		if(objectShield.activeSelf != active)
		{
			objectShield.SetActive(active);
		}
	}

	public void ActiveMagnetic(bool active)
	{
		if(objectMagnetic.activeSelf != active)
		{
			objectMagnetic.SetActive(active);
		}
	}

	public void ActiveChargeParts(bool active)
	{
		if(objectChargeParts.activeSelf != active)
		{
			objectChargeParts.SetActive(active);
		}
	}

	/// <summary>
	/// Shows the visuals for RunMainLogic.self.boostStep and hides the previous step's wings.
	/// Passing false hides the trail and the stage 2 and 3 effects but leaves the wings as they
	/// are.
	/// </summary>
	public void ActiveBooster(bool active)
	{
		if(!active)
		{
			objectTrail.SetActive(false);
			
			objectBoosterEffect2.SetActive(false);
			objectBoosterEffect3.SetActive(false);
			return;
		}
		
		switch (RunMainLogic.self.boostStep) 
		{
		// Step 1 enables a thin, short trail. Steps 2 and 3 widen and lengthen it but do not
		// enable it. Any other step changes nothing.
		case 1:
			objectTrail.GetComponent<TrailRenderer>().startWidth = 0.3f;
			objectTrail.GetComponent<TrailRenderer>().endWidth = 0.1f;
			objectTrail.GetComponent<TrailRenderer>().time = 0.1f;
			objectTrail.SetActive(true);
			break;
		case 2:
			objectBoosterWing1L.SetActive(false);
			objectBoosterWing1R.SetActive(false);

			objectBoosterWing2L.SetActive(true);
			objectBoosterWing2R.SetActive(true);
			
			objectBoosterEffect2.SetActive(true);
			
			objectTrail.GetComponent<TrailRenderer>().startWidth = 0.5f;
			objectTrail.GetComponent<TrailRenderer>().endWidth = 0.15f;
			objectTrail.GetComponent<TrailRenderer>().time = 0.15f;
			break;
		case 3:
			objectBoosterWing2L.SetActive(false);
			objectBoosterWing2R.SetActive(false);
			
			objectBoosterWing3L.SetActive(true);
			objectBoosterWing3R.SetActive(true);
			
			objectBoosterEffect3.SetActive(true);
			
			objectTrail.GetComponent<TrailRenderer>().startWidth = 0.7f;
			objectTrail.GetComponent<TrailRenderer>().endWidth = 0.2f;
			objectTrail.GetComponent<TrailRenderer>().time = 0.2f;
			
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Shows the wing stage for the current boost step without hiding other stages. Step 0 shows
	/// only the stage 1 wings. Steps 1 to 3 also enable the trail at that step's size, and steps 2
	/// and 3 turn on the matching booster effect. Passing false hides all six wing objects but
	/// leaves the trail and the effects on.
	/// </summary>
	public void AtachBooster(bool active)
	{
		if(active)
		{
			switch (RunMainLogic.self.boostStep) 
			{
			case 0:
				objectBoosterWing1L.SetActive(true);
				objectBoosterWing1R.SetActive(true);
				break;
			case 1:
				objectBoosterWing1L.SetActive(true);
				objectBoosterWing1R.SetActive(true);

				objectTrail.GetComponent<TrailRenderer>().startWidth = 0.3f;
				objectTrail.GetComponent<TrailRenderer>().endWidth = 0.1f;
				objectTrail.GetComponent<TrailRenderer>().time = 0.1f;
				
				objectTrail.SetActive(true);
				break;
			case 2:
				objectBoosterWing2L.SetActive(true);
				objectBoosterWing2R.SetActive(true);
				
				objectBoosterEffect2.SetActive(true);
				
				objectTrail.GetComponent<TrailRenderer>().startWidth = 0.5f;
				objectTrail.GetComponent<TrailRenderer>().endWidth = 0.15f;
				objectTrail.GetComponent<TrailRenderer>().time = 0.15f;
				
				objectTrail.SetActive(true);
				break;
			case 3:
				objectBoosterWing3L.SetActive(true);
				objectBoosterWing3R.SetActive(true);
				
				objectBoosterEffect3.SetActive(true);
				
				objectTrail.GetComponent<TrailRenderer>().startWidth = 0.7f;
				objectTrail.GetComponent<TrailRenderer>().endWidth = 0.2f;
				objectTrail.GetComponent<TrailRenderer>().time = 0.2f;

				objectTrail.SetActive(true);
				break;
			default:
				break;
			}
		}
		else
		{
			objectBoosterWing1L.SetActive(false);
			objectBoosterWing1R.SetActive(false);

			objectBoosterWing2L.SetActive(false);
			objectBoosterWing2R.SetActive(false);
			
			objectBoosterWing3L.SetActive(false);
			objectBoosterWing3R.SetActive(false);
		}
	}
	
	public void ActiveCloud()
	{
		// The start time is refreshed on every call, so another hit while confused extends the
		// confusion. Only the first call spawns the cloud that Update destroys.
		RunMainLogic.self.confuseControlTime = Time.time;
		
		if(RunMainLogic.self.confuseControl) return;
		
		RunMainLogic.self.confuseControl = true;

		objectCloud = Instantiate(prefabCloud) as GameObject;
		objectCloud.transform.parent = transformChassis;
	}
	
	public void ActiveCoinEffect()
	{
		GameObject coin = Instantiate(prefabCoinEffect) as GameObject;
		coin.transform.parent = transform;
		// The coin burst sits 0.4 above and 0.4 ahead of the car origin and lasts 0.3 seconds.
		Vector3 effectPos = Vector3.zero;
		effectPos.y = 0.4f;
		effectPos.z = 0.4f;
		coin.transform.localPosition = effectPos;
		coin.transform.localRotation = Quaternion.identity;
		coin.transform.localScale = Vector3.one;
		
		Destroy(coin, 0.3f);
	}
	
	public void ActiveItemEffect()
	{
		GameObject item = Instantiate(prefabItemEffect) as GameObject;
		item.transform.parent = transform;
		// Placed at the car's pivot in world space and removed after 0.3 seconds, the same as the
		// energy burst below.
		item.transform.position = transform.position;
		item.transform.localRotation = Quaternion.identity;
		item.transform.localScale = Vector3.one;
		
		Destroy(item, 0.3f);
	}

	public void ActiveEnergyEffect()
	{
		GameObject eng = Instantiate(prefabEnergyEffect) as GameObject;
		eng.transform.parent = transform;
		eng.transform.position = transform.position;
		eng.transform.localRotation = Quaternion.identity;
		eng.transform.localScale = Vector3.one;
		
		Destroy(eng, 0.3f);
	}
	
	public void ActiveBoosterStartEffect(int boosterLv)
	{
		// boosterLv is 1-based, so level 1 uses element 0. A level above the array length spawns
		// nothing.
		if(boosterLv > prefabBoosterStartEffect.Length) return;
		
		GameObject booster = Instantiate(prefabBoosterStartEffect[boosterLv - 1]) as GameObject;
		booster.transform.parent = transformChassis;
		booster.transform.localPosition = Vector3.zero;
		booster.transform.localRotation = Quaternion.identity;
		booster.transform.localScale = Vector3.one;
			
		Destroy(booster, 2f);
	}
	
	public void CarSpin(string direction)
	{
		// direction is used directly as the animation clip name.
		carAni.Play(direction);
		
		ActiveDust(true);
		StartCoroutine("TaskDustStopCall", 3f);
		
	}

	private IEnumerator TaskDustStopCall(float duration)
	{
		// WaitForSeconds counts scaled game time, so a lower time scale stretches the delay.
		yield return new WaitForSeconds(duration);
		
		ActiveDust(false);
	}
	
	private IEnumerator TaskDemageStopCall(float duration)
	{
		yield return new WaitForSeconds(duration);
		
		ActiveDamage(false);
	}

	public void Pitin()
	{
		StartCoroutine("TaskPitinAnimation");
	}

	/// <summary>
	/// Timeline from the call: at 0 s the pitin animation, a shake and the item sound; at 0.1 s the
	/// first break burst; at 0.77 s the second burst and a chassis flash; at 1.2 s the third burst,
	/// another chassis flash and the light flash; at 1.3 s the body flash. Each burst is destroyed
	/// after 1 second.
	/// </summary>
	private IEnumerator TaskPitinAnimation()
	{
		carAni.Play("pitin");
		objectShakeCamera.GetComponent<ShakeCamera>().DoShake(0.15f, 0.01f);
		SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOITEM, 1);

		yield return new WaitForSeconds(0.1f);

		GameObject effect = Instantiate(prefabPitinBreak) as GameObject;
		effect.transform.parent = transformChassis; 
		effect.transform.localPosition = new Vector3(0f, 0.8f, -0.6f); 
		effect.transform.localRotation = Quaternion.Euler(270f, 0f, 0f); 
		Destroy(effect, 1f);
		objectShakeCamera.GetComponent<ShakeCamera>().DoShake(0.1f, 0.01f);
		SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOPITIN, 0);

		yield return new WaitForSeconds(0.67f);

		GameObject effect2 = Instantiate(prefabPitinBreak) as GameObject;
		effect2.transform.parent = transformChassis; 
		effect2.transform.localPosition = new Vector3(0f, 0.8f, -0.6f); 
		effect2.transform.localRotation = Quaternion.Euler(270f, 0f, 0f); 
		Destroy(effect2, 1f);
		objectShakeCamera.GetComponent<ShakeCamera>().DoShake(0.1f, 0.01f);
		SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOPITIN, 0);
		StartCoroutine(TaskChangeMaterial(objectShassis));

		yield return new WaitForSeconds(0.43f);

		GameObject effect3 = Instantiate(prefabPitinBreak) as GameObject;
		effect3.transform.parent = transformChassis; 
		effect3.transform.localPosition = new Vector3(0f, 0.8f, -0.6f); 
		effect3.transform.localRotation = Quaternion.Euler(270f, 0f, 0f); 
		Destroy(effect3, 1f);
		objectShakeCamera.GetComponent<ShakeCamera>().DoShake(0.15f, 0.01f);
		SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOPITIN, 0);
		StartCoroutine(TaskChangeMaterial(objectShassis));
		StartCoroutine(TaskChangeLight());

		yield return new WaitForSeconds(0.1f);
		StartCoroutine(TaskChangeMaterial(objectBody));
	}

	private IEnumerator TaskChangeMaterial(GameObject objectNode)
	{
		// Saves the shader, swaps in the diffuse shader for 0.2 seconds, then restores it. Because
		// sharedMaterial is changed, every renderer using that material flashes too.
		Shader shader = objectNode.GetComponent<Renderer>().sharedMaterial.shader;
		objectNode.GetComponent<Renderer>().sharedMaterial.shader = diffuseShader;
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds(0.1f);
		objectNode.GetComponent<Renderer>().sharedMaterial.shader = shader;
	}

	/// <summary>
	/// Blacks out the main light for one frame, ramps it toward 2 over 0.1 seconds, then back
	/// toward the saved intensity over another 0.1 seconds.
	/// </summary>
	private IEnumerator TaskChangeLight()
	{
		float intensity = 0f;
		float oriIntensity =  mainLight.intensity;
		
		mainLight.intensity = 0;

		yield return 0;
	
		//	page in
		float dwell = 0.1f;
		float oldtime = Util.time();

		while(true) 
		{
			float diff = Util.time() - oldtime;
			// The blend rate comes from Util.getCos of the elapsed fraction, clamped to 0..1. The
			// loop runs one more frame after dwell has passed.
			float rate = Util.getCos(Mathf.Clamp(diff / dwell, 0, 1));
			
			intensity = Mathf.Lerp(intensity, 2f, rate);
			mainLight.intensity = intensity;

			if(diff > dwell) break;

			yield return 0;
		}

		//	page out	//
		dwell = 0.1f;
		oldtime = Util.time();

		while(true) 
		{
			float diff = Util.time() - oldtime;
			float rate = Util.getCos(Mathf.Clamp(diff / dwell, 0, 1));
			
			intensity = Mathf.Lerp(intensity, oriIntensity, rate);
			mainLight.intensity = intensity;

			if(diff > dwell) break;

			yield return 0;
		}

		// Restores the exact saved intensity, whatever the blending left.
		mainLight.intensity = oriIntensity;
	}

	private void TrapBreak(Transform parent)
	{
		// Loaded from Resources and left unparented, at the given transform's world position and
		// rotation, then removed after 0.5 seconds.
		GameObject breakEffect = Instantiate(Resources.Load("Dalligo/Effect/TrapBreak")) as GameObject;
		breakEffect.transform.position = parent.position;
		breakEffect.transform.rotation = parent.rotation;

		Destroy(breakEffect, 0.5f);
	}
}
