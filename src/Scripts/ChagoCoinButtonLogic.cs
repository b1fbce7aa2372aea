/*
 * Opens the shop on its gold tab when the button is clicked.
 */
using UnityEngine;

public class ChagoCoinButtonLogic : MonoBehaviour
{
#region Variable
	public GameObject objectEventPopup;
#endregion

#region UImessage
	// [버튼] 클릭시 호출되는 이벤트.
	private void OnClick()
	{
		ChagoMainLogic.self.OpenPopupShop(ShopWindowLogic.SHOP_TYPE.GOLD);
	}
#endregion
}
