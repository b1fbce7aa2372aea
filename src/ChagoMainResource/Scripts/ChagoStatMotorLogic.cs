/*
 * Draws the motor stat as a current bar, a preview bar and a text label, and redraws them whenever
 * ChagoMainLogic.self reports a performance upgrade, scroll, scroll of look, purchase or look
 * upgrade. UpdateMotorGauge is public and compares the equipped car and look (MyCarID,
 * SelectModelLast) with the browsed ones (MyCarTempID, SelectModel). When they match only the
 * current value shows; otherwise the preview bar shows the browsed total and the label shows the
 * difference in green or red. The guide methods let tutorial code reparent, pulse and show or hide
 * the widget through tr.
 */
using UnityEngine;

public class ChagoStatMotorLogic : MonoBehaviour 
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

        UpdateMotorGauge();
	}

    /// <summary>
    /// Public, so other code can force a redraw; every value is read fresh from AppGlobal.self.
    /// </summary>
    public void UpdateMotorGauge()
    {
        float carMotorGauge = AppGlobal.self.GetCurMotorGauge();
        // The bar is a fraction of LIMIT_MOTOR: a gauge of 2.5 with a limit of 5 gives 0.5.
        curBar.value = carMotorGauge / AppGlobal.self.LIMIT_MOTOR;
        
        // Equipped car and look are the same as the browsed ones, so there is no preview and the
        // next bar is emptied.
        if (AppGlobal.self.MyCarID == AppGlobal.self.MyCarTempID && AppGlobal.self.SelectModelLast == AppGlobal.self.SelectModel)
        {
            nextBar.value = 0.0f;
            // Values are shown times ten, truncated: 2.5 of 5 reads "25/50".
            labelStat.text = string.Format("{0}/{1}", (int)(carMotorGauge * 10), (int)(AppGlobal.self.LIMIT_MOTOR * 10));
        }
        else
        {
            float carGauge = AppGlobal.self.GetCarMotorGauge(AppGlobal.self.MyCarTempID);
            float carLookGauge = AppGlobal.self.GetCarLookMotorGauge(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
            
            // The browsed total is the car's motor gauge plus the look bonus; a current 2.5
            // against 2.0 + 1.0 gives 0.5.
            float diffGauge = carGauge + carLookGauge - carMotorGauge;
            nextBar.value = (carGauge + carLookGauge) / AppGlobal.self.LIMIT_MOTOR;
            // Zero or more is shown in green with a plus sign, so the example reads "30/50
            // [00FF00](+5)[-]".
            if (diffGauge >= 0.0f)
            {
                labelStat.text = string.Format("{0}/{1} [00FF00](+{2})[-]", 
                                               (int)((carGauge + carLookGauge) * 10), (int)(AppGlobal.self.LIMIT_MOTOR * 10), (int)(diffGauge *10));
            }
            else
            {
                // A negative difference carries its own minus sign in red, for example "(-5)" for
                // -0.5.
                labelStat.text = string.Format("{0}/{1} [FF0000]({2})[-]", 
                                               (int)((carGauge + carLookGauge) * 10), (int)(AppGlobal.self.LIMIT_MOTOR * 10), (int)(diffGauge * 10));
            }
        }
    }

    /// <summary>
    /// Scale goes back to one when the pulse stops so the widget doesn't stay at a mid-tween size.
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
    /// Lets the guide reparent the widget, for example above a guide overlay.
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
        UpdateMotorGauge();
    }

    private void OnScrollCar(int carType, int carGrade)
    {
        UpdateMotorGauge();
    }

    private void OnScrollCarLook(int carType, int carGrade)
    {
        UpdateMotorGauge();
    }

    private void OnPurchaseCar(int carType, int carGrade)
    {
        UpdateMotorGauge();
    }

    private void OnUpgradeCarLook(int carType, int carGrade)
    {
        UpdateMotorGauge();
    }
}
