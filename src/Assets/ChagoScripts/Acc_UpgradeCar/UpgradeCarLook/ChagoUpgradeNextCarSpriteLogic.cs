/*
 * When enabled, shows the car sprite for the selected model. The name joins "chago_car", the
 * temporary car ID and SelectModel, so ID 3 with model 2 gives "chago_car32".
 */
using UnityEngine;

/// <summary>
/// 다음 단계 차량 이미지
/// </summary>
public class ChagoUpgradeNextCarSpriteLogic : MonoBehaviour
{
    public UISprite carSprite;

    void OnEnable()
    {
        int carTempId = AppGlobal.self.MyCarTempID;
        int selectModel = AppGlobal.self.SelectModel;

        carSprite.spriteName = string.Format("chago_car{0}{1}", carTempId, selectModel);
    }
}
