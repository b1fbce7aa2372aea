/*
 * Enables the previous-look button only while AppGlobal.self.SelectModel is above 0; a click
 * lowers the selection by one and scrolls the car look. Start registers both scroll callbacks with
 * ChagoMainLogic.self so that the enabled state is recomputed after each scroll.
 */
using UnityEngine;

public class ChagoModelLeftButtonLogic : MonoBehaviour 
{
    public UIButton leftBtn;

	// Use this for initialization
	void Start () 
    {
        ChagoMainLogic.self.SetOnScrollCar(new ChagoMainLogic.delegateScrollCar(OnScrollCar));
        ChagoMainLogic.self.SetOnScrollCarLook(new ChagoMainLogic.delegateScrollCarLook(OnScrollCarLook));

        CheckEnable();
	}

    private void OnClick()
    {
        // Repeats the CheckEnable bound so a click at 0 does nothing; at SelectModel 2 it selects
        // look 1.
        if (AppGlobal.self.SelectModel > 0)
        {
            AppGlobal.self.SetSelectCarLook(AppGlobal.self.SelectModel - 1);
            ChagoMainLogic.self.ScrollCarLook();
        }
    }

    private void CheckEnable()
    {
        leftBtn.isEnabled = AppGlobal.self.SelectModel > 0;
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
