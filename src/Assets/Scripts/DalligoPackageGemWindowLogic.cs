/*
 * Shows a gem package offer over the continue window and runs its purchase confirmation. Awake
 * loads the package and writes its formatted price into the buy button. OpenPopup and ClosePopup
 * switch three things together: the popup, the isActive flag and the continue window's time
 * slider. Buy, cancel and the Escape key are ignored unless isActive is set. A purchase happens
 * only after the shared confirmation popup returns OK.
 */
using UnityEngine;
using System.Collections;

public class DalligoPackageGemWindowLogic : MonoBehaviour
{
    private PackageInfo packageInfo;

    public GameObject popupGo;
    public ContinuePlayWindowLogic continueWindow;
    public UILabel labelBuyButton;
    private bool isActive = false;
    public bool IsActive { get { return isActive; } }

    void Awake()
    {
        packageInfo = AppGlobal.self.GetPackageInfo(PACKAGE_TYPE.GEM);
        // The price is grouped by thousands with no decimals, e.g. 12000 becomes "12,000",
        // followed by the localized currency word.
        labelBuyButton.text = string.Format("{0:#,##0} {1}", packageInfo.price, AppGlobal.GetLocalizeStringByKey("Currency"));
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
        AppGlobal.self.SetPackageOpenState(PACKAGE_TYPE.GEM);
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
        // Called on every close, so the continue window's gem label is set again after anything
        // done in the popup.
        continueWindow.SetMyGemLabel();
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
        string title = AppGlobal.GetLocalizeStringByKey("GemPackageContents");
        string price = AppGlobal.GetLocalizeStringByKey("Price");
        string currency = AppGlobal.GetLocalizeStringByKey("Currency");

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
        if (isActive)
            ClosePopup();
    }

}
