/*
 * On enable, shows the gem price of the look upgrade for the temporary car and selected model,
 * with thousands separators, on the UILabel attached to this object.
 */
using UnityEngine;

/// <summary>
/// 다음 단계전 가격.
/// </summary>
public class ChagoUpgradePriceLabelLogic : MonoBehaviour
{
    UILabel priceLabel;

    void Awake()
    {
        priceLabel = GetComponent<UILabel>();
    }

    void OnEnable()
    {
        int carTempId = AppGlobal.self.MyCarTempID;
        int selectModel = AppGlobal.self.SelectModel;

        priceLabel.text = string.Format("{0:#,##0}", AppGlobal.self.GetCarLookGemPrice(carTempId, selectModel));
    }
}
