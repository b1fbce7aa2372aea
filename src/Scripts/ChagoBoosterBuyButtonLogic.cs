/*
 * Displays the booster price and the owned booster count, and forwards buy requests to
 * ChagoMainLogic. The count refreshes on enable and whenever the purchase callback registered in
 * Awake fires.
 */
using UnityEngine;

public class ChagoBoosterBuyButtonLogic : MonoBehaviour
{
    public UILabel itemCount;
    public UILabel itemPrice;

    void Awake()
    {
        ChagoMainLogic.self.SetOnBuyIngameItem(new ChagoMainLogic.delegateBuyIngameItem(OnBuyIngameItem));
		// The "#,##0" format adds group separators, so a price of 1500 shows as 1,500.
		itemPrice.text = string.Format("{0:#,##0}", AppGlobal.self.GetItemInfo(ITEM_TYPE.BOOSTER).itemPrice);
    }

    void OnEnable()
    {
        SetItemCountLabel();
    }

    public void BuyBooster()
    {
        ChagoMainLogic.self.BuyIngameItem(ITEM_TYPE.BOOSTER);
    }

    private void SetItemCountLabel()
    {
        itemCount.text = string.Format("x{0}", AppGlobal.self.MySBooster);
    }

    public void OnBuyIngameItem(ItemInfo itemInfo)
    {
        SetItemCountLabel();
    }
}
