using UnityEngine;

/// <summary>
/// 왼쪽이동 버튼 처리
/// </summary>
public class DalligoLButtonLogic : MonoBehaviour
{
	public GameObject go;

	void OnPress(bool bPress) {
		if (bPress) {
			//달리고(캐주얼) 모드
			if (RunMainLogic.self.confuseControl)
				RunCarLogic.self.ChangeTrack(1,false);
			else
				RunCarLogic.self.ChangeTrack(-1, false);
		}
	}

	//AppGlobal.self.controllerType == 0 이면 오브젝트를 숨긴다
	//인게임에서 옵션Off하면 비활성화 처리 해당 메서드 호출 (options.cs)
	public void SetActiveController(bool isActive) {
		// controllerType 0 always hides the button, whatever isActive is.
		if (AppGlobal.self.controllerType == 0) {
			go.SetActive (false);
			return;
		}

		go.SetActive(isActive);
	}
}
