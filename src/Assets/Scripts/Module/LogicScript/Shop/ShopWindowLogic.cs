/*
 * Runs the shop window with three tabs, gem, gold and item, each with its own content object,
 * selection edge and localized title. OpenPopup shows the window and the requested tab; MoveTab
 * swaps the old tab's content and edge for the new one's and changes the title; OnDisable switches
 * every content and edge off. SHOP_TYPE values do not match the edge and title index: gem uses
 * index 0, gold 1 and item 2. The close button closes through ChagoMainLogic, while the back key
 * closes locally.
 */
using UnityEngine;


/// <summary>
/// Shop window logic.
/// </summary>
public class ShopWindowLogic : MonoBehaviour {

    // shop type
    public enum SHOP_TYPE { GOLD = 0, GEM, ITEM }

    #region Public Attribute

    // shop content
    public GameObject objectCashContent;
    /// <summary>
    /// Exactly one of the three contents is meant to be on while the window is open.
    /// </summary>
    public GameObject objectCoinContent;
    public GameObject objectItemContent;

    /// <summary>
    /// Title whose key is swapped to one of localizeKeyShopTitle and re-localized.
    /// </summary>
    public UILocalize localizeShopTitle;

    /// <summary>
    /// Root object shown by OpenPopup and hidden by ClosePopup.
    /// </summary>
    public GameObject go;

    /// <summary>
    /// Read by GetPanelDepth.
    /// </summary>
    public UIPanel uiPanel;

    // object edge list
    public GameObject[] objectSelectEdgeList = new GameObject[3];

    #endregion // Public Attribute

    #region Private Attribute

    /// <summary>
    /// Tab that MoveTab switches away from; before OpenPopup it holds the enum default, GOLD.
    /// </summary>
    private SHOP_TYPE curType;

    // string key
    readonly string[] localizeKeyShopTitle = new string[3] { "ShopCashTitle", "ShopCoinTitle", "ShopTitle", };
    #endregion // Private Attribute

    #region Life Cycle

    // on disable
    void OnDisable() {
        // Unity object checks skip missing references; only active contents are turned off.
        if (objectCashContent && objectCashContent.activeSelf)
            objectCashContent.SetActive(false);
        if (objectCoinContent && objectCoinContent.activeSelf)
            objectCoinContent.SetActive(false);
        if (objectItemContent && objectItemContent.activeSelf)
            objectItemContent.SetActive(false);

        // disable select edge
        int count = objectSelectEdgeList.Length;
        // The edge list is not null-checked, so every slot must be assigned.
        for (int i = 0; i < count; ++i) {
            objectSelectEdgeList[i].SetActive(false);
        }
    }

    #endregion // Life Cycle

    /// <summary>
    /// Turns on only the chosen content and edge, counting on the others already being off as
    /// OnDisable leaves them.
    /// </summary>
    public void OpenPopup(SHOP_TYPE shopType) {
        curType = shopType;

        // Edge and title index, not the enum value: GOLD is 0 in the enum but 1 here.
        int shopTitleIndex = 0;

        go.SetActive(true);

        switch (shopType) {
            case SHOP_TYPE.GOLD:
                objectCoinContent.SetActive(true);

                shopTitleIndex = 1;

                break;
            case SHOP_TYPE.GEM:
                objectCashContent.SetActive(true);
                // Index 0 is the gem edge, which the shared line below turns on again.
                objectSelectEdgeList[0].SetActive(true);

                shopTitleIndex = 0;

                break;
            case SHOP_TYPE.ITEM:
                objectItemContent.SetActive(true);
                // (int)SHOP_TYPE.ITEM is 2, the same slot shopTitleIndex points at.
                objectSelectEdgeList[(int)SHOP_TYPE.ITEM].SetActive(true);

                shopTitleIndex = 2;

                break;
        }

        // enable select edge
        objectSelectEdgeList[shopTitleIndex].SetActive(true);

        // change shop title
        localizeShopTitle.key = localizeKeyShopTitle[shopTitleIndex];
        // Re-localizes so the new key takes effect.
        localizeShopTitle.Localize();
    }
    public void ClosePopup() {
        go.SetActive(false);
    }

    // move tab
    public void MoveTab(SHOP_TYPE shopType) {

        // Same tab: nothing changes.
        if (curType == shopType)
            return;

        int oldSelectIndex = 0;
        int newSelectIndex = 0;

        // Clears the old tab by curType, so curType must still hold the old value here.
        switch (curType) {
            case SHOP_TYPE.GOLD:
                oldSelectIndex = 1;

                objectCoinContent.SetActive(false);
                break;
            case SHOP_TYPE.GEM:
                oldSelectIndex = 0;

                objectCashContent.SetActive(false);
                break;
            case SHOP_TYPE.ITEM:
                oldSelectIndex = 2;

                objectItemContent.SetActive(false);
                break;
        }

        // disable select edge
        objectSelectEdgeList[oldSelectIndex].SetActive(false);

        // e.g. from GEM to GOLD: edge 0 and cash content go off, edge 1 and coin content come on,
        // and the title becomes "ShopCoinTitle".
        switch (shopType) {
            case SHOP_TYPE.GOLD:
                newSelectIndex = 1;

                objectCoinContent.SetActive(true);
                break;
            case SHOP_TYPE.GEM:
                newSelectIndex = 0;

                objectCashContent.SetActive(true);
                break;
            case SHOP_TYPE.ITEM:
                newSelectIndex = 2;

                objectItemContent.SetActive(true);
                break;
        }

        // enable select edge
        objectSelectEdgeList[newSelectIndex].SetActive(true);

        // change shop title
        localizeShopTitle.key = localizeKeyShopTitle[newSelectIndex];
        localizeShopTitle.Localize();

        // Updated last, after both switches have read the old value.
        curType = shopType;
    }

    public int GetPanelDepth() {
        return uiPanel.depth;
    }

    #region Button Event

    // close button
    public void ClickCloseButton() {

        // Closes through ChagoMainLogic so its popup records are updated.
        ChagoMainLogic.self.ClosePopup(POPUP_TYPE.SHOP);
    }
    // back key
    public bool PushBackKey() {

        // Always handles the key, closing locally without ChagoMainLogic.
        ClosePopup();

        return true;
    }

    #endregion // Button Event
}
