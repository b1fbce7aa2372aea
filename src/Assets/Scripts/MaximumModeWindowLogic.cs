using UnityEngine;

public class MaximumModeWindowLogic : MonoBehaviour
{
    public UILabel labelCarName;
    public UILabel labelSpeed;
    public UILabel labelBattery;
    public UILabel labelMotor;
    public UILabel labelTire;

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
        labelCarName.text = AppGlobal.GetLocalizeStringByKey(AppGlobal.GetLocalizeKeyCarName(4));
        //Speed
        fMyValue = AppGlobal.self.GetCarSpeedGauge(4, 5);
        fLookValue = AppGlobal.self.GetCarLookSpeedGauge(4, 4);
        labelSpeed.text = string.Format("{0} : {1}", AppGlobal.GetLocalizeStringByKey(localizeKeyCarStat[0]), (int)((fMyValue + fLookValue) * 10.0f));
        //Battery
        fMyValue = AppGlobal.self.GetCarBatteryGauge(4, 5);
        fLookValue = AppGlobal.self.GetCarLookBatteryGauge(4, 4);
        labelBattery.text = string.Format("{0} : {1}", AppGlobal.GetLocalizeStringByKey(localizeKeyCarStat[1]), (int)((fMyValue + fLookValue) * 10.0f));
        //Motor
        fMyValue = AppGlobal.self.GetCarMotorGauge(4, 5);
        fLookValue = AppGlobal.self.GetCarLookMotorGauge(4, 4);
        labelMotor.text = string.Format("{0} : {1}", AppGlobal.GetLocalizeStringByKey(localizeKeyCarStat[2]), (int)((fMyValue + fLookValue) * 10.0f));
        //Tire
        fMyValue = AppGlobal.self.GetCarTireGauge(4, 5);
        fLookValue = AppGlobal.self.GetCarLookTireGauge(4, 4);
        labelTire.text = string.Format("{0} : {1}", AppGlobal.GetLocalizeStringByKey(localizeKeyCarStat[3]), (int)((fMyValue + fLookValue) * 10.0f));
    }
}
