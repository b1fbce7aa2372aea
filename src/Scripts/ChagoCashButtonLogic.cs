/*
 * Button that opens the shop on its gem tab, either directly or from an event popup, which it
 * hides first.
 */
using UnityEngine;

public class ChagoCashButtonLogic : MonoBehaviour
{
#region Variable
	public GameObject objectEventPopup;
#endregion
	
#region UImessage
	
	// [버튼] 클릭시 호출되는 이벤트.
	public void OnClick ()
	{
		// shop window 오픈.
		ChagoMainLogic.self.OpenPopupShop(ShopWindowLogic.SHOP_TYPE.GEM);
	}
	
	public void OnClickByEvent()
	{
		objectEventPopup.SetActive(false);
		ChagoMainLogic.self.OpenPopupShop(ShopWindowLogic.SHOP_TYPE.GEM);
	}
#endregion
}
