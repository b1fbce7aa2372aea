/*
 * Exit confirmation popup toggled through go. OK quits the application, and cancel asks
 * ChagoMainLogic to close the EXIT_APP popup.
 */
using UnityEngine;

public class ChagoExitWindowLogic : MonoBehaviour {

	
	public GameObject 	go;
	public UIPanel		uiPanel;
	
	public void OpenPopup()
	{
		go.SetActive( true );
	}
	public void ClosePopup()
	{
		go.SetActive( false );
	}
	
	public void ClickOkButton()
	{
		Application.Quit();
	} 
	
	public void ClickCanceButton()
	{
		ChagoMainLogic.self.ClosePopup( POPUP_TYPE.EXIT_APP );
	}
	
	/// <summary>
	/// Hides the popup and returns true to mark the back key as handled.
	/// </summary>
	public bool PushBackKey()
	{
		go.SetActive( false );
		return true;
	}
	
	public int GetPanelDepth() {
        return 	uiPanel.depth;
    }
}
