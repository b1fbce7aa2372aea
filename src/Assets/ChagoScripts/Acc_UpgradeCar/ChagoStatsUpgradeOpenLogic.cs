/*
 * Enables or disables one performance-upgrade entry button depending on whether the selected
 * model's look upgrade is done. Start subscribes to four ChagoMainLogic events (car scroll, look
 * scroll, car purchase, look upgrade), and each of them re-runs the same state check. A click
 * opens the performance popup for this button's upgradeType, except while a guide is running.
 */
using UnityEngine;

/// <summary>
/// 성능 업그레이드 창 확인 버튼 담당
/// </summary>
public class ChagoStatsUpgradeOpenLogic : MonoBehaviour
{
    /// <summary>
    /// Decides which window OpenPopupUpgradeCarPerformance shows when this button is clicked.
    /// </summary>
    public ChagoMainLogic.CAR_UPGRADE_TYPE upgradeType;

    public UIButton upgradeBtn;

    void Start()
    {
        ChagoMainLogic.self.SetOnScrollCar(OnScrollCar);
        ChagoMainLogic.self.SetOnScrollCarLook(OnScrollCarLook);
        ChagoMainLogic.self.SetOnPurchaseCar(OnPurchaseCar);
        ChagoMainLogic.self.SetOnUpgradeCarLook(OnUpgradeCarLook);

        UpdateState();
    }

    void OnClick()
    {
        // While any guide step is active, the popup never opens. Only the SPEED button at guide
        // step 5 acts, and it just hides the guide.
        if (ChagoGuideLogic.self.CurGuideStep != GUIDE_STEP.NONE)
        {
            if(upgradeType == ChagoMainLogic.CAR_UPGRADE_TYPE.SPEED && ChagoGuideLogic.self.CurGuideStep == GUIDE_STEP.UPGRADE_PERFORMANCE_STEP5)
                ChagoGuideLogic.self.HideGuide();            
        }
        else
        {
            ChagoMainLogic.self.OpenPopupUpgradeCarPerformance(upgradeType);
        }
    }

    /// <summary>
    /// 상태갱신
    /// </summary>
    void UpdateState( )
    {
        // Uses the temporary car ID and the selected model, so the state follows the car and model
        // currently being browsed.
        upgradeBtn.isEnabled = AppGlobal.self.IsUpgradedCarLook(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
    }

    void OnScrollCar( int carType, int carGrade )
    {
        UpdateState();
    }

    void OnScrollCarLook( int carType, int carGrade )
    {
        UpdateState();
    }

    void OnPurchaseCar( int carType, int carGrade )
    {
        UpdateState();
    }

    void OnUpgradeCarLook( int carType, int carGrade )
    {
        UpdateState();
    }
}
