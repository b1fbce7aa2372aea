/*
 * Fills the maximum mode window's car name and four stat labels once, in Awake. Each stat adds two
 * gauges for the car type AppGlobal.MAXIMUM_MODE_CAR_TYPE: its gauge at AppGlobal.MAX_LVSTAT and
 * its look gauge at AppGlobal.MAXIMUM_MODE_CAR_GRADE. The result is shown after a localized stat
 * name as an integer.
 */
using UnityEngine;

public class MaximumModeWindowLogic : MonoBehaviour
{
    public UILabel labelCarName;
    public UILabel labelSpeed;
    public UILabel labelBattery;
    public UILabel labelMotor;
    public UILabel labelTire;

    /// <summary>
    /// Entries are read by position: speed uses index 0, battery 1, motor 2 and tire 3, so motor
    /// shows key ChagoCarStat3 and tire shows ChagoCarStat2.
    /// </summary>
    string[] localizeKeyCarStat = new string[4]{ "ChagoCarStat0", "ChagoCarStat1", "ChagoCarStat3", "ChagoCarStat2" };

    void Awake()
    {
        SetUI();
    }

    void SetUI()
    {
        float fMyValue = 0.0f;
        float fLookValue = 0.0f;
        //CarName
        labelCarName.text = AppGlobal.GetLocalizeStringByKey(AppGlobal.GetLocalizeKeyCarName(AppGlobal.MAXIMUM_MODE_CAR_TYPE));
        //Speed
        fMyValue = AppGlobal.self.GetCarSpeedGauge(AppGlobal.MAXIMUM_MODE_CAR_TYPE, AppGlobal.MAX_LVSTAT);
        fLookValue = AppGlobal.self.GetCarLookSpeedGauge(AppGlobal.MAXIMUM_MODE_CAR_TYPE, AppGlobal.MAXIMUM_MODE_CAR_GRADE);
        // The summed gauge is scaled by 10 and truncated by the int cast, e.g. 3.2 + 1.57 = 4.77
        // gives 47.7, shown as 47.
        labelSpeed.text = string.Format("{0} : {1}", AppGlobal.GetLocalizeStringByKey(localizeKeyCarStat[0]), (int)((fMyValue + fLookValue) * 10.0f));
        //Battery
        fMyValue = AppGlobal.self.GetCarBatteryGauge(AppGlobal.MAXIMUM_MODE_CAR_TYPE, AppGlobal.MAX_LVSTAT);
        fLookValue = AppGlobal.self.GetCarLookBatteryGauge(AppGlobal.MAXIMUM_MODE_CAR_TYPE, AppGlobal.MAXIMUM_MODE_CAR_GRADE);
        labelBattery.text = string.Format("{0} : {1}", AppGlobal.GetLocalizeStringByKey(localizeKeyCarStat[1]), (int)((fMyValue + fLookValue) * 10.0f));
        //Motor
        fMyValue = AppGlobal.self.GetCarMotorGauge(AppGlobal.MAXIMUM_MODE_CAR_TYPE, AppGlobal.MAX_LVSTAT);
        fLookValue = AppGlobal.self.GetCarLookMotorGauge(AppGlobal.MAXIMUM_MODE_CAR_TYPE, AppGlobal.MAXIMUM_MODE_CAR_GRADE);
        labelMotor.text = string.Format("{0} : {1}", AppGlobal.GetLocalizeStringByKey(localizeKeyCarStat[2]), (int)((fMyValue + fLookValue) * 10.0f));
        //Tire
        fMyValue = AppGlobal.self.GetCarTireGauge(AppGlobal.MAXIMUM_MODE_CAR_TYPE, AppGlobal.MAX_LVSTAT);
        fLookValue = AppGlobal.self.GetCarLookTireGauge(AppGlobal.MAXIMUM_MODE_CAR_TYPE, AppGlobal.MAXIMUM_MODE_CAR_GRADE);
        labelTire.text = string.Format("{0} : {1}", AppGlobal.GetLocalizeStringByKey(localizeKeyCarStat[3]), (int)((fMyValue + fLookValue) * 10.0f));
    }
}
