/*
 * Keeps a UILabel showing the level of the car under the selector. It refreshes on every
 * ChagoMainLogic car event, including experience updates, and each callback ignores its arguments
 * and rereads AppGlobal for MyCarTempID.
 */
using UnityEngine;

public class CarLevelLabelLogic : MonoBehaviour
{
	#region Variable
	private UILabel	levelLabel;
	#endregion

	#region Unity Function
	private void Awake()
	{
		// Cached in Awake, so it exists before Start's first UpdateLabel.
		levelLabel = GetComponent<UILabel>();
	}

	private void Start()
	{
		ChagoMainLogic.self.SetOnScrollCar(OnScrollCar);
		ChagoMainLogic.self.SetOnScrollCarLook(OnScrollCarLook);
		ChagoMainLogic.self.SetOnPurchaseCar(OnPurchaseCar);
		ChagoMainLogic.self.SetOnUpgradeCarLook(OnUpgradeCarLook);
		ChagoMainLogic.self.SetOnUpdateCarExp(OnUpdateCarExp);
		UpdateLabel();
	}
	#endregion

	#region Method
	private void UpdateLabel()
	{
		int carLv = AppGlobal.self.GetCarLevel(AppGlobal.self.MyCarTempID);
		// Only a level exactly equal to MAX_CAR_LEVEL prints MAX; any other level prints, for
		// example, Lv.7.
		if(carLv == AppGlobal.MAX_CAR_LEVEL)
		{
			levelLabel.text	= "MAX";
		}else
		{
			levelLabel.text	= string.Format("Lv.{0}", carLv);
		}
	}
	#endregion

	#region Callback
	private void OnScrollCar(int carType, int carGrade)
	{
		UpdateLabel();
	}

	private void OnScrollCarLook(int carType, int carGrade)
	{
		UpdateLabel();
	}

	private void OnPurchaseCar(int carType, int carGrade)
	{
		UpdateLabel();
	}

	private void OnUpgradeCarLook(int carType, int carGrade)
	{
		UpdateLabel();
	}
	
	private void OnUpdateCarExp(int curExp, int curLevel)
	{
		UpdateLabel();
	}
	#endregion
}
