/*
 * Runs a blocking message popup as a coroutine: TaskOpenPopup sets the text and button layout,
 * shows the popup and yields every frame until the state leaves WAIT. The buttons record OK or
 * Cancel in curPopupMsg and close through ChagoMainLogic, and callers read CurPopupMsg after the
 * coroutine ends.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 차고 범용 메세지 팝업
/// </summary>
public class ChagoCommonPopup : MonoBehaviour
{
	public GameObject popupGo;
	public UIPanel uiPanel;
	public UILabel labelComment;
	public UILabel labelOKButton;
	public Transform btnOkTr;
	public Transform btnCancelTr;

	public COMMON_POPUP_MESSAGE CurPopupMsg {
		get { return curPopupMsg; }
	}

	private COMMON_POPUP_STATE curPopupState;
	private COMMON_POPUP_MESSAGE curPopupMsg;
	private int btnNum;

	private readonly Vector3 okPosForTwoButton = new Vector3(-120f, -160f, 0f);
	private readonly Vector3 okPosForOneButton = new Vector3(0f, -160f, 0f);

	/// <summary>
	/// 팝업을 오픈. 버튼이 눌릴때까지 끝나지 않는다.
	/// </summary>
	/// <param name="comment">표시할 메세지</param>
	/// <param name="strOkBtn">확인 버튼에 표시할 문자열</param>
	/// <param name="btnNum">1 : 버튼 하나 / 그 외 : 버튼 두개</param>
	public IEnumerator TaskOpenPopup(string comment, string strOkBtn, int btnNum) {
		// Resetting the message first means a caller reading CurPopupMsg sees NONE until a button
		// answers.
		curPopupState = COMMON_POPUP_STATE.NONE;
		curPopupMsg = COMMON_POPUP_MESSAGE.NONE;
		this.btnNum = btnNum;

		if (btnNum == 1) {
			btnCancelTr.gameObject.SetActive(false);
			btnOkTr.localPosition = okPosForOneButton;
		}
		else {
			btnCancelTr.gameObject.SetActive(true);
			btnOkTr.localPosition = okPosForTwoButton;
		}

		labelComment.text = comment;
		labelOKButton.text = strOkBtn;

		popupGo.SetActive(true);

		curPopupState = COMMON_POPUP_STATE.WAIT;
		// This loop ends when ClosePopup sets PUSH; the state is NONE afterwards, so the button
		// handlers ignore further presses.
		while (curPopupState == COMMON_POPUP_STATE.WAIT)
			yield return 0;

		curPopupState = COMMON_POPUP_STATE.NONE;
		popupGo.SetActive(false);
	}

	public void ClosePopup() {
		curPopupState = COMMON_POPUP_STATE.PUSH;
	}

	public void ButtonOK() {
		if (curPopupState != COMMON_POPUP_STATE.WAIT)
			return;

		curPopupMsg = COMMON_POPUP_MESSAGE.OK;
		ChagoMainLogic.self.ClosePopup(POPUP_TYPE.COMMON_MESSAGE);
	}

	public void ButtonCancel() {
		if (curPopupState != COMMON_POPUP_STATE.WAIT)
			return;

		curPopupMsg = COMMON_POPUP_MESSAGE.CANCEL;
		ChagoMainLogic.self.ClosePopup(POPUP_TYPE.COMMON_MESSAGE);
	}

	// 팝업 목록에서는 ChagoMainLogic.ClosePopupByBackKey 가 뺀다
	public bool PushBackKey() {
		if (curPopupState != COMMON_POPUP_STATE.WAIT)
			return false;

		// Back answers like the only button when there is one, otherwise like Cancel.
		curPopupMsg = btnNum == 1 ? COMMON_POPUP_MESSAGE.OK : COMMON_POPUP_MESSAGE.CANCEL;
		ClosePopup();
		return true;
	}

	public int GetPanelDepth() {
		return uiPanel.depth;
	}
}
