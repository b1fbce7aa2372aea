/*
 * Buy button for one gem pack, selected by index. Start shows that pack's price, gem count and any
 * bonus, and hides the gem4 entry unless it is enabled. A click opens a confirmation popup with
 * the total gems and the price, and the purchase runs only if the player answers OK.
 */
using UnityEngine;
using System.Collections;
using System;

public class DalligoShopBuyButtonLogic : MonoBehaviour
{
	public int index;
	public UILabel labelPrice;
	public UILabel labelCount;
	public UILabel labelBonus;
	public GameObject objectBonus;

	readonly string currencyKey = "Currency";

	void Start()
	{
		// The SKU is index plus one, so index 0 maps to the SKU whose value is 1.
		if((1+index) == (int)SKU_TYPE.gem4)
		{
			transform.parent.gameObject.SetActive(AppGlobal.self.IsEnableGem4);
        }

        PurchaseInfo itemInfo = AppGlobal.self.GetPurchaseItemInfo( (SKU_TYPE)(1+index) );
		labelPrice.text = String.Format("{0:#,##0}{1}", itemInfo.price, AppGlobal.GetLocalizeStringByKey(currencyKey));
		labelCount.text	= String.Format("{0:#,##0}", itemInfo.value);
		if( itemInfo.value2 > 0 )
		{
			objectBonus.SetActive(true);
			labelBonus.text = String.Format("+{0:#,##0}", itemInfo.value2);
		}
		else
		{
			objectBonus.SetActive(false);
		}
	}

	void OnClick()
	{
		StartCoroutine( TaskPurchaseGem() );
	}

	IEnumerator TaskPurchaseGem()
	{
        PurchaseInfo tmpPruchaseItemInfo = AppGlobal.self.GetPurchaseItemInfo( (SKU_TYPE)(1+index) );
		// The gems shown are the base amount plus the bonus; for example, 100 plus 20 shows 120.
		int count = tmpPruchaseItemInfo.value + tmpPruchaseItemInfo.value2;

		string title = AppGlobal.GetLocalizeStringByKey("GemContents");
		string title2 = AppGlobal.GetLocalizeStringByKey("GemContents2");
        string price = AppGlobal.GetLocalizeStringByKey("Price");
        string currency = AppGlobal.GetLocalizeStringByKey("Currency");

        string comment = string.Format("{0} [F87D00]{1}[-]{2}\r\n\r\n[{3}] [FFFF00]{4}{5}[-]", title, count, title2, price, tmpPruchaseItemInfo.price, currency);
		string strBtn = AppGlobal.GetLocalizeStringByKey("Purchase1");
		// Waiting for the popup coroutine ensures the answer read below is the player's choice.
		yield return StartCoroutine( RunMainLogic.self.OpenPopupCommonMessage( comment, strBtn, 0.004f, 2 ) ); 
		if( RunMainLogic.self.GetCommonPopupMessage() == COMMON_POPUP_MESSAGE.OK )
		{
			RunMainLogic.self.PurchaseGem((SKU_TYPE)(1+index));
		}
	}
}
