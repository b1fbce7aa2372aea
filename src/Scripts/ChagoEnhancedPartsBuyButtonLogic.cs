/*
 * Buy button for the enhanced-parts item. It shows the fixed price once, refreshes the owned count
 * when enabled or when ChagoMainLogic reports an in-game item purchase, and forwards clicks to
 * BuyIngameItem.
 */
using UnityEngine;

public class ChagoEnhancedPartsBuyButtonLogic : MonoBehaviour
{
#region Variable
	public UILabel itemCount;
	public UILabel itemPrice;
#endregion
	
#region Unity Function
	private void Awake ()
	{
		ChagoMainLogic.self.SetOnBuyIngameItem(OnBuyIngameItem);
		itemPrice.text = string.Format("{0:#,##0}", AppGlobal.self.GetItemInfo(ITEM_TYPE.ENHANCED_PARTS).itemPrice);
	}

	void OnEnable()
	{
		SetItemCountLabel();
	}
#endregion
	
#region UImessage

	// [버튼] 클릭시 호출되는 이벤트.
	public void BuyEnhancedParts()
	{
		ChagoMainLogic.self.BuyIngameItem(ITEM_TYPE.ENHANCED_PARTS);
	}
#endregion

#region Method
	private void SetItemCountLabel()
	{
		itemCount.text = string.Format("x{0}", AppGlobal.self.EnhancedParts);
	}
	
	/// <summary>
	/// Refreshes after any item purchase, because the itemInfo argument is not checked.
	/// </summary>
	public void OnBuyIngameItem(ItemInfo itemInfo)
	{
		SetItemCountLabel();
	}
#endregion
}
