/*
 * Opens the assigned enchant window when the button's OnClick message arrives; Start and Update do
 * nothing.
 */
using UnityEngine;

public class ChagoBoostBuyButtonLogic : MonoBehaviour
{
#region Variable
	public GameObject objectEnchantWindow;	// 구입 윈도우.
#endregion
	
#region Unity Function
	private void Start()
	{
	}

	private void Update ()
	{
	}
#endregion
	
#region UImessage
	
	// [버튼] 클릭시 호출되는 이벤트.
	private void OnClick ()
	{
		objectEnchantWindow.SetActive(true);		
	}
#endregion
}
