/*
 * Shows the bolt skill's upgrade state and sells the next grade for gems. Start sets the slider to
 * six stops and calls UpdateStat, which caches the next grade's price and draws the slider and
 * price label. ClickButton either reports the gem shortfall or spends the cached price through
 * AppGlobal, then redraws and advances the bolt-upgrade mission. At the maximum grade the buy
 * button and price are hidden and the max marker is shown.
 */
using UnityEngine;
using System;

/// <summary>
/// Enchant bolt.
/// </summary>
public class EnchantBolt : MonoBehaviour {

    #region Public Attribute

    // slider
    public UISlider slider;

    // label
    public UILabel label;
    public UILabel labelMultifly;

    /// <summary>
    /// Only UpdateStat's max-grade branch touches these three: it hides the button and price and
    /// shows the max marker, and nothing here turns them back.
    /// </summary>
    public GameObject objectBtn;
    public GameObject objectMax;

    public GameObject objectPrice;

    #endregion // Public Attribute

    #region Private Attribute

    /// <summary>
    /// Gem cost of the next grade, written only by UpdateStat; ClickButton compares and spends it,
    /// so it must be filled by Start before the first click.
    /// </summary>
    private int price;

    #endregion // Private Attribute

    #region Life Cycle

    void Start() {
        // Six steps give stops at 0, 0.2, 0.4, 0.6, 0.8 and 1.0, matching the grade / 5 value
        // UpdateStat writes.
        slider.numberOfSteps = 6;

        UpdateStat();
    }

    #endregion // Life Cycle

    #region Button Event

    // click button
    public void ClickButton() {
        // UpdateStat stops refreshing price at the max grade, so returning here keeps the last
        // cached value from being spent; when gems are short only the shortfall is passed on, e.g.
        // price 1,500 with 1,200 gems sends 300.
        if (AppGlobal.self.BoltGrade == AppGlobal.MAX_SKILL_GRADE)
            return;

        // not enough gem
        if (AppGlobal.self.MyGem < price) {

            // process lack gem
            ChagoMainLogic.self.ProcessLackGem(price - AppGlobal.self.MyGem);

        // success buy upgrade bolt
        } else {

            // buy 
            AppGlobal.self.BuyBoltUpgrade(price);

            // update
            UpdateStat();

            // update mission
            UpdateMission();
        }
    }

    #endregion // Button Event

    // update multifly
    void UpdateMultifly() {
    }

    // update stat
    void UpdateStat() {
        if (AppGlobal.self.BoltGrade == AppGlobal.MAX_SKILL_GRADE) {
            objectBtn.SetActive(false);
            objectPrice.SetActive(false);

            objectMax.SetActive(true);

            slider.value = 1.0f;

        } else {
            // The price is looked up by the grade AppGlobal reports now, so after a purchase this
            // call follows whatever grade the purchase left.
            price = AppGlobal.self.GetPriceSkillUpgrade(SKILL_TYPE.BOLT_AMOUNT, AppGlobal.self.BoltGrade);

            // Dividing by the float 5.0f keeps the integer grade from truncating: grade 3 gives
            // 0.6, not 0.
            slider.value = AppGlobal.self.BoltGrade / 5.0f;
            // The format groups thousands, e.g. 12500 shows as 12,500.
            label.text = string.Format("{0:#,##0}", price);
        }
    }

    // update mission
    void UpdateMission() {
        // ClearMission runs only when UpdateMission returns exactly 1 after one upgrade is
        // reported.
        if (AppGlobal.self.UpdateMission(MISSION_TYPE.UPGRADE_SKILL_BOLT, 1) == 1) {

            // clear mission
            ChagoMainLogic.self.ClearMission();
        }
    }
}
