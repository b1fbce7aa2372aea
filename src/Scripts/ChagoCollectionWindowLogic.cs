/*
 * Chooses which buy button the collection window shows for the car under view, refreshing on the
 * four selection events registered in Start. Model 0 can only use the price button, and every
 * other model only the upgrade button. Whichever button applies is hidden once IsUpgradedCarLook
 * reports that look as done.
 */
using UnityEngine;

public class ChagoCollectionWindowLogic : MonoBehaviour {

    public GameObject objectMandlgoButton;
    public ChagoUpgradeButtonLogic objectUpgradeButton;
	public ChagoCollectionCarPriceLogic objectCarPrice;

    void Start()
    {
        ChagoMainLogic.self.SetOnScrollCar(new ChagoMainLogic.delegateScrollCar(OnScrollCar));
		ChagoMainLogic.self.SetOnScrollCarLook(new ChagoMainLogic.delegateScrollCarLook(OnScrollCarLook));
        ChagoMainLogic.self.SetOnPurchaseCar(new ChagoMainLogic.delegatePurchaseCar(OnPurchaseCar));
		ChagoMainLogic.self.SetOnUpgradeCarLook(new ChagoMainLogic.delegateUpgardeCarLook(OnUpgradeCarLook));
        // The mandlgo button starts hidden. UpdateState is not run here, so both buy buttons keep
        // their scene state until the first event.
        objectMandlgoButton.SetActive(false);
    }

    private void UpdateState()
    {
        if (AppGlobal.self.SelectModel == 0)
        {
			objectUpgradeButton.SetActiveButton(false);
			if( AppGlobal.self.IsUpgradedCarLook(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel ) == true )
			{
				objectCarPrice.SetActiveButton(false);
			}
			else
			{
				objectCarPrice.SetActiveButton(true);
				// The price and currency mark are refreshed only when the button is being shown.
				objectCarPrice.UpdateButtonStat();
			}
			return;
        }
        else
        {
			objectCarPrice.SetActiveButton(false);
			if( AppGlobal.self.IsUpgradedCarLook(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel ) == true )
			{
				objectUpgradeButton.SetActiveButton(false);
			}
			else
			{
				objectUpgradeButton.SetActiveButton(true);
				objectUpgradeButton.UpdateButtonStat();
			}
        }
    }

    private void OnScrollCar(int carType, int carGrade)
    {
        UpdateState();
    }
	
	private void OnScrollCarLook(int carType, int carGrade)
    {
        UpdateState();
    }

    private void OnPurchaseCar(int carType, int carGrade)
    {
        UpdateState();
    }
	
	private void OnUpgradeCarLook(int carType, int carGrade)
    {
        UpdateState();
    }
}
