/*
 * Button that opens the challenge mission window; other code calls it to show or hide the button
 * itself and its highlight or mission-clear decorations.
 */
using UnityEngine;

public class ChallengeMissionButtonLogic : MonoBehaviour {
	public GameObject		objectChallengeMissionWindow;

	public GameObject		objectHighLight;
	public GameObject		go;
	public GameObject		objectDecoMissionClearBoard;
	public Transform		trLabelTitle;
	
	public void ActiveButton(bool isActive) {
		go.SetActive(isActive);
	}
	
	/// <summary>
	/// decoType 0 shows the highlight with the title at y 90, and 1 shows the clear board and
	/// raises the title to y 107. Any other decoType with isActive true changes nothing. isActive
	/// false hides both decorations and puts the title back at 90.
	/// </summary>
	public void SetActiveDeco(bool isActive, int decoType) {
		if (isActive) {
			if (decoType == 0) {
				trLabelTitle.localPosition = new Vector3(0.0f, 90.0f, 0.0f);
				
				objectHighLight.SetActive(true);
				objectDecoMissionClearBoard.SetActive(false);
			}
			else if (decoType == 1) {
				trLabelTitle.localPosition = new Vector3(0.0f, 107.0f, 0.0f);
				
				objectHighLight.SetActive(false);
				objectDecoMissionClearBoard.SetActive(true);
			}
		} else {
			objectHighLight.SetActive(false);
			objectDecoMissionClearBoard.SetActive(false);
			trLabelTitle.localPosition = new Vector3(0.0f, 90.0f, 0.0f);
		}
	}
	
	private void OnClick() {
		if (!objectChallengeMissionWindow.activeSelf) {
			objectChallengeMissionWindow.SetActive(true);
		}
	}
}
