using UnityEngine;

/// <summary>
/// Chago shop item content button logic.
/// </summary>
public class ChagoShopItemContentButtonLogic : MonoBehaviour {

    #region Button Event

    // Button
    void OnClick() {

        // Switches the shop to its ITEM tab; no state is kept here.
        ChagoMainLogic.self.MoveTabPopupShop(ShopWindowLogic.SHOP_TYPE.ITEM);
    }

    #endregion // Button Event
}
