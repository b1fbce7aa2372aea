/*
 * Hides the shop button's decoration particle while a popup is open or a tutorial is playing, and
 * shows it again once no popups remain.
 */
using UnityEngine;

public class ChagoItemButtonLogic : MonoBehaviour
{
	public GameObject objectDecoParticle;

	// Use this for initialization
	void Start()
	{
		// Requires ChagoMainLogic.self to be assigned before this Start runs.
		ChagoMainLogic.self.SetOnOpenPopup(OnOpenPopup);
		ChagoMainLogic.self.SetOnClosePopup(OnClosePopup);
		ChagoMainLogic.self.SetOnPlayGuide(OnPlayGuide);
	}

	void OnClick()
	{
		ChagoMainLogic.self.OpenPopupShop(ShopWindowLogic.SHOP_TYPE.GEM);
	}

	public void OnOpenPopup()
	{
		objectDecoParticle.SetActive(false);
	}

	public void OnClosePopup(int openPopupCount)
	{
		// The particle comes back only after the last open popup has closed.
		if(openPopupCount <= 0)
		{
			objectDecoParticle.SetActive(true);
		}
	}

	public void OnPlayGuide(bool isPlay)
	{
		objectDecoParticle.SetActive(!isPlay);
	}
}
