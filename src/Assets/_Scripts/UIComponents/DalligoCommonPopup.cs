using UnityEngine;
using System.Collections;

/// <summary>
/// 달리고 범용 팝업
/// </summary>
public class DalligoCommonPopup : MonoBehaviour
{
	public UILabel labelComment;
	public Transform btnOkTr;
	public Transform btnCancelTr;
	public GameObject popupGo;
	public UISprite spriteBG; //배경 알파 조절
	public UILabel labelOKButton;

	public COMMON_POPUP_STATE CurPopupState {
		get { return curPopupState; }
	}

	public COMMON_POPUP_MESSAGE CurPopupMsg {
		get { return curPopupMsg; }
	}
	
	private COMMON_POPUP_STATE curPopupState;
	private COMMON_POPUP_MESSAGE curPopupMsg;
	private int btnNum;

	private readonly Vector3 okPosForTwoButton = new Vector3(-120f, -160f, 0f);
	private readonly Vector3 okPosForOneButton = new Vector3(0f, -160f, 0f);

	// Update is called once per frame
	void Update() {
		// This is checked every frame even while hidden. PushBackKey ignores it unless the popup
		// is waiting.
		if (Input.GetKeyDown(KeyCode.Escape))
			PushBackKey();
	}

	/// <summary>
	/// 팝업을 오픈. 이코루틴이 모두 끝날때까지 아무런 처리를 하지 않는다.
	/// </summary>
	/// <param name="comment">표시할 메세지</param>
	/// <param name="strOkBtn">확인 버튼에 표시할 문자열</param>
	/// <param name="bgAlpha">배경 알파</param>
	/// <param name="btnNum">1 : 버튼 하나 / 그 외 : 버튼 두개</param>
	public IEnumerator TaskOpenPopup(string comment, string strOkBtn, float bgAlpha = 1f, int btnNum = 1) {
		// Reset so a result from the previous opening is not read as this one's.
		curPopupState = COMMON_POPUP_STATE.NONE;
		curPopupMsg = COMMON_POPUP_MESSAGE.NONE;
		this.btnNum = btnNum;

		spriteBG.alpha = bgAlpha;

		// Only 1 gives a single centred OK. Any other value shows OK and Cancel.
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

		// Callers yield on this coroutine until the state leaves WAIT, then read CurPopupMsg. That
		// value is kept until the next opening.
		curPopupState = COMMON_POPUP_STATE.WAIT;
		while (curPopupState == COMMON_POPUP_STATE.WAIT)
			yield return 0;

		curPopupState = COMMON_POPUP_STATE.NONE;
		popupGo.SetActive(false);
	}

	/// <summary>
	/// This does not set a message, so closing directly leaves CurPopupMsg as NONE.
	/// </summary>
	public void ClosePopup() {
		curPopupState = COMMON_POPUP_STATE.PUSH;
	}

	public void ButtonOK() {
		// Input is ignored unless waiting, so a second tap cannot overwrite the first answer.
		if (curPopupState != COMMON_POPUP_STATE.WAIT)
			return;

		curPopupMsg = COMMON_POPUP_MESSAGE.OK;
		ClosePopup();
	}

	public void ButtonCancel() {
		if (curPopupState != COMMON_POPUP_STATE.WAIT)
			return;

		curPopupMsg = COMMON_POPUP_MESSAGE.CANCEL;
		ClosePopup();
	}

	public void PushBackKey() {
		if (curPopupState != COMMON_POPUP_STATE.WAIT)
			return;

		// Back counts as OK on a one-button popup and as Cancel otherwise.
		curPopupMsg = btnNum == 1 ? COMMON_POPUP_MESSAGE.OK : COMMON_POPUP_MESSAGE.CANCEL;
		ClosePopup();
	}
}
