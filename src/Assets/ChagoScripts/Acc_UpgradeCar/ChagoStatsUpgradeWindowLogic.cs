/*
 * Hosts the performance upgrade popup and its four stat sub-windows. OpenPopup shows the popup
 * root and then the sub-window that matches the requested type. OnDisable hides any sub-window
 * left active, so each opening shows only the requested one. Cancel goes through ChagoMainLogic,
 * while the back key hides the root directly and reports that it was handled.
 */
using UnityEngine;

/// <summary>
/// 성능업그레이드 창 (구(튜닝샵) 3단계)
/// </summary>
public class ChagoStatsUpgradeWindowLogic : MonoBehaviour {
    public GameObject go;
    public UIPanel uiPanel;

    public GameObject objectSpeedWindow;
    public GameObject objectBatteryWindow;
    public GameObject objectMotorWindow;
    public GameObject objectTireWindow;

    /// <summary>
    /// 비활성화.
    /// </summary>
    void OnDisable( ) {
        // Each reference is null-checked and deactivated only if active, so missing or already
        // hidden windows are skipped.
        if (objectSpeedWindow && objectSpeedWindow.activeSelf)
            objectSpeedWindow.SetActive( false );
        if (objectBatteryWindow && objectBatteryWindow.activeSelf )
            objectBatteryWindow.SetActive( false );
        if (objectMotorWindow && objectMotorWindow.activeSelf )
            objectMotorWindow.SetActive( false );
        if (objectTireWindow && objectTireWindow.activeSelf )
            objectTireWindow.SetActive( false );
    }

    /// <summary>
    /// 팝업 열기.
    /// </summary>
    public void OpenPopup( ChagoMainLogic.CAR_UPGRADE_TYPE upgradeType) {
        // The root is activated before the sub-window. A type with no matching case shows the root
        // with no sub-window.
        go.SetActive( true );

        switch( upgradeType ) {
            case ChagoMainLogic.CAR_UPGRADE_TYPE.SPEED:
                objectSpeedWindow.SetActive( true );
                break;
            case ChagoMainLogic.CAR_UPGRADE_TYPE.BATTERY:
                objectBatteryWindow.SetActive( true );
                break;
            case ChagoMainLogic.CAR_UPGRADE_TYPE.MOTOR:
                objectMotorWindow.SetActive( true );
                break;
            case ChagoMainLogic.CAR_UPGRADE_TYPE.TIRE:
                objectTireWindow.SetActive( true );
                break;
        }
    }

    /// <summary>
    /// 팝업 닫기.
    /// </summary>
    public void ClosePopup( ) {
        go.SetActive( false );
    }

    /// <summary>
    /// 버튼 클릭 - 취소 버튼.
    /// </summary>
    public void ClickCancelButton( ) {        
        // Closes through ChagoMainLogic with this popup's type instead of hiding the root here.
        ChagoMainLogic.self.ClosePopup(POPUP_TYPE.UPGRADE_CAR_PERFORMANCE);
    }

    /// <summary>
    /// 백키 처리.
    /// </summary>
    public bool PushBackKey( )
    {
        // Returns true after hiding the root, so the caller treats the back key as consumed.
        go.SetActive( false );
        return true;
    }

    /// <summary>
    /// 현재 패널 depth값 얻어 내기.
    /// </summary>
    public int GetPanelDepth( ) { 
        // Lets callers compare this popup's NGUI panel depth with other panels.
        return uiPanel.depth;
    }
}
