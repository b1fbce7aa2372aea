/*
 * Runs the tire upgrade panel. It reads the tire level and gauges from AppGlobal, previews the
 * next level plus the selected model's tire bonus, and places the level on a six-step slider. At
 * the cap it swaps the buttons for the max marker. Upgrades go through ChagoMainLogic, whose
 * upgrade event brings the panel back here to redraw.
 */
using UnityEngine;

public class ChagoStatsUpgradeTireLogic : MonoBehaviour {
    public UISlider slider;

    public UILabel labelUpgradePrice;
    public UILabel labelRapidUpgradePrice;
    public UILabel labelStat;

    public GameObject objectMax;
    public GameObject objectUpgradeBtn;
    public GameObject objectRapidUpgradeBtn;

    void Awake( ) {
        // Runs before the first OnEnable, so the redraw always sees six steps.
        slider.numberOfSteps = 6;
    }

    void Start( ) {
        ChagoMainLogic.self.SetOnUpgradeCarPerformance( OnUpgradeCarPerformance );
    }

    void OnEnable( ) {
        UpdateModify();
    }

    /// <summary>
    /// 버튼 누르기
    /// </summary>
    public void ClickUpgradeButton() {
        ChagoMainLogic.self.UpgradeCarPerformance(ChagoMainLogic.CAR_UPGRADE_TYPE.TIRE);
    }

    /// <summary>
    /// 버튼 누르기(빠른업그레이드)
    /// </summary>
    public void ClickRapidUpgradeButton() {
        ChagoMainLogic.self.RapidUpgradeCarPerformance(ChagoMainLogic.CAR_UPGRADE_TYPE.TIRE);
    }

    void UpdateModify( ) {
        // 수치 표시 
        int curCarLevel = AppGlobal.self.GetCarTireLevel( AppGlobal.self.MyCarID );
        // Mathf.Min stops the lookup at MAX_LVSTAT, so a maxed car's preview stays at its own
        // level.
        float nextCarGause = AppGlobal.self.GetCarTireGauge(AppGlobal.self.MyCarID, Mathf.Min(curCarLevel+1, AppGlobal.MAX_LVSTAT));
        float curCarGause = AppGlobal.self.GetCurTireGauge();

        float lookCarGauge = AppGlobal.self.GetCarLookTireGauge(AppGlobal.self.MyCarID, AppGlobal.self.SelectModelLast);     // 모델 추가 수치
        
        // For a current gauge of 1.5, a next gauge of 2.0 and a bonus of 0.5, the gain is 1.0 and
        // the label reads "15 > 25 (+10)".
        float upGauge = nextCarGause + lookCarGauge - curCarGause;
        labelStat.text = string.Format("{0} > {1} [00FF00](+{2})[-]", (int)(curCarGause*10), (int)((nextCarGause+lookCarGauge)*10), (int)( (upGauge) * 10) );

        // 슬라이더
        slider.value = curCarLevel / 5f;

        if (curCarLevel == AppGlobal.MAX_LVSTAT)
        {
            objectMax.SetActive(true);
            objectUpgradeBtn.SetActive(false);
            objectRapidUpgradeBtn.SetActive(false);
        }
        else
        {
            // Normal and rapid prices are both read for the current level of the temporary car ID.
            int upgradeCarPrice = AppGlobal.self.GetCurCarUpgradePrice(AppGlobal.self.MyCarTempID, curCarLevel);
            int rapidUpgradeCarPrice = AppGlobal.self.GetCurCarRapidUpgradePrice(AppGlobal.self.MyCarTempID, curCarLevel);

            labelUpgradePrice.text = string.Format("{0}", upgradeCarPrice);
            labelRapidUpgradePrice.text = string.Format("{0}", rapidUpgradeCarPrice);
            objectMax.SetActive(false);
            objectUpgradeBtn.SetActive(true);
            objectRapidUpgradeBtn.SetActive(true);
        }
    }

    /// <summary>
    /// 차량 성능 업그레이드시
    /// </summary>
    public void OnUpgradeCarPerformance(int carType, int carGrade) {
        // Redraws on every reported upgrade, whatever car type or grade is passed.
        UpdateModify();
    }
}
