/*
 * Gem-paid button for the look upgrade. On enable, it fills its labels with the required level and
 * the gem price for the temporary car and selected model. A click delegates the upgrade to
 * ChagoMainLogic, and the scene moves to scene_mandlgo only when that call returns true.
 */
using UnityEngine;

/// <summary>
/// 차량 외형 업그레이드 젬으로 업그레이드 버튼
/// </summary>
public class ChagoUpgradeOkByGemButtonLogic : MonoBehaviour
{
    UILabel priceLabel;
    UILabel needLvLabel;
    UIButton upgradeBtn;

    void Awake()
    {
        // Labels are found by child order, including inactive ones. Index 0 must be the level
        // label and index 2 the price label, so reordering children changes what each shows.
        UILabel[] labelList = GetComponentsInChildren<UILabel>(true);
        priceLabel = labelList[2];
        needLvLabel = labelList[0];

        upgradeBtn = GetComponent<UIButton>();
    }

    void OnEnable()
    {
        needLvLabel.text = string.Format("LV.{0}", AppGlobal.self.GetCarLookNeedLevel(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel));
        priceLabel.text = string.Format("{0:#,##0}", AppGlobal.self.GetCarLookGemPrice(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel));
    }

    void OnClick()
    {
        if (ChagoMainLogic.self.UpgradeCarLook())
        {
            StartCoroutine(ChagoMainLogic.self.TaskMoveScene(SCENE.scene_mandlgo.ToString(), false, 0f, 1.5f));
        }
    }
}
