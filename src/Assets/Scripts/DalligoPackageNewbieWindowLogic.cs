/*
 * Shows the newbie package offer over the continue window and handles buying it. Awake only loads
 * the package info. OpenPopup records the open state, shows the popup and calls the continue
 * window's SetTimeSlider with false, and ClosePopup reverses both. Buy, cancel and Escape act only
 * while isActive is true. PurchasePackage runs only after the shared confirmation popup reports
 * OK.
 */
using UnityEngine;
using System.Collections;

public class DalligoPackageNewbieWindowLogic : MonoBehaviour
{
    private PackageInfo packageInfo;

    public GameObject popupGo;
    public ContinuePlayWindowLogic continueWindow;
    private bool isActive = false;
    public bool IsActive { get { return isActive; } }

    void Awake()
    {
        packageInfo = AppGlobal.self.GetPackageInfo(PACKAGE_TYPE.NEWBIE);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PushBackKey();
        }
    }

    //열기
    public void OpenPopup()
    {
        AppGlobal.self.SetPackageOpenState(PACKAGE_TYPE.NEWBIE);

        isActive = true;
        
        popupGo.SetActive(true);
        continueWindow.SetTimeSlider(false, 1.0f);
        
    }

    //닫기
    public void ClosePopup()
    {
        isActive = false;
        popupGo.SetActive(false);
        continueWindow.SetTimeSlider(true, 1.0f);

    }

    public void ButtonBuy()
    {
        if (!isActive)
        {
            return;
        }

        StartCoroutine(TaskButtonBuy());
    }

    IEnumerator TaskButtonBuy()
    {
        string title = AppGlobal.GetLocalizeStringByKey("NewbiePackageContents");
        string price = AppGlobal.GetLocalizeStringByKey("Price");
        string currency = AppGlobal.GetLocalizeStringByKey("Currency");

        // Confirmation text is the contents line, a blank line, then the price and currency
        // wrapped in an NGUI yellow color tag that [-] closes.
        string comment = string.Format("{0}\r\n\r\n[{1}] [FFFF00]{2}{3}[-]", title, price, packageInfo.price, currency);
        string strBtn = AppGlobal.GetLocalizeStringByKey("Purchase1");

        yield return StartCoroutine(RunMainLogic.self.OpenPopupCommonMessage(comment, strBtn, 0.004f, 2));

        if (RunMainLogic.self.GetCommonPopupMessage() == COMMON_POPUP_MESSAGE.OK)
        {
            RunMainLogic.self.PurchasePackage(packageInfo);
        }
    }

    public void ButtonCancel()
    {
        if (!isActive)
        {
            return;
        }

        ClosePopup();
    }

    //뒤로가기 키
    public void PushBackKey()
    {
        // The isActive check keeps Escape from turning the continue window's time slider back on
        // while this popup is closed.
        if (isActive)
            ClosePopup();
    }

}
