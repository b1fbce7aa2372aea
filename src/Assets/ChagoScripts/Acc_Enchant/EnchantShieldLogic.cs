/*
 * Works like the magnetic panel, but for the shield skill and paid in coins. Start shows the grade
 * and price, and a press checks the cap and the coin balance, buys the upgrade, refreshes the
 * slider and label, and advances the shield mission.
 */
using UnityEngine;

public class EnchantShieldLogic : MonoBehaviour {
    public UISlider slider;
    public UILabel label;
    public GameObject objectBtn;
    public GameObject objectMax;
    public GameObject objectPrice;

    int price;

    // Use this for initialization
    void Start () {
        slider.numberOfSteps = 6;
        UpdateStat();
    }
	
    /// <summary>
    /// 버튼 클릭
    /// </summary>
    public void ClickButton( ) {
        if (AppGlobal.self.ShieldGrade == AppGlobal.MAX_SKILL_GRADE )
            return;

        if ( AppGlobal.self.MyCoin < price) {
            // Reports only the coin shortfall. For example, a price of 500 with 200 coins passes
            // 300.
            ChagoMainLogic.self.ProcessLackCoin( price- AppGlobal.self.MyCoin);
            return;
        }

        AppGlobal.self.BuyShieldUpgrade( price );
        UpdateStat( );
        UpdateMission();
    }

    void UpdateStat( ) {
        if (AppGlobal.self.ShieldGrade == AppGlobal.MAX_SKILL_GRADE) {
            objectBtn.SetActive( false );
            objectPrice.SetActive( false );
            objectMax.SetActive( true );
            slider.value = 1;
        } else {
            price = AppGlobal.self.GetPriceSkillUpgrade(SKILL_TYPE.SHIELD, AppGlobal.self.ShieldGrade);
            // Maps the grade onto the six-step slider, so grade 2 shows 0.4.
            slider.value = AppGlobal.self.ShieldGrade/5f;
            label.text = string.Format("{0:#,##0}", price);
        }
    }
    void UpdateMission()
    {
        // ClearMission runs only when the mission update returns 1.
        if (AppGlobal.self.UpdateMission(MISSION_TYPE.UPGRADE_SKILL_SHIELD, 1) == 1)
        {
            ChagoMainLogic.self.ClearMission();
        }
    }
}
