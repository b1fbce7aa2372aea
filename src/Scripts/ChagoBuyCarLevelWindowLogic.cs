/*
 * Popup that offers to buy car levels. OpenPopup checks the target level, fills the labels through
 * SetData and plays a scale tween from 0.1. The OK button passes the computed price and experience
 * to ChagoMainLogic.BuyCarLevel and asks it to close the popup.
 */
using UnityEngine;

public class ChagoBuyCarLevelWindowLogic : MonoBehaviour
{
#region Variable
	public GameObject popupGo;
	public UIPanel uiPanel;
	public UILabel labelLevel;
	public UILabel labelPrice;
	public TweenScale scaleAni;
	
	int price;
	int increaseExp;

	Vector3 fromScale = new Vector3(0.1f, 0.1f, 1f);
#endregion

#region Method
	public void OpenPopup(int targetLevel)
	{
		// A target below the current level or above MAX_CAR_LEVEL opens nothing; the current level
		// itself is accepted.
		if(targetLevel < AppGlobal.self.GetCarLevel() || targetLevel > AppGlobal.MAX_CAR_LEVEL) return;

		popupGo.transform.localScale = fromScale;

		SetData(targetLevel);
		popupGo.SetActive(true);
		scaleAni.Reset();
		scaleAni.enabled = true;
		scaleAni.PlayForward();
		
		SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, 13);
	}

	public void ClosePopup()
	{
		scaleAni.enabled = false;
		popupGo.SetActive(false);
	}

	void SetData(int targetLevel)
	{
		int originExp = AppGlobal.self.GetCarExpTotal();
		int expByLevel = AppGlobal.self.GetTotalExpByLevel(targetLevel);

		increaseExp = expByLevel - originExp;
		// The price is 1 plus 1 per 100 missing experience, using integer division, so 250 missing
		// experience costs 3.
		price = 1 + increaseExp / 100;

		labelLevel.text = string.Format("Lv.{0}  >>  Lv.{1}", AppGlobal.self.GetCarLevel(), targetLevel);
		labelPrice.text = string.Format("{0:#,##0}", price);
	}

	public void ClickOKButton()
	{
		ChagoMainLogic.self.BuyCarLevel(price, increaseExp);
		ChagoMainLogic.self.ClosePopup(POPUP_TYPE.BUY_CAR_LEVEL);
	}

	public void ClickCancenButton()
	{
		ChagoMainLogic.self.ClosePopup(POPUP_TYPE.BUY_CAR_LEVEL);
	}

	/// <summary>
	/// Hides the popup directly and reports the back key as handled.
	/// </summary>
	public bool PushBackKey()
	{
		scaleAni.enabled = false;
		popupGo.SetActive(false);
		return true;
	}

	public int GetPanelDepth()
	{
		return uiPanel.depth;
	}
#endregion
}
