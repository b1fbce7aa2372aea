/*
 * On click, buys the selected car with gems, disables the button so it can't be clicked again, and
 * starts the move to the mandlgo scene.
 */
using UnityEngine;

// 게임 스타트시 실행.
public class ChagoFirstMandlgoButtonLogic : MonoBehaviour
{
#region UImessage
	
	// [버튼] 클릭시 호출되는 이벤트.
	private void OnClick ()
	{
		AppGlobal.self.BuyCarByGem(AppGlobal.self.MyCarTempID, true);
		GetComponent<UIButton>().isEnabled = false;
		
		StartCoroutine(ChagoMainLogic.self.TaskMoveScene(SCENE.scene_mandlgo.ToString(), false, 0, 1.5f));
	}
#endregion
}
