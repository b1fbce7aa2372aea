/*
 * Shows three car sprites, previous, current and next, around selectedIndex, which runs from 0 to
 * 5. Start seeds the index from MyCarTempID. The left and right buttons step the index, store it
 * with SetSelectCar and rename the sprites, hiding a side slot when no car lies beyond that edge.
 */
using UnityEngine;

public class ChagoCarSlotWindowLogic : MonoBehaviour
{
#region Variable
	public GameObject slotLeft;
	public GameObject slotCenter;
	public GameObject slotRight;
	public int selectedIndex;
#endregion
	
#region Unity Function
	private void Start()
	{
		selectedIndex = AppGlobal.self.MyCarTempID;
		
		if (selectedIndex > 0)
		{
			slotLeft.SetActive(true);
			// Sprite names are chago_car plus the index, so index 2 shows chago_car1, chago_car2
			// and chago_car3.
			slotLeft.GetComponent<UISprite>().spriteName = string.Format("chago_car{0}", selectedIndex-1);
		}
		else
		{
			slotLeft.SetActive(false);
		}
		slotCenter.GetComponent<UISprite>().spriteName = string.Format("chago_car{0}", selectedIndex);
		
		if (selectedIndex < 5)
		{
			slotRight.SetActive(true);
			slotRight.GetComponent<UISprite>().spriteName = string.Format("chago_car{0}", selectedIndex+1);
		}
		else
		{
			slotRight.SetActive(false);
		}
	}

	private void Update ()
	{
	}
#endregion
	
#region UImessage

	// [버튼] 클릭시 호출되는 이벤트.
	public void OnClickLeft()
	{
		// Keeps the index from going below 0.
		if (selectedIndex == 0) return;

		selectedIndex--;
		AppGlobal.self.SetSelectCar(selectedIndex);
		
		if (selectedIndex > 0)
		{
			slotLeft.GetComponent<UISprite>().spriteName = string.Format("chago_car{0}", selectedIndex-1);
		}
		else 
		{
			slotLeft.SetActive(false);
		}
		
		slotCenter.GetComponent<UISprite>().spriteName = string.Format("chago_car{0}", selectedIndex);
		
		if (selectedIndex < 6)
		{
			slotRight.SetActive(true);
			slotRight.GetComponent<UISprite>().spriteName = string.Format("chago_car{0}", selectedIndex+1);
		}
	}
	
	// [버튼] 클릭시 호출되는 이벤트.
	public void OnClickRight()
	{
		// Stops at 5, the last car.
		if (selectedIndex >= 5) return;
		
		selectedIndex++;
		AppGlobal.self.SetSelectCar(selectedIndex);
		
		if (selectedIndex > 0)
		{
			// Shows the left slot again, since it may have been hidden at index 0.
			slotLeft.SetActive(true);
			slotLeft.GetComponent<UISprite>().spriteName = string.Format("chago_car{0}", selectedIndex-1);
		}
		
		slotCenter.GetComponent<UISprite>().spriteName = string.Format("chago_car{0}", selectedIndex);
		
		if (selectedIndex < 5)
		{
			slotRight.GetComponent<UISprite>().spriteName = string.Format("chago_car{0}", selectedIndex+1);
		}
		else
		{
			slotRight.SetActive(false);
		}
	}
#endregion
}
