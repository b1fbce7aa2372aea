/*
 * Drives a six-step slider from the selected model index. It refreshes whenever ChagoMainLogic
 * reports a car scroll, look scroll, purchase or look upgrade, and each callback ignores its
 * arguments and rereads AppGlobal.
 */
using UnityEngine;

public class ChagoCarGradeLogic : MonoBehaviour
{
	public UISlider slider;

	private void Awake()
	{
		slider.numberOfSteps = 6;
	}
	
	private void Start ()
	{
		ChagoMainLogic.self.SetOnScrollCar(OnScrollCar);
		ChagoMainLogic.self.SetOnScrollCarLook(OnScrollCarLook);
		ChagoMainLogic.self.SetOnPurchaseCar(OnPurchaseCar);
		ChagoMainLogic.self.SetOnUpgradeCarLook(OnUpgradeCarLook);
		UpdateProgress();
	}
	
	private void UpdateProgress()
	{
		// SelectModel 0 gives 0.2 and SelectModel 4 gives 1.0.
		slider.value = (AppGlobal.self.SelectModel+1)/5.0f;
	}
	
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
	#endregion
}
