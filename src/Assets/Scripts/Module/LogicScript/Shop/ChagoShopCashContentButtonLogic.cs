using UnityEngine;

/// <summary>
/// Chago shop cash content button logic.
/// </summary>
public class ChagoShopCashContentButtonLogic : MonoBehaviour {

    #region Button Event

    // Button
    void OnClick() {

        // Switches the shop to its GEM tab; no state is kept here.
        ChagoMainLogic.self.MoveTabPopupShop(ShopWindowLogic.SHOP_TYPE.GEM);
    }

    #endregion // Button Event
}
