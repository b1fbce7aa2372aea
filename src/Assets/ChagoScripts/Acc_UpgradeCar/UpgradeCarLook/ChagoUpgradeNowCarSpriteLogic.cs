/*
 * When enabled, shows the car sprite for the last selected model. The name is built as "chago_car"
 * plus the temporary car ID plus SelectModelLast.
 */
using UnityEngine;

/// <summary>
/// 현재 단계 차량 이미지.
/// </summary>
public class ChagoUpgradeNowCarSpriteLogic : MonoBehaviour
{
    public UISprite carSprite;

    void OnEnable()
    {
        int carTempId= AppGlobal.self.MyCarTempID;
        int selectModelLast = AppGlobal.self.SelectModelLast;

        carSprite.spriteName = string.Format("chago_car{0}{1}", carTempId, selectModelLast);
    }
}
