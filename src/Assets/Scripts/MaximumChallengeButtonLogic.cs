/*
 * Maximum challenge button. Until it is clicked, Update pulses a light between about 0.4 and 7.6
 * intensity. A click with no gems opens the gem0 purchase. Otherwise it spends one gem, locks both
 * buttons, gives the run a random car type and grade, and shows that car and its grade marker. It
 * then dissolves the car box and, after 3 seconds, turns the camera, starts the game and hides the
 * window.
 */
using UnityEngine;
using System.Collections;

public class MaximumChallengeButtonLogic : MonoBehaviour {
	public GameObject objectGiveup;
	public GameObject obectWindow;
	public GameObject objectCarBox;
	public GameObject objectCar;
	public GameObject objectCamera;
	public GameObject objectLight;
	public GameObject[] objectGradeList;
	
	bool isLightActive = true;
	bool isLightPowerup = true;
	
	void OnEnable() {
	}
	
	void Update(){
		if(isLightActive)
		{
			float value = objectLight.GetComponent<Light>().intensity;
			if(isLightPowerup)
			{
				// The lerp eases toward 8, and later toward 0, by deltaTime × 2.5 of the remaining
				// gap. The direction flips at 7.6 and 0.4 because the lerp never reaches 8 or 0.
				value = Mathf.Lerp (value, 8.0f, Time.deltaTime * 2.5f);
				if(value > 7.6f)
				{
					isLightPowerup = false;
				}
			}
			else
			{
				value = Mathf.Lerp (value, 0.0f, Time.deltaTime * 2.5f);		
				if(value < 0.4f)
				{
					isLightPowerup = true;
				}
			}
			
			objectLight.GetComponent<Light>().intensity = value;
		}
	}
	
	void OnClick() {
		if(AppGlobal.self.MyGem < 1)
		{
			PlatformManager._self.Purchase(SKU_TYPE.gem0, "gem0");
			return;
		}
		
		AppGlobal.self.MyGem = AppGlobal.self.MyGem - 1;
		
		isLightActive = false;
		gameObject.GetComponent<UIButton>().isEnabled = false;
		objectGiveup.GetComponent<UIButton>().isEnabled = false;
		
		// Integer Random.Range excludes the maximum, so type runs from 0 to MAX_CAR−1 and grade
		// from 0 to MAX_GRADE−1.
		int randomCarType = Random.Range(0, AppGlobal.MAX_CAR);
		int randomCarGrade = Random.Range(0, AppGlobal.MAX_GRADE);
		RunCarLogic.self.SetCar(randomCarType, randomCarGrade);
		RunTrackLogic.self.ManualInit(RunMainLogic.RUSH_MODE.MAXIMUM);
		
		// Type 2 with grade 1 gives the sprite chago_car21.
		objectCar.GetComponent<UISprite>().spriteName = "chago_car" + randomCarType.ToString() + randomCarGrade.ToString();
		objectGradeList[randomCarGrade].SetActive(true);
		
		objectCarBox.GetComponent<MaximumCarDesolve>().StartDesolve();
		StartCoroutine("TaskWaitGameStart");
	}
	IEnumerator TaskWaitGameStart()
	{
		SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 5);
		yield return new WaitForSeconds(3.0f);
		objectCamera.GetComponent<TweenRotation>().PlayForward();
		RunMainLogic.self.GameStartByManual(2.0f);
		obectWindow.SetActive(false);
	}
}
