/*
 * Draws the battery stat as a current bar, a preview bar and a text label, and redraws them
 * whenever ChagoMainLogic.self reports a performance upgrade, scroll, scroll of look, purchase or
 * look upgrade. UpdateBatteryGauge compares the equipped car and look (MyCarID, SelectModelLast)
 * with the browsed ones (MyCarTempID, SelectModel). When they match only the current value shows;
 * otherwise the preview bar shows the browsed total and the label shows the difference in green or
 * red. The guide methods let tutorial code reparent, pulse and show or hide the widget through tr.
 */
using UnityEngine;

public class ChagoStatBatteryLogic : MonoBehaviour 
{
    public UISlider curBar;
    public UISlider nextBar;
    public UILabel labelStat;
    public Transform tr;
    public TweenScale tweenScale;

	// Use this for initialization
	void Start () 
    {
        ChagoMainLogic.self.SetOnUpgradeCarPerformance(new ChagoMainLogic.delegateUpgradeCarPerformance(OnUpgradeCarPerformance));
        ChagoMainLogic.self.SetOnScrollCar(new ChagoMainLogic.delegateScrollCar(OnScrollCar));
        ChagoMainLogic.self.SetOnScrollCarLook(new ChagoMainLogic.delegateScrollCarLook(OnScrollCarLook));
        ChagoMainLogic.self.SetOnPurchaseCar(new ChagoMainLogic.delegatePurchaseCar(OnPurchaseCar));
        ChagoMainLogic.self.SetOnUpgradeCarLook(new ChagoMainLogic.delegateUpgardeCarLook(OnUpgradeCarLook));

        UpdateBatteryGauge();
	}

    /// <summary>
    /// Values are read from AppGlobal.self each time, so the bars keep no state of their own.
    /// </summary>
    private void UpdateBatteryGauge()
    {
        float carBatteryGauge = AppGlobal.self.GetCurBatteryGauge();
        // The bar is a fraction of the limit: a gauge of 3.5 with a limit of 10 gives 0.35.
        curBar.value = carBatteryGauge / AppGlobal.self.LIMIT_BATTERY;

        // Equipped car and look are the same as the browsed ones, so there is no preview and the
        // next bar is emptied.
        if (AppGlobal.self.MyCarID == AppGlobal.self.MyCarTempID && AppGlobal.self.SelectModelLast == AppGlobal.self.SelectModel)
        {
            nextBar.value = 0.0f;
            // The label shows values times ten, truncated to int: 3.5 of 10 reads "35/100".
            labelStat.text = string.Format("{0}/{1}", (int)(carBatteryGauge * 10), (int)(AppGlobal.self.LIMIT_BATTERY * 10));
        }
        else
        {
            float carGauge = AppGlobal.self.GetCarBatteryGauge(AppGlobal.self.MyCarTempID);
            float carLookGauge = AppGlobal.self.GetCarLookBatteryGauge(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
            
            // The browsed total is the car's base gauge plus its look bonus. With a current 3.5
            // and a browsed 3.0 + 1.5, the difference is 1.0.
            float diffGauge = carGauge + carLookGauge - carBatteryGauge;
            nextBar.value = (carGauge + carLookGauge) / AppGlobal.self.LIMIT_BATTERY;

            // A difference of zero or more is shown in green with a plus sign; the example above
            // reads "45/100 [00FF00](+10)[-]" using NGUI colour tags.
            if (diffGauge >= 0.0f)
            {
                labelStat.text = string.Format("{0}/{1} [00FF00](+{2})[-]", 
                                               (int)((carGauge + carLookGauge) * 10), (int)(AppGlobal.self.LIMIT_BATTERY * 10), (int)(diffGauge *10));
            }
            else
            {
                // A negative value carries its own minus sign, so a difference of -0.5 reads
                // "(-5)" in red.
                labelStat.text = string.Format("{0}/{1} [FF0000]({2})[-]", 
                                               (int)((carGauge + carLookGauge) * 10), (int)(AppGlobal.self.LIMIT_BATTERY * 10), (int)(diffGauge * 10));
            }
        }
    }

    /// <summary>
    /// Turning the pulse off puts the scale back to one so the widget doesn't stay at a mid-tween
    /// size.
    /// </summary>
    public void SetActiveTweenScaleForGuide(bool isActive)
    {
        tweenScale.enabled = isActive;

        if (isActive == false)
        {
            tr.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Lets the guide move the widget under another transform, for example to lift it above a guide
    /// overlay.
    /// </summary>
    public void SetParentForGuide(Transform parent)
    {
        tr.parent = parent;
    }

    public void SetActiveWindow(bool isActive)
    {
        tr.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// All five callbacks ignore their arguments and recompute from AppGlobal.self.
    /// </summary>
    private void OnUpgradeCarPerformance(int carType, int carGrade)
    {
        UpdateBatteryGauge();
    }

    private void OnScrollCar(int carType, int carGrade)
    {
        UpdateBatteryGauge();
    }

    private void OnScrollCarLook(int carType, int carGrade)
    {
        UpdateBatteryGauge();
    }

    private void OnPurchaseCar(int carType, int carGrade)
    {
        UpdateBatteryGauge();
    }

    private void OnUpgradeCarLook(int carType, int carGrade)
    {
        UpdateBatteryGauge();
    }
}
