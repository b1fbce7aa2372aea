using UnityEngine;
using System.Collections;

public class RunBotLogic : MonoBehaviour {
	/// <summary>
	/// Static handle set in Awake, so the last instance to awake is the one other scripts reach.
	/// </summary>
	public static RunBotLogic self;
	
	/// <summary>
	/// Fetched in Start and again in SetCar, so it is set even when SetCar runs before Start.
	/// </summary>
	private PathMove pathMove;
	public Transform pivotL;
	public Transform pivotR;
	public Transform pivotC;
	public Transform controller;
	public GameObject realCar;
	
	private SmoothFollow smoothFollowCamera;
	private CameraEffectLogic cameraEffect;
	
	//current speed
	private float speed;
	/// <summary>
	/// The setter passes each new value to PathMove, so assign through this property rather than
	/// the field to keep movement in step.
	/// </summary>
	public float Speed{
		get { return speed; }
		set{
			speed = value;
			pathMove.ChangeSpeedByOut(speed);
		}
	}

	public float SpeedMin{
		get { return speedMin; }
	}
	
	private float speedMin;

	
	//maximum of current speed;
	private float speedMax = 45;
	public float SpeedMax{
		get { return speedMax; }
		set{
			speedMax = value;
		}
	}
	
	/// <summary>
	/// Target x offset that UpadteRun eases the controller toward. A lane change sets it to plus or
	/// minus bouncTilt, and it drops back to 0 once the controller is within 0.01 of it.
	/// </summary>
	private float bouncePos;
	private readonly float bouncLimit = 0.9f;
	private readonly float bouncTilt = 0.2f;

	/// <summary>
	/// The extra lerp in UpadteRun runs only while this is non-zero.
	/// </summary>
	private float spinPos;
	
	[HideInInspector]
	public float distance;
	
	/// <summary>
	/// While false, ChangeTrack only plays the car's move animation, and UpadteRun does not restart
	/// the run animation.
	/// </summary>
	private bool running;
	
	void Awake(){
		self = this;
		// Needs the main camera to have a parent that carries SmoothFollow.
		smoothFollowCamera = Camera.main.transform.parent.GetComponent<SmoothFollow>();
		cameraEffect = Camera.main.GetComponent<CameraEffectLogic>();
	}
	
	// Use this for initialization
	void Start () {
		pathMove = GetComponent<PathMove>();
	}
	
	public void SetCar(int index, int grade){
		// Index and grade are joined as digits, for example index 3 and grade 2 load
		// "Dalligo/Car/car32".
		string path = "Dalligo/Car/car"+index.ToString()+grade.ToString();
		
		realCar = Instantiate(Resources.Load(path), Vector3.zero, Quaternion.identity) as GameObject;
		
		// Parenting to the controller makes the car follow the lane offsets set in ChangeTrack and
		// UpadteRun.
		realCar.transform.parent = this.controller;
		
		pathMove = GetComponent<PathMove>();
		
		// Top speed is the car's base speed gauge at grade 0 plus the look speed gauge for the
		// chosen grade.
		SpeedMax = AppGlobal.self.GetCarSpeedGauge (index, 0) + AppGlobal.self.GetCarLookSpeedGauge (index, grade);
	}

	public void GameStart(){
		running = true;
		pathMove.GameStart();
		realCar.GetComponent<CarLogic>().CarStart();
		
		StartCoroutine("TaskPostStartEffectCall");
	}
	
	//if continue...
	public void GameStartByContinue(){
		running = true;
		StartCoroutine("TaskPostStartEffectCall");
	}
	
	/*
	 * start logic ---------------------------------------
	 */
	
	private System.Collections.IEnumerator TaskPostStartEffectCall(){
		yield return new WaitForSeconds(1.9f);
	}
	
	public void GameOver(){
		// Goes through the Speed setter, so PathMove receives the new value too.
		Speed = 0.0001f;
	}
	
	public void PreOver(){
		running = false;
		
		realCar.GetComponent<CarLogic>().CarSpin("left_spin");
	}	
	
	public void PreOverByEvent(){
		running = false;
	}
	
