/*
 * Moves the camera in LateUpdate according to cameraState. The normal state eases the local offset
 * between two booster offsets and looks at target. The pit and event-out states ease toward fixed
 * local poses, and pit-out and event-out also widen the main camera's field of view. The follow
 * state trails target in world space. Start* methods switch states, and the *End methods return to
 * normal and ease the field of view back to 90.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Camera-Control/SmoothFollow")]

public class SmoothFollow : MonoBehaviour {
	/// <summary>
	/// STATE_E is set to 4, the same value as STATE_PITOUT, so LateUpdate treats it as pit-out.
	/// STATE_F to STATE_I become 5 to 8 and have no case, so the camera does not move.
	/// STATE_EVENTOUT becomes 9.
	/// </summary>
	public enum CAMERA_STATUS {
		STATE_NORMAL,
		STATE_FOLLOW,
		STATE_PITINREADY,
		STATE_PITIN,
		STATE_PITOUT,
		// events
		STATE_E = 4,
		STATE_F,
		STATE_G,
		STATE_H,
		STATE_I,
		STATE_EVENTOUT
	}

	public Transform target;
	/// <summary>
	/// Follow distance behind target; Start sets it to minDistance.
	/// </summary>
	public float distance;
	public float minDistance = 5.0f;
	public float maxDistance = 10.0f;
	public float height = 2.5f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	private Vector3 positionBooster0 = new Vector3 (0, 3.0f, -3.7f);
	private Vector3 positionBooster1 = new Vector3 (0, 1.4f, -4.5f);

	private Quaternion rotationPitin = Quaternion.Euler (25, 0, 0);
	private Vector3 positionPitinRecovery = new Vector3 (0, 1.5f, -1.2f);
    private Vector3 positionPitinReady = new Vector3 (0, 2.2f, -2.5f);
	private Quaternion rotationPitinRecorvery = Quaternion.Euler (25, 0, 0);

	private Vector3 positionPitout = new Vector3 (0, 1.4f, -1.8f);
	private Quaternion rotationPitout = Quaternion.Euler (14, 0, 0);

	private Vector3 positionEventOut = new Vector3 (0, 1.4f, -1.1f);
	private Quaternion rotationEventOut = Quaternion.Euler (14, 0, 0);
	
	private bool useBooster;

	/// <summary>
	/// Reference-counted. Each true raises the count and restarts the boost sequence; each false
	/// lowers it. The boost stays on until the count reaches zero or below, so two overlapping
	/// boosts end only after both are set false.
	/// </summary>
	public bool UseBooster	{
		set {
			if (value) {
				useBooster = true;
				boostStep = 0;
				useBoosterRefCount++;
			} else {
				useBoosterRefCount--;
				if (useBoosterRefCount <= 0) {
					useBooster = value;
				}
			}
		} 
	}

	private int boostStep;				// 0 : start, 1 : end
	private int useBoosterRefCount;
	
	public CAMERA_STATUS cameraState;
	
	public Vector3 cameraPivot;
    [HideInInspector]
    public bool eventCameraStart;

	void Start () {
		distance = minDistance;
		cameraPivot = transform.position;
	}
 
	void LateUpdate () {
		switch (cameraState) {
		case CAMERA_STATUS.STATE_NORMAL:
			CameraStateNormal ();
			break;
		case CAMERA_STATUS.STATE_FOLLOW:
			CameraStateFollow ();
			break;
		case CAMERA_STATUS.STATE_PITINREADY:
			CameraStatePitinReady ();
			break;
		case CAMERA_STATUS.STATE_PITIN:
			CameraStatePitin ();
			break;
		case CAMERA_STATUS.STATE_PITOUT:
			CameraStatePitout ();
			break;
		case CAMERA_STATUS.STATE_EVENTOUT:
			CameraStateEventOut ();
			break;
		}
	}

 	/// <summary>
 	/// These lerp factors are fixed fractions per frame and do not depend on time. The boost first
 	/// closes 5% of the gap to positionBooster1 each frame; from z -3.7 to -4.5 the first step is
 	/// 0.04. It snaps once z is within 0.01, then drifts back toward positionBooster0 at 1% per
 	/// frame.
 	/// </summary>
 	void CameraStateNormal () {
		if (useBooster) {
			if (boostStep == 0) {
				transform.localPosition = Vector3.Lerp (transform.localPosition, positionBooster1, 0.05f);
				if (Mathf.Abs (transform.localPosition.z - positionBooster1.z) < 0.01f) {
					boostStep = 1;
					transform.localPosition = positionBooster1;
				}
			} else if (boostStep == 1) {
				transform.localPosition = Vector3.Lerp (transform.localPosition, positionBooster0, 0.01f);
			}
		} else {
			transform.localPosition = Vector3.Lerp (transform.localPosition, positionBooster0, 0.05f);			
		}
		
		transform.LookAt (target);
	}

	void CameraStatePitinReady () {
		transform.localPosition = Vector3.Lerp (transform.localPosition, positionPitinReady, Time.deltaTime * 7f);
		transform.localRotation = Quaternion.Lerp (transform.localRotation, rotationPitin, Time.deltaTime * 7f);
	}

	void CameraStatePitin () {
		transform.localPosition = Vector3.Lerp (transform.localPosition, positionPitinRecovery, Time.deltaTime * 2.5f);
		transform.localRotation = Quaternion.Lerp (transform.localRotation, rotationPitinRecorvery, Time.deltaTime * 2.5f);
	}

	// pitout을 일어나게 함
	public void StartPitout () {
		cameraState = CAMERA_STATUS.STATE_PITOUT;
	}
	
	void CameraStatePitout () {
		Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, 120f, Time.deltaTime * 7f);
		transform.localPosition = Vector3.Lerp (transform.localPosition, positionPitout, Time.deltaTime * 7f);
		transform.localRotation = Quaternion.Lerp (transform.localRotation, rotationPitout, Time.deltaTime * 7f);
	}

	// pitin을 일어나게 함
	public void StartPitin () {
		cameraState = CAMERA_STATUS.STATE_PITIN;
	}
	
	public void StartPitoutEnd () {
		cameraState = CAMERA_STATUS.STATE_NORMAL;
		StartCoroutine ("TaskPitoutCamera");
	}
	
	IEnumerator TaskPitoutCamera () {
		// The snap below 90.1 is what ends the loop, because the lerp alone never quite reaches
		// 90. From 120 at 60 fps, the first frame gives about 116.5.
		while (Camera.main.fieldOfView > 90f) {
			Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, 90f, Time.deltaTime * 7f);
			if (Camera.main.fieldOfView < 90.1f)		
				Camera.main.fieldOfView = 90f;
			
			transform.localPosition = Vector3.Lerp (transform.localPosition, positionBooster0, Time.deltaTime * 7f);
			
			yield return 0;
		}
	}

	/// <summary>
	/// Timed form of the boost steps: 2 s in the pull-back, 5 s in the return, then it clears
	/// useBooster directly without touching the reference count.
	/// </summary>
	IEnumerator TaskBoosterCameraStep () {
		boostStep = 0;
		yield return new WaitForSeconds (2f);
		boostStep = 1;
		yield return new WaitForSeconds (5f);
		useBooster = false;
	}

	/// <summary>
	/// Rotation and height ease toward the target's rotation and its height plus height. The camera
	/// then sits distance units behind the target along the eased forward direction.
	/// </summary>
	void CameraStateFollow () {
		Quaternion topRot = target.rotation;
		float topHeight = target.position.y + height;
		Quaternion currentRot = transform.rotation;
		float currentHeight = transform.position.y;
 
		// Smoothly interpolate between the camera's current rotation and the target's rotation
		currentRot = Quaternion.Lerp (currentRot, topRot, rotationDamping * Time.deltaTime);
		// Smoothly interpolate between the camera's current height and the target's height
		currentHeight = Mathf.Lerp (currentHeight, topHeight, heightDamping * Time.deltaTime);

		transform.rotation = currentRot;
 
		Vector3 pos = target.position;
		pos -= currentRot * Vector3.forward * distance;
		pos.y = currentHeight;
		transform.position = pos;
	}

	// EventOut이 일어난 경우
	public void StartEventOut () {
		cameraState = CAMERA_STATUS.STATE_EVENTOUT;
	}

	void CameraStateEventOut () {
		// Uses unscaled time, so the event-out zoom toward 120 degrees still runs while
		// Time.timeScale is 0.
		Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, 120f, Time.unscaledDeltaTime);
		transform.localPosition = Vector3.Lerp (transform.localPosition, positionEventOut, Time.unscaledDeltaTime);
		transform.localRotation = Quaternion.Lerp (transform.localRotation, rotationEventOut, Time.unscaledDeltaTime);
	}

	// EventOut 마무리
	public void StartEventOutEnd () {
		cameraState = CAMERA_STATUS.STATE_NORMAL;
		StartCoroutine ("TaskEventOutEndCamera");
	}
	
	IEnumerator TaskEventOutEndCamera () {
		while (Camera.main.fieldOfView > 90f) {
			Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, 90f, Time.unscaledDeltaTime * 7f);
			if (Camera.main.fieldOfView < 90.1f)		
				Camera.main.fieldOfView = 90f;
			yield return 0;
		}
	}

	// DirftButtonEvent 에서 호출. 카메라를 돌림
	public void SpinCamera () {
		GetComponent<Animation> ().Play ("CameraEventDriftFail");
	}

	// HillSwingEvent 에서 호출. 카메를 흔들림
	public void BlowCamera () {
		GetComponent<Animation> ().Play ("CameraEventHillFail");
	}
}
