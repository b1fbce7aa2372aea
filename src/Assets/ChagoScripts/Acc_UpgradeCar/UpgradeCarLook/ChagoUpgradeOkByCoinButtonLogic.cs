/*
 * Coin-paid button for the look upgrade. The button is enabled only if the level requirement for
 * the temporary car and selected model is met, checked at Start and on every enable. A click
 * either buys with coins and moves to scene_mandlgo, or opens the gold shop.
 */
using UnityEngine;

/// <summary>
/// 차량 외형 업그레이드 골드로 업그레이드 버튼
/// </summary>
public class ChagoUpgradeOkByCoinButtonLogic : MonoBehaviour
{
    void Start()
    {
        GetComponent<UIButton>().isEnabled = AppGlobal.self.CanUpgradeCarLookByLevel(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
    }

    void OnEnable()
    {
        GetComponent<UIButton>().isEnabled = AppGlobal.self.CanUpgradeCarLookByLevel(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
    }

    void OnClick()
    {
        // If the coin check fails, the gold shop opens instead of upgrading.
        if (AppGlobal.self.CanUpgradeCarLookByCoin(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel))
        {
            AppGlobal.self.UpgradeCarLookByCoin(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel, false);
            // Disables the button right after the upgrade, before the scene change starts.
            GetComponent<UIButton>().isEnabled = false;
            StartCoroutine(ChagoMainLogic.self.TaskMoveScene( SCENE.scene_mandlgo.ToString(), false, 0f, 1.5f));
        }
        else
        {
            ChagoMainLogic.self.OpenPopupShop( ShopWindowLogic.SHOP_TYPE.GOLD );
        }
    }
}
