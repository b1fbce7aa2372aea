/*
 * Drives the collection window's buy button. SetActiveButton shows or hides it, and
 * UpdateButtonStat fills the price and picks the currency mark. A click either opens the luxury
 * package popup or buys the car and changes scene.
 */
using UnityEngine;

public class ChagoCollectionCarPriceLogic : MonoBehaviour {

    public GameObject objectOffscreen;

	public GameObject go;
    public UILabel carPriceLabel;
	public UISprite spriteGem;
	public UILabel labelCurrency;
	
	public void SetActiveButton(bool isActive)
	{
		go.SetActive(isActive);
	}
	
	public void UpdateButtonStat()
	{
		// Car 4 shows a currency label instead of the gem sprite, but its price text still comes
		// from GetCarGemPrice.
		if( AppGlobal.self.MyCarTempID == 4 )
		{
			carPriceLabel.text = string.Format("{0:#,##0}", AppGlobal.self.GetCarGemPrice(AppGlobal.self.MyCarTempID));
			spriteGem.enabled = false;
			labelCurrency.enabled = true;
		}
		else
		{
			carPriceLabel.text = string.Format("{0:#,##0}", AppGlobal.self.GetCarGemPrice(AppGlobal.self.MyCarTempID));
			spriteGem.enabled = true;
			labelCurrency.enabled = false;
		}
	}
	
    public void ClickPurcahseCarButton()
	{
		if( AppGlobal.self.MyCarTempID == 4 )
		{
			ChagoMainLogic.self.OpenPopupPackageLuxury();
		}
		else
		{
			// The move to scene_mandlgo starts only when PurchaseCar returns true.
			if ( ChagoMainLogic.self.PurchaseCar() == true )
	            StartCoroutine(ChagoMainLogic.self.TaskMoveScene(SCENE.scene_mandlgo.ToString(), false, 0f, 1.5f));
		}
	}
}
