/*
 * Shop popup shown over the continue window. Opening it turns off the continue window's time
 * slider, and closing turns the slider back on and refreshes the gem label. The isActive flag
 * makes repeated opens or closes do nothing, so Escape while the popup is closed has no effect.
 */
using UnityEngine;

public class DalligoShopWindowLogic : MonoBehaviour
{
	public GameObject popupGo;
	public ContinuePlayWindowLogic continueWindow;
	bool isActive = false;

	void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			PushBackKey();
		}
	}

	public void OpenPopup()
	{
		if( isActive ) return;	// prevent duplicated 
		isActive = true;
		popupGo.SetActive(true);
		continueWindow.SetTimeSlider( false, 1.0f );
	}

	public void ClosePopup()
	{
		if( isActive == false ) return;	// prevent duplicated 
		isActive = false;
		popupGo.SetActive(false);
		continueWindow.SetTimeSlider( true, 1.0f );
		continueWindow.SetMyGemLabel();

	}

	public void ClickCloseButton( )
	{
		ClosePopup();
	}

	public void PushBackKey()
	{
		ClosePopup();
	}
}
