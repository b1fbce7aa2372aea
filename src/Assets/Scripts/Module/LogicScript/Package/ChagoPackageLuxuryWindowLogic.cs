/*
 * Runs the luxury package popup. Awake reads the package info and writes the price onto the buy
 * button, and Start registers OnPurchasePackage with ChagoMainLogic so that buying this package
 * closes the popup. The isActive flag, set by OpenPopup and cleared by ClosePopup and PushBackKey,
 * gates the buy, cancel and back-key handlers. Buying shows a confirm message, waits for it, and
 * calls PurchasePackage only when the answer is OK.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Chago package luxury window logic.
/// </summary>
public class ChagoPackageLuxuryWindowLogic : MonoBehaviour {

    #region Private Attribute

    /// <summary>
    /// Read once in Awake and shared by the price label, the confirm text and the purchase
    /// callback.
    /// </summary>
    private PackageInfo packageInfo;

    #endregion //Private Attribute

    #region Public Attribute

    // go popup
    public GameObject popupGo;

    // ui panel
    public UIPanel uiPanel;

    // buy button
    public UILabel labelBuyButton;

    #endregion //Public Attribute

    #region Properties

    // is active popup
    private bool isActive = false;
    /// <summary>
    /// Read-only view of the flag kept in step with popupGo.
    /// </summary>
    public bool IsActive {
        get {
            return isActive;
        }
    }

    #endregion //Properties

    // Awake
    void Awake() {
        // get package info
        packageInfo = AppGlobal.self.GetPackageInfo(PACKAGE_TYPE.LUXURY);

        // update ui
        labelBuyButton.text = string.Format("{0:#,##0} {1}", packageInfo.price, AppGlobal.GetLocalizeStringByKey("Currency"));
    }

    // Use this for initialization
    void Start() {
        // OnPurchasePackage closes this popup only when the purchased type equals its own package
        // type.
        ChagoMainLogic.self.SetOnPurchasePackage(OnPurchasePackage);
    }

    #region Public Function

    // open popup
    public void OpenPopup() {
        // Setting the flag with the object keeps the handlers' isActive checks matched to the
        // screen.
        isActive = true;
        popupGo.SetActive(true);
    }

    // close popup
    public void ClosePopup() {
        isActive = false;
        popupGo.SetActive(false);
    }

    // button buy
    public void ButtonBuy() {
        // Ignored while the popup is not open.
        if(!isActive)
            return;

        StartCoroutine(TaskButtonBuy());
    }
    private IEnumerator TaskButtonBuy() {

        string strTitle = AppGlobal.GetLocalizeStringByKey("LuxuryPackageContents");
        string strPrice = AppGlobal.GetLocalizeStringByKey("Price");
        string strCurrency = AppGlobal.GetLocalizeStringByKey("Currency");
        // Title, blank line, then price and currency in NGUI yellow tags; the price here is not
        // grouped, so 33000 shows as 33000.
        string strComment = string.Format("{0}\r\n\r\n[{1}] [FFFF00]{2}{3}[-]", strTitle, strPrice, packageInfo.price, strCurrency);
        string strBtn = AppGlobal.GetLocalizeStringByKey("Purchase1");

        // Waiting for the whole confirm coroutine means the result read below belongs to this
        // prompt.
        yield return StartCoroutine(ChagoMainLogic.self.OpenPopupCommonMessage(strComment, strBtn, 2));

        // 구매함
        if (ChagoMainLogic.self.GetCommonPopupMessage() == COMMON_POPUP_MESSAGE.OK) {

            // 패키지 구매
            ChagoMainLogic.self.PurchasePackage(packageInfo);
        }
    }

    // button cancel
    public void ButtonCancel() {
        if(!isActive)
            return;

        // Routed through ChagoMainLogic so its popup records stay consistent.
        ChagoMainLogic.self.ClosePopup(POPUP_TYPE.PACKAGE_LUXURY);
    }

    // back key
    public bool PushBackKey() {

        // False means the popup was not open and the key was not used; true means it hid itself
        // without going through ChagoMainLogic.
        if(!isActive)
            return false;

        isActive = false;
        popupGo.SetActive(false);

        return true;
    }

    /// <summary>
    /// Exposes the panel's depth.
    /// </summary>
    public int GetPanelDepth() {
        return uiPanel.depth;
    }

    #endregion // Public Functino

    #region Callback Function

    // purchase package
    public void OnPurchasePackage(PACKAGE_TYPE packageType) {
        if (packageInfo != null && packageInfo.type == packageType) {

            // close popup
            ChagoMainLogic.self.ClosePopup(POPUP_TYPE.PACKAGE_LUXURY);
        }
    }

    #endregion // Callback Funciton
}
