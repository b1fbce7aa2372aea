/*
 * Enables the next-look button only while AppGlobal.self.SelectModel is below 4; a click raises
 * the selection by one and scrolls the car look. Start registers both scroll callbacks so the
 * enabled state is recomputed after each scroll. While a guide step is active, the click does not
 * move the selection.
 */
using UnityEngine;

public class ChagoModelRightButtonLogic : MonoBehaviour 
{
    public UIButton rightBtn;

    // Use this for initialization
    void Start() 
    {
        ChagoMainLogic.self.SetOnScrollCar(new ChagoMainLogic.delegateScrollCar(OnScrollCar));
        ChagoMainLogic.self.SetOnScrollCarLook(new ChagoMainLogic.delegateScrollCarLook(OnScrollCarLook));

        CheckEnable();
    }

    private void OnClick()
    {
        if (AppGlobal.self.SelectModel < 4)
        {
            // 튜토리얼 예외처리
            if (ChagoGuideLogic.self.CurGuideStep == GUIDE_STEP.NONE)
            {
                // Outside the guide a click moves up one look; at SelectModel 3 it selects 4, and
                // at 4 the bound above stops it.
                AppGlobal.self.SetSelectCarLook(AppGlobal.self.SelectModel + 1);
                ChagoMainLogic.self.ScrollCarLook();
            }
            else if (ChagoGuideLogic.self.CurGuideStep == GUIDE_STEP.UPGRADE_CARLOOK_STEP3)
            {
                // At this guide step the click only hides the guide; in any other guide step it is
                // ignored.
                ChagoGuideLogic.self.HideGuide();
            }
        }
    }

    private void CheckEnable()
    {
        rightBtn.isEnabled = (AppGlobal.self.SelectModel < 4);
    }

    // 차량 돌림판 회전 시작할 때까지 유효
    private void OnScrollCar(int carType, int carGrade)
    {
        CheckEnable();
    }

    // 돌림판 회전 할 때마다 유효
    private void OnScrollCarLook(int carType, int carGrade)
    {
        CheckEnable();
    }
}
