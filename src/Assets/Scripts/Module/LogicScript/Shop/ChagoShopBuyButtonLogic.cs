/*
 * Fills and handles one shop entry, either a coin-priced item or a gem bundle sold for real
 * currency. Start reads the entry's data from AppGlobal and writes price, count and an optional
 * bonus; the gem entry with SKU 5 also hides its parent unless AppGlobal enables it. A click buys
 * a coin item straight away, or opens a confirm message for gems and calls PurchaseGem only on OK.
 */
using UnityEngine;

using System;
using System.Collections;

/// <summary>
/// Chago shop buy button logic.
/// </summary>
public class ChagoShopBuyButtonLogic : MonoBehaviour {

    #region Public Attribute

    /// <summary>
    /// Coin entries cast it straight to ITEM_TYPE; gem entries use 1 + index as the SKU_TYPE, so
    /// index 0 means SKU 1.
    /// </summary>
    public int index = 0;
    /// <summary>
    /// Checked before isGem, so an entry with both set acts as a coin entry.
    /// </summary>
    public bool isCoin = false;
    public bool isGem = false;

    // ui label
    public UILabel labelPrice;
    /// <summary>
    /// Count and bonus labels show item amounts, not prices.
    /// </summary>
    public UILabel labelCount;
    public UILabel labelBonus;

    /// <summary>
    /// Shown only when the entry carries a positive bonus.
    /// </summary>
    public GameObject objectBonus;

    #endregion // Public Attribute

    #region Private Attribute

    /// <summary>
    /// Key for the currency suffix on gem prices.
    /// </summary>
    readonly string currencyKey = "Currency";

    #endregion // Private Attribute

    // Use this for initialization
    void Start() {
        // An entry with neither flag set leaves its labels untouched.
        if (isCoin) {

            // Item info keyed by index cast to ITEM_TYPE.
            ItemInfo coinItem = AppGlobal.self.GetItemInfo((ITEM_TYPE)index);

            // update ui
            labelPrice.text = string.Format("{0:#,##0}", coinItem.itemPrice);
            labelCount.text = string.Format("{0:#,##0}", coinItem.itemCount);

            // value1 is the bonus; zero or less hides the bonus object.
            if (coinItem.value1 > 0) {
                objectBonus.SetActive(true);

                labelBonus.text = string.Format("+{0:#,##0}", coinItem.value1);
            } else {
                objectBonus.SetActive(false);
            }

        } else if (isGem) {

            // Index 4 maps to SKU 5; its parent stays visible only while AppGlobal.IsEnableGem4 is
            // true.
            if ((1 + index) == 5) {
                transform.parent.gameObject.SetActive(AppGlobal.self.IsEnableGem4);
            }

            // The 1 + index offset must match the one in TaskPurchaseGem.
            PurchaseInfo purchaseInfo = AppGlobal.self.GetPurchaseItemInfo((SKU_TYPE)(1 + index));

            // update ui
            labelPrice.text = string.Format("{0:#,##0}{1}", purchaseInfo.price, AppGlobal.GetLocalizeStringByKey(currencyKey));
            labelCount.text = string.Format("{0:#,##0}", purchaseInfo.value);

            // value2 is the bonus; zero or less hides it.
            if (purchaseInfo.value2 > 0) {
                objectBonus.SetActive(true);

                labelBonus.text = string.Format("+{0:#,##0}", purchaseInfo.value2);
            } else {
                objectBonus.SetActive(false);
            }
        }
    }

    #region Button Event

    // Button
    void OnClick() {

        // Coin items are bought without a confirm prompt; gems first go through a confirm popup.
        if (isCoin) {
            ChagoMainLogic.self.BuyCoinItem((ITEM_TYPE)index);
        } else if (isGem) {
            StartCoroutine(TaskPurchaseGem());
        }
    }
    /// <summary>
    /// Builds the confirm text, waits for the answer and buys only on OK.
    /// </summary>
    private IEnumerator TaskPurchaseGem() {

        // get purchase item info
        PurchaseInfo purchaseInfo = AppGlobal.self.GetPurchaseItemInfo((SKU_TYPE)(1 + index));
        // Not a price: the total gems received, base plus bonus, e.g. value 100 and value2 20 show
        // 120.
        int price = purchaseInfo.value + purchaseInfo.value2;

        string strTitle = AppGlobal.GetLocalizeStringByKey("GemContents");
        string strTitle2 = AppGlobal.GetLocalizeStringByKey("GemContents2");
        string strPrice = AppGlobal.GetLocalizeStringByKey("Price");
        string strCurrency = AppGlobal.GetLocalizeStringByKey("Currency");
        // The gem total goes in orange between the two title parts, then the real price and
        // currency in yellow, all NGUI color tags.
        string strComment = string.Format("{0} [F87D00]{1}[-]{2}\r\n\r\n[{3}] [FFFF00]{4}{5}[-]", strTitle, price, strTitle2, strPrice, purchaseInfo.price, strCurrency);
        string strBtn = AppGlobal.GetLocalizeStringByKey("Purchase1");

        // Waits for the popup coroutine so the result read next is this prompt's.
        yield return StartCoroutine(ChagoMainLogic.self.OpenPopupCommonMessage(strComment, strBtn, 2));

        // 구매함
        if (ChagoMainLogic.self.GetCommonPopupMessage() == COMMON_POPUP_MESSAGE.OK) {

            // Buys the same 1 + index SKU the entry displays.
            ChagoMainLogic.self.PurchaseGem((SKU_TYPE)(1 + index));
        }
    }

    #endregion // Button Event
}
