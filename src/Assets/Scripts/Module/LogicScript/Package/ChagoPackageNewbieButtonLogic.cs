/*
 * Drives the newbie package button on the main screen. Awake enables it only while the package is
 * unbought and applies that state to the button, collider, label color and decoration particle.
 * Start hooks four ChagoMainLogic callbacks: a newbie purchase re-reads the bought state, popups
 * and guides hide the particle, and closing the last popup or ending a guide brings it back when
 * the button is still active. Clicking opens the newbie popup only when active.
 */
using UnityEngine;

/// <summary>
/// Chago package newbie button logic.
/// </summary>
public class ChagoPackageNewbieButtonLogic : MonoBehaviour {

    #region Public Attribute

    // ui button
    public UIButton button;

    // button collider
    public Collider btnCollider;

    // button label
    public UILabel labelBtn;

    public GameObject objectDeco;

    public GameObject objectDecoParticle;

    // is active
    public bool isActive = false;

    #endregion // Public Attribute

    /// <summary>
    /// Label colors for the purchasable and bought states, chosen in SetUI.
    /// </summary>
    readonly Color activeColor = new Color(0.98f, 0.92f, 0.20f);
    readonly Color inActiveColor = new Color(0.30f, 0.30f, 0.20f);

    // Use this for initialization
    void Awake() {

        // is enable
        isActive = !AppGlobal.self.IsPurchasedPackage(PACKAGE_TYPE.NEWBIE);

        // update ui
        SetUI();
		
    }
    /// <summary>
    /// Registered after Awake has set the starting state these callbacks change.
    /// </summary>
    void Start() {
        ChagoMainLogic.self.SetOnPurchasePackage(OnPurchasePackage);
        ChagoMainLogic.self.SetOnOpenPopup(OnOpenPopup);
        ChagoMainLogic.self.SetOnClosePopup(OnClosePopup);
        ChagoMainLogic.self.SetOnPlayGuide(OnPlayGuide);
    }

    #region Custom Function

    // setting UI
    private void SetUI() {
        // Both the button component and its collider are switched, so a bought package no longer
        // takes clicks.
        button.enabled = isActive;
        button.UpdateColor(isActive, true);
        btnCollider.enabled = isActive;
        labelBtn.color = (isActive) ? activeColor : inActiveColor;

        // Particle shown only while the package is still for sale.
        objectDecoParticle.SetActive(isActive);
    }

    #endregion // Custom Function

    #region Button Event

    // on click button image
    void OnClick() {
        // Nothing opens once the package is bought.
        if(!isActive)
            return;
        
        ChagoMainLogic.self.OpenPopupPackageNewbie();
    }

    #endregion // Button Event

    #region Page Life Cycle

    // purchase package
    public void OnPurchasePackage(PACKAGE_TYPE packageType) {
        // Only newbie purchases matter; the state is read back from AppGlobal.
        if (packageType == PACKAGE_TYPE.NEWBIE) {
            // is enable
            isActive = !AppGlobal.self.IsPurchasedPackage(PACKAGE_TYPE.NEWBIE);

            // update ui
            SetUI();
        }
    }

    // open popup
    public void OnOpenPopup() {
        objectDecoParticle.SetActive(false);
    }

    // close popup
    public void OnClosePopup(int openPopupCount) {
        // Restored only when the open-popup count reaches zero, and only if still purchasable.
        if (openPopupCount <= 0) {
            objectDecoParticle.SetActive(isActive);
        }
    }

    // play guide
    public void OnPlayGuide(bool isPlay) {
        // Off during a guide; afterwards it follows isActive.
        if (isPlay) {
            objectDecoParticle.SetActive(false);
        } else {
            objectDecoParticle.SetActive(isActive);
        }
    }

    #endregion // Page Life Cycle
}
