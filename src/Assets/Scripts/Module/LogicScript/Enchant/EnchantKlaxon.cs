/*
 * Shows the klaxon skill's upgrade state and sells the next grade for coins. Start gives the
 * slider six stops and calls UpdateStat, which caches the price and draws the slider and label.
 * ClickButton reports a coin shortfall or spends the cached price, redraws and advances the
 * klaxon-upgrade mission. The maximum grade hides the button and price and shows the max marker.
 */
using UnityEngine;
using System;

/// <summary>
/// Enchant klaxon.
/// </summary>
public class EnchantKlaxon : MonoBehaviour {

    #region Public Attribute

    // slider
    public UISlider slider;

    // label
    public UILabel label;

    /// <summary>
    /// Toggled only by UpdateStat's max-grade branch, which hides button and price and shows the
    /// max marker.
    /// </summary>
    public GameObject objectBtn;
    public GameObject objectMax;

    public GameObject objectPrice;

    #endregion // Public Attribute

    #region Private Attribute

    /// <summary>
    /// Next klaxon grade's coin cost; UpdateStat writes it, ClickButton reads it.
    /// </summary>
    private int price;

    #endregion // Private Attribute

    #region Life Cycle

    void Start() {
        // Six stops map grades to 0, 0.2, 0.4, 0.6, 0.8 and 1.0.
        slider.numberOfSteps = 6;

        UpdateStat();
    }

    #endregion // Life Cycle

    #region Button Event

    // click button
    public void ClickButton() {
        // At the max grade the cached price is stale, so nothing is bought; a coin shortfall
        // passes only the difference, e.g. 3,000 needed with 1,000 held sends 2,000.
        if (AppGlobal.self.KlaxonGrade == AppGlobal.MAX_SKILL_GRADE)
            return;

        // not enough coin
        if (AppGlobal.self.MyCoin < price) {

            // process lack coin
            ChagoMainLogic.self.ProcessLackCoin(price - AppGlobal.self.MyCoin);

            // success buy upgrade
        } else {

            // buy 
            AppGlobal.self.BuyKlaxonUpgrade(price);

            // update
            UpdateStat();

            // update mission
            UpdateMission();
        }
    }

    #endregion // Button Event

    // update stat
    void UpdateStat() {
        if (AppGlobal.self.KlaxonGrade == AppGlobal.MAX_SKILL_GRADE) {
            objectBtn.SetActive(false);
            objectPrice.SetActive(false);

            objectMax.SetActive(true);

            slider.value = 1.0f;

        } else {
            // Keyed by the current KlaxonGrade, so the price tracks the grade after each purchase.
            price = AppGlobal.self.GetPriceSkillUpgrade(SKILL_TYPE.KLAXON_COOLTIME, AppGlobal.self.KlaxonGrade);

            // Grade 5 would give 1.0; float division keeps lower grades from rounding to 0.
            slider.value = AppGlobal.self.KlaxonGrade / 5.0f;
            label.text = string.Format("{0:#,##0}", price);
        }
    }

    // update mission
    void UpdateMission() {
        // ClearMission runs only on a return of 1.
        if (AppGlobal.self.UpdateMission(MISSION_TYPE.UPGRADE_SKILL_KLAXON, 1) == 1) {

            // clear mission
            ChagoMainLogic.self.ClearMission();
        }
    }
}
