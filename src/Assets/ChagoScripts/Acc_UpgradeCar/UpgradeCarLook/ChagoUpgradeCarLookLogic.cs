using UnityEngine;

/// <summary>
/// 차량 외형 업그레이드 로직
/// </summary>
public class ChagoUpgradeCarLookLogic : MonoBehaviour
{
    public GameObject go;
    public UIPanel uiPanel;

    /// <summary>
    /// 팝업 열기.
    /// </summary>
    public void OpenPopup()
    {
        go.SetActive(true);
    }

    /// <summary>
    /// 팝업 닫기.
    /// </summary>
    public void ClosePopup()
    {
        go.SetActive(false);
    }

    /// <summary>
    /// 버튼 클릭 - 취소 버튼.
    /// </summary>
    public void ClickCancelButton()
    {
        // Cancel closes through ChagoMainLogic by popup type instead of hiding go directly.
        ChagoMainLogic.self.ClosePopup(POPUP_TYPE.UPGRADE_CAR_LOOK);
    }

    /// <summary>
    /// 백키 처리.
    /// </summary>
    public void PushBackKey()
    {
        // The back key only hides go and does not go through ChagoMainLogic like cancel does.
        go.SetActive(false);
    }

    /// <summary>
    /// 현재 패널 depth값 얻어 내기.
    /// </summary>
    public int GetPanelDepth()
    {
        return uiPanel.depth;
    }
}
