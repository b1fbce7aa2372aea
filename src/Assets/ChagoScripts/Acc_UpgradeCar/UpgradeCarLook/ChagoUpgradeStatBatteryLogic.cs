/*
 * Draws battery bars for the look-upgrade screen. The current bar is the current gauge over
 * LIMIT_BATTERY. When a different car or model is previewed, a second bar and a colored difference
 * show the previewed car's base battery gauge plus its model bonus.
 */
using UnityEngine;

public class ChagoUpgradeStatBatteryLogic : MonoBehaviour
{
    public UISlider curBar;
    public UISlider nextBar;

    public UILabel labelStat;

    void OnEnable()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        float curCarGause = AppGlobal.self.GetCurBatteryGauge();

        curBar.value = curCarGause / AppGlobal.self.LIMIT_BATTERY;

        // Same car and same model means there is nothing to preview. The next bar is emptied and
        // the label shows only current/limit ×10.
        if (AppGlobal.self.MyCarID == AppGlobal.self.MyCarTempID && AppGlobal.self.SelectModelLast == AppGlobal.self.SelectModel)
        {
            nextBar.value = 0.0F;
            labelStat.text = string.Format("{0}/{1}", (int)(curCarGause * 10), (int)(AppGlobal.self.LIMIT_BATTERY*10));
        }
        else
        {
            float nextCarGause = AppGlobal.self.GetCarBatteryGauge(AppGlobal.self.MyCarTempID);
            float lookCarGauge = AppGlobal.self.GetCarLookBatteryGauge(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);

            float upGauge = nextCarGause + lookCarGauge - curCarGause;
            nextBar.value = (nextCarGause + lookCarGauge) / AppGlobal.self.LIMIT_BATTERY;

            if (upGauge >= 0.0F)
            {
                labelStat.text = string.Format("{0}/{1} [00FF00](+{2})[-]", (int)((nextCarGause + lookCarGauge) * 10), (int)(AppGlobal.self.LIMIT_BATTERY * 10), (int)(upGauge * 10));
            }
            else
            {
                // A loss is shown in red without a "+", because the negative value carries its own
                // sign. For example, a limit of 10, a current gauge of 4, a next gauge of 3 and a
                // bonus of 0.5 give "35/100 (-5)".
                labelStat.text = string.Format("{0}/{1} [FF0000]({2})[-]", (int)((nextCarGause + lookCarGauge) * 10), (int)(AppGlobal.self.LIMIT_BATTERY * 10), (int)(upGauge * 10));
            }
        }
    }
}