	/// <summary>
	/// Scales by Time.deltaTime, so it expects one call per frame.
	/// </summary>
	public void UpadteRun(){
		if(!realCar.GetComponent<Animation>().isPlaying && running){
			realCar.GetComponent<Animation>().Play("run");
		}
		
		// With SpeedMax 45, the wind effect turns on from speed 36 upward (36 / 45 = 0.8).
		if((Speed / SpeedMax) >= 0.8f){
	        realCar.GetComponent<CarLogic>().ActiveWind(true);
			
		}else{
	        realCar.GetComponent<CarLogic>().ActiveWind(false);
		}
		
		// Fires on every call while the mover is within two points of the path's end, not just
		// once.
		if(pathMove.currentPoint >= (pathMove.maxPoint-2)){
			RunTrackLogic.self.ProcessTrackPassedByTrigger();
		}

		Vector3 pos = controller.localPosition;
		// Moves 20% of the gap each call. After a left change from x 0.9 with a target of -0.2, x
		// goes 0.68, 0.46 and so on, then the target resets to 0 and x eases back.
		pos.x = Mathf.Lerp(pos.x, bouncePos, 0.2f);
		controller.localPosition = pos;
		if(Mathf.Abs(bouncePos - pos.x) < 0.01f){
			bouncePos = 0;
		}
		
		if(spinPos != 0){
			Vector3 v = controller.localPosition;
			v.x = Mathf.Lerp(v.x, spinPos, Time.deltaTime*2);
			controller.localPosition = v;
		}
		
        distance +=  Speed * Time.deltaTime;
		
		// Score grows like distance but is scaled by the current score multiplier.
		RunMainLogic.self.scoreDistance +=  Speed * RunMainLogic.self.scoreMultiple * Time.deltaTime; 
	}
	
	public void UseBooster(){
        realCar.GetComponent<CarLogic>().ActiveBooster(true);
        cameraEffect.ActiveWind(true);
		smoothFollowCamera.UseBooster = true;
	}	
	
	public void StopBooster(){
        realCar.GetComponent<CarLogic>().ActiveBooster(false);
        cameraEffect.ActiveWind(false);
		smoothFollowCamera.UseBooster = false;
	}	
	
	public void DetachBooster(){
		realCar.GetComponent<CarLogic>().AtachBooster(false);
		cameraEffect.ActiveWind(false);
	}
	
	public void AtachBooster(){
		realCar.GetComponent<CarLogic>().AtachBooster(true);
	}
	
	public void SetPath(PathManager nextPath, bool moveToPath = true){
		pathMove.moveToPath = moveToPath;
		pathMove.SetPath(nextPath);
	}
	
	public void ChangeTrack(int dir, bool force = false){
		// Lane changes are ignored during pit and event states unless force is true.
		if(RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.PITIN ||
			RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.PITIN_READY ||
			RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.EVENT_READY ||
			RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.EVENT){
			
			if(!force){
				return;
			}
		}
		
		
		if(!running){
			if(dir < 0){
				realCar.GetComponent<CarLogic>().CarMoveLeft();
			}
			else if(dir > 0){
				realCar.GetComponent<CarLogic>().CarMoveRight();
			}
			return;
		}
		
		
		//1 - closed from left side
		//2 - far from left side center
		if(dir < 0){
			float nextPos = 0;
			// The car is already in the leftmost lane, so it does nothing.
			if(controller.parent == pivotL){
				return;
			}
			else if(controller.parent == pivotR){
				// The controller jumps to the new pivot but starts at bouncLimit local offset,
				// then UpadteRun slides it in with a small overshoot.
				controller.parent = pivotC;
				nextPos = bouncLimit;
				bouncePos = -bouncTilt;
			}else{
				controller.parent = pivotL;
				nextPos = bouncLimit;
				bouncePos = -bouncTilt;
			}
			
			controller.localPosition = new Vector3(nextPos, controller.localPosition.y, 0);
			
			SoundLogic.self.Play (SoundLogic.AUDIOKIND.AUDIOCARFX, 2);
			realCar.GetComponent<CarLogic>().CarMoveLeft();
			// Tilts the steering wheel display toward the side of the turn. The right turn uses
			// the opposite sign.
			SteeringWindowLogic.self.ToRotationZ = 0.1f;
		}
		//1- closed from right side
		//2- far from right side center
		else if(dir > 0){
			float nextPos = 0;
			// The car is already in the rightmost lane, so it does nothing.
			if(controller.parent == pivotR){
				return;
			}
			else if(controller.parent == pivotL){
				controller.parent = pivotC;
				// Mirrors the left case: it starts at -bouncLimit and overshoots toward
				// +bouncTilt.
				nextPos = -bouncLimit;
				bouncePos = bouncTilt;
			}
			else{
				controller.parent = pivotR;
				nextPos = -bouncLimit;
				bouncePos = bouncTilt;
			}
			
			controller.localPosition = new Vector3(nextPos, controller.localPosition.y, 0);
			
			SoundLogic.self.Play (SoundLogic.AUDIOKIND.AUDIOCARFX, 2);
			realCar.GetComponent<CarLogic>().CarMoveRight();
			SteeringWindowLogic.self.ToRotationZ = -0.1f;
		}
	}
	

	
}
