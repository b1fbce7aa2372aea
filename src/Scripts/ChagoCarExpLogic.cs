/*
 * Fills a UISlider with progress toward the next level for the car under the selector. It
 * refreshes on every ChagoMainLogic car event, and cars whose look is not upgraded show an empty
 * bar.
 */
using UnityEngine;

public class ChagoCarExpLogic : MonoBehaviour {
	#region Variable
	private UISlider	expProgress;
	#endregion
	
	#region Unity Function
	private void Awake ()
	{
		expProgress	= GetComponent<UISlider>();
	}
	
	private void Start()
	{
		ChagoMainLogic.self.SetOnScrollCar(OnScrollCar);
		ChagoMainLogic.self.SetOnScrollCarLook(OnScrollCarLook);
		ChagoMainLogic.self.SetOnPurchaseCar(OnPurchaseCar);
		ChagoMainLogic.self.SetOnUpgradeCarLook(OnUpgradeCarLook);
		ChagoMainLogic.self.SetOnUpdateCarExp(OnUpdateCarExp);
		UpdateProgress();
	}
	#endregion
	
	#region Method
	private void UpdateProgress()
	{
		// Upgrade state is checked for the temporary car and SelectModel, not for the owned car.
		if(AppGlobal.self.IsUpgradedCarLook(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel))
		{
			int curExp = AppGlobal.self.GetCarExp();
			int curLevel = AppGlobal.self.GetCarLevel();
			
			// max 값일 경우 process바 최대.
			if(curLevel >= AppGlobal.MAX_CAR_LEVEL)
			{
				expProgress.value = 1.0f;
			}else
			{
				// Current experience over the next level's requirement, so 30 of 120 gives 0.25;
				// the float cast avoids integer division, which would give 0.
				expProgress.value = curExp / (float)AppGlobal.self.GetExpByLevel(curLevel + 1);
			}
		}else
		{
			expProgress.value = 0f;
		}
	}
	#endregion
	
	#region Callback
	private void OnScrollCar(int carType, int carGrade)
	{
		UpdateProgress();
	}
	
	private void OnScrollCarLook(int carType, int carGrade)
	{
		UpdateProgress();
	}
	
	private void OnPurchaseCar(int carType, int carGrade)
	{
		UpdateProgress();
	}
	
	private void OnUpgradeCarLook(int carType, int carGrade)
	{
		UpdateProgress();
	}
	
	private void OnUpdateCarExp(int curExp, int curLevel)
	{
		UpdateProgress();
	}
	#endregion
}
