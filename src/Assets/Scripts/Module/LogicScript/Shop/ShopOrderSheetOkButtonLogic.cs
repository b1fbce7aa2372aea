/*
 * Sends a goods order from the shop order sheet and hides the sheet. Each time the sheet is
 * enabled the button is re-enabled; a click disables it, reads the name, phone and address labels
 * and passes them with AppGlobal's sku, order id and payload to GoodsOrderSender. It then shows
 * the wait object and runs TaskHideSheet, which reverses the parent's scale tween and deactivates
 * the parent after half a second.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Shop order sheet ok button logic.
/// </summary>
public class ShopOrderSheetOkButtonLogic : MonoBehaviour {

    #region Public Attribute

    // ui label
    public GameObject objectName;
    /// <summary>
    /// Read through their UILabel components when the order is sent.
    /// </summary>
    public GameObject objectPhone;
    public GameObject objectAddress;

    /// <summary>
    /// Hidden while the sheet closes; OnFinishedActiveTween shows it again.
    /// </summary>
    public GameObject objectOffScreen;

    #endregion // Public Attribute

    // Use this for initialization
    void Start() {
		
    }

    // Update is called once per frame
    void Update() {
		
    }

    // Enable
    void OnEnable() {
        // Re-arms the button each time the sheet appears, undoing the disable from the last click.
        GetComponent<UIButton>().isEnabled = true;
    }

    #region Button Event

    // Button
    void OnClick() {

        // Disabled first so repeat clicks cannot send the order twice.
        GetComponent<UIButton>().isEnabled = false;

        string strName = objectName.GetComponent<UILabel>().text;
        string strPhone = objectPhone.GetComponent<UILabel>().text;
        string strAddress = objectAddress.GetComponent<UILabel>().text;

        // Address comes before phone in the arguments, unlike the read order above.
        GoodsOrderSender.GoodsOrder(AppGlobal.self.sku.ToString(), AppGlobal.self.orderId, AppGlobal.self.payLoad, strName, strAddress, strPhone);

        ChagoMainLogic.self.SetActiveWaitObject(true);

        // Started by name, so it can be stopped by name with StopCoroutine.
        StartCoroutine("TaskHideSheet");
    }
    
    IEnumerator TaskHideSheet() {
        objectOffScreen.SetActive(false);

        // Plays the parent's scale-in tween backwards to shrink the sheet.
        transform.parent.GetComponent<TweenScale>().PlayReverse();

        // Half a second before the parent is deactivated, giving the reverse tween time to play.
        yield return new WaitForSeconds(0.5f);

        transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the object TaskHideSheet hid.
    /// </summary>
    public void OnFinishedActiveTween() {
        objectOffScreen.SetActive(true);
    }

    #endregion // Button Event
}
