using UnityEngine;

/// <summary>
/// Chago shop coin content button logic.
/// </summary>
public class ChagoShopCoinContentButtonLogic : MonoBehaviour {

    #region Button Event

    // Button
    void OnClick() {

        // Switches the shop to its GOLD tab; no state is kept here.
        ChagoMainLogic.self.MoveTabPopupShop(ShopWindowLogic.SHOP_TYPE.GOLD);
    }

    #endregion // Button Event
}
