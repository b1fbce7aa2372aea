/*
 * Moves the camera's local position for booster and pit events, using coroutines that ease toward
 * target points. Start records the resting position that the moves return to, so it must run
 * before the setter or any pit call. The booster move pushes the camera to a fixed point and then
 * drifts back. Pitin and Pitout ease toward a top-down view and back, using the car yaw stored by
 * Pitin.
 */
using UnityEngine;
using System.Collections;

public class CameraPositionLogic : MonoBehaviour 
{
	private Vector3 originalPosition;
	private Vector3 boosterPosition;
	private Vector3 pitinPosition;
	private bool useBooster = false;
	
	public bool UseBooster
	{
		set
		{
			// Enabling while a booster move is running restarts it from the beginning. Setting
			// false only clears the flag and leaves a running move alone.
			if(value == true) 
			{
				if(useBooster == true)
				{
					StopCoroutine("TaskBoosterCameraStep");
				}

				StartCoroutine("TaskBoosterCameraStep");
			}

			useBooster = value;
		}
	}

	void Start () 
	{
		useBooster = false;
		originalPosition = transform.localPosition;
		boosterPosition = new Vector3(0f, 1.4f, -4.5f);
		pitinPosition = new Vector3(0f, 1.95f, 0f);
	}

	void Update () 
	{
	}
	
	private IEnumerator TaskBoosterCameraStep()
	{
		float startTime = Time.time;

		// Lerping by deltaTime × 5 closes part of the remaining gap each frame. The camera nears
		// the booster point quickly for 2 seconds, eases back slowly until 5 seconds, then snaps
		// home.
		while(Time.time - startTime < 2f)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, boosterPosition, Time.deltaTime * 5);
			yield return 0;
		}

		while(Time.time - startTime < 5f)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, originalPosition, Time.deltaTime * 0.5f);
			yield return 0;
		}

		transform.localPosition = originalPosition;
		useBooster = false;
	}
	
	private Quaternion car_rotation;

	public void Pitin(Quaternion rotation)
	{
		car_rotation = rotation;

		StartCoroutine("TaskPitinCameraPosition");
	}

	private IEnumerator TaskPitinCameraPosition()
	{
		float startTime = Time.time;
		
		while(Time.time - startTime < 1f)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, pitinPosition, Time.deltaTime * 2);
			// Pitch 90 looks straight down while keeping the car's yaw. The coroutine stops after
			// 1 second without snapping, so the target is approached but may not be reached
			// exactly.
			transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(90, car_rotation.eulerAngles.y, 0), Time.deltaTime * 2);
			yield return 0;
		}
	}
	
	public void Pitout()
	{
		StartCoroutine("TaskPitoutCameraPosition");
	}

	private IEnumerator TaskPitoutCameraPosition()
	{
		float startTime = Time.time;

		while(Time.time - startTime < 1f)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, originalPosition, Time.deltaTime * 2);
			transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(0, car_rotation.eulerAngles.y, 0), Time.deltaTime * 2);
			yield return 0;
		}
	}
}
