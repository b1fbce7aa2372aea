/*
 * Keeps one collection slot's car sprite in step with the selection. Start registers one shared
 * refresh for the scroll, look-scroll, purchase and look-upgrade events on ChagoMainLogic. Each of
 * those events rebuilds the sprite name through UpdateState.
 */
using UnityEngine;

public class ChagoCollectionCarLogic : MonoBehaviour {

	public int slotIndex;
	
    public UISprite carSprite;
    private int model;

    void Start()
    {
        ChagoMainLogic.self.SetOnScrollCar(new ChagoMainLogic.delegateScrollCar(OnScrollCar));
		ChagoMainLogic.self.SetOnScrollCarLook(new ChagoMainLogic.delegateScrollCarLook(OnScrollCarLook));
        ChagoMainLogic.self.SetOnPurchaseCar(new ChagoMainLogic.delegatePurchaseCar(OnPurchaseCar));
		ChagoMainLogic.self.SetOnUpgradeCarLook(new ChagoMainLogic.delegateUpgardeCarLook(OnUpgradeCarLook));
        // Runs once so the sprite is right before any event arrives.
        UpdateState();
    }

    private void UpdateState()
    {
        // The slot under view uses the temporary SelectModel, and other slots use
        // GetSelectdCarLook for their index. The sprite name joins slot and look, so slot 2 with
        // look 1 gives chago_car21.
        if (slotIndex == AppGlobal.self.MyCarTempID)
        {
            carSprite.spriteName = string.Format("chago_car{0}{1}", slotIndex, AppGlobal.self.SelectModel);
        }
        else
        {
            carSprite.spriteName = string.Format("chago_car{0}{1}", slotIndex, AppGlobal.self.GetSelectdCarLook(slotIndex));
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
