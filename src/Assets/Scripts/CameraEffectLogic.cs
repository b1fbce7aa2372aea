/*
 * Spawns and removes particle effects attached to the camera, and plays a camera spin animation.
 * The dust cloud is spawned and left alone, with a lifetime tied to the run level. Wind and stars
 * are single instances tracked in fields, so a repeated activate call does nothing and a
 * deactivate call destroys the one copy. PauseWind only stops or resumes the existing wind
 * particles and never destroys them.
 */
using UnityEngine;

public class CameraEffectLogic : MonoBehaviour 
{
	public Transform transformCameraEffect;
	public GameObject prefabEruptionCloud;		//	분진 발생 파티클
	public GameObject prefabWind;				//	바람
	public GameObject prefabStars;				//	별 파티클

	private GameObject objectWind;
	private GameObject objectStars;

	public void ActiveEruptionCloud()	//	분진 발생 이펙트
	{
		GameObject eruption = Instantiate(prefabEruptionCloud) as GameObject;
		eruption.transform.parent = transformCameraEffect;
		eruption.transform.localPosition = Vector3.zero;
		eruption.transform.localRotation = Quaternion.identity;
		
		// Lifetime grows with RunMainLogic.self.runLevel: run level 2 gives 3 + 2 × 1.5 = 6
		// seconds.
		float cloudTime = 3 + RunMainLogic.self.runLevel * 1.5f;
		Destroy(eruption, cloudTime);
	}

	public void ActiveWind(bool active)		//	카메라 앞 바람 이펙트
	{
		if(active && objectWind == null)
		{
			objectWind = Instantiate(prefabWind) as GameObject;
			// Wind and stars are parented to this object, not to transformCameraEffect, and keep
			// the prefab's own local placement.
			objectWind.transform.parent = transform;
			objectWind.transform.localPosition = prefabWind.transform.localPosition;
			objectWind.transform.localRotation = prefabWind.transform.localRotation;
		}
		else if(!active && objectWind != null)
		{
			Destroy(objectWind);
			objectWind = null;
		}
	}
	
	public void PauseWind(bool pause)		//	카메라 앞 바람 이펙트 일시 정지 (게임 정지시)
	{
		if(pause && objectWind) objectWind.GetComponent<ParticleSystem>().Stop();
		else if(objectWind) objectWind.GetComponent<ParticleSystem>().Play();
	}

	public void ActiveStars(bool active) 	//	카메라 주변 별 파티클
	{
		if(active && objectStars == null)
		{
			objectStars = Instantiate(prefabStars) as GameObject;
			objectStars.transform.parent = transform;
			objectStars.transform.localPosition = prefabStars.transform.localPosition;
			objectStars.transform.localRotation = prefabStars.transform.localRotation;
		}
		else if(!active && objectStars != null)
		{
			Destroy(objectStars);
			objectStars = null;
		}
	}
	
	public void SpinCamera()	//	회전가속 실패
	{
		GetComponent<Animation>().Play("CameraEventDriftFail");
	}
}
