/*
 * Lets the player upgrade a car's look. The button is enabled only for a purchased car whose
 * browsed look grade (SelectModel) is exactly one above its purchased grade. For example,
 * purchased grade 1 with look 2 enables it, while look 3 or look 1 disables it. A click opens the
 * upgrade popup through ChagoMainLogic.self, or at one guide step only hides the guide.
 */
using UnityEngine;

public class ChagoUpgradeButtonLogic : MonoBehaviour 
{
    public UIButton upgradeBtn;
    public GameObject objectUpgradePanel;
    public GameObject go;

    public void SetActiveButton(bool isActive)
    {
        // Toggles the whole go object; this differs from isEnabled, which only greys the button.
        go.SetActive(isActive);
    }

    public void UpdateButtonStat()
    {
        int carType = AppGlobal.self.MyCarTempID;
        int carPurchasedGrade = AppGlobal.self.GetCarPurchasedGrade(carType);
        int carLookGrade = AppGlobal.self.SelectModel;

        // Both conditions must hold; an unpurchased car leaves the button disabled whatever its
        // grades are.
        if (AppGlobal.self.IsPurchasedCar(carType) && carPurchasedGrade + 1 == carLookGrade)
            upgradeBtn.isEnabled = true;
        else
            upgradeBtn.isEnabled = false;
    }

    private void OnClick()
    {
        int carType = AppGlobal.self.MyCarTempID;
        int carPurchasedGrade = AppGlobal.self.GetCarPurchasedGrade(carType);
        int carLookGrade = AppGlobal.self.SelectModel;
        // The click checks the condition again so a stale enabled state can't open the popup; if
        // it fails, the button is disabled here.
        if (AppGlobal.self.IsPurchasedCar(carType) && carPurchasedGrade + 1 == carLookGrade)
        {
            // Outside the guide the click opens the popup. During the guide only
            // UPGRADE_CARLOOK_STEP4 reacts, by hiding the guide, and other steps ignore the click.
            if (ChagoGuideLogic.self.CurGuideStep == GUIDE_STEP.NONE)
            {
                ChagoMainLogic.self.OpenPopupUpgradeCarLook();
            }
            else 
            {
                if (ChagoGuideLogic.self.CurGuideStep == GUIDE_STEP.UPGRADE_CARLOOK_STEP4)
                {
                    ChagoGuideLogic.self.HideGuide();
                }
            }

        }
        else
        {
            upgradeBtn.isEnabled = false;
        }
    }
}
