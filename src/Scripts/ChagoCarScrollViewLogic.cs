/*
 * Runs a six-item looping carousel by moving whole items instead of creating new ones. curIndex
 * tracks the centred car, and firstIndex and lastIndex track the leftmost and rightmost items.
 * ScrollLeft moves the leftmost item past the right end, ScrollRight does the reverse, and each
 * shifts all three indices. Start places the strip for MyCarTempID and scrolls to it, while
 * OnScrollCar follows one-step moves reported by ChagoMainLogic.
 */
using UnityEngine;
using System.Collections;

public class ChagoCarScrollViewLogic : MonoBehaviour
{
#region Variable
	int curIndex;
	int firstIndex;
	int lastIndex;
	public CarScrollItemLogic[] itemList;
#endregion
	
#region Unity Function
	IEnumerator Start ()
	{
		ChagoMainLogic.self.SetOnScrollCar(OnScrollCar);
		
		transform.localPosition = new Vector3(-AppGlobal.self.MyCarTempID * 192f, 0, 0);
		// Waits one frame before arranging the items.
		yield return 0;
		curIndex = 0;
		firstIndex = 4;
		lastIndex = 3;
		
		//지울대상 2개를 대기열로 옮긴다.
		itemList[5].tr.localPosition = new Vector3(-192f, 0, 0);
		itemList[4].tr.localPosition = new Vector3(-384f, 0, 0);
		
		//목표 인덱스만큼 스크롤한다.
		for (int i = 0; i < AppGlobal.self.MyCarTempID; ++i)
			ScrollLeft();
	}
#endregion

#region Method
	public void ScrollRight()
	{
		itemList[lastIndex].tr.localPosition = itemList[firstIndex].tr.localPosition - new Vector3(192f, 0, 0);
		curIndex = calcIndex(curIndex, -1);
		firstIndex = calcIndex(firstIndex, -1);
		lastIndex = calcIndex(lastIndex, -1);
	}
	
    /// <summary>
    /// 오른쪽으로 스크롤(CENTER가 아닌 가장 첫번째 아이템을 가장 마지막으로 옮김)
    /// </summary>
	public void ScrollLeft()
	{
		itemList[firstIndex].tr.localPosition = itemList[lastIndex].tr.localPosition + new Vector3(192f, 0, 0);
		curIndex = calcIndex(curIndex, 1);
		firstIndex = calcIndex(firstIndex, 1);
		lastIndex = calcIndex(lastIndex, 1);
	}

	///
	/// 인덱스를 계산한다. 0~5 까지 순환한다.
	/// 
	private int calcIndex(int index, int offset)
	{
		int newIndex = (index + offset);
		// Wraps into 0 to 5, so 5+1 gives 0 and 0-1 gives 5; this holds for single steps of plus
		// or minus one.
		return newIndex >= 0 ? newIndex % 6 : 6 + newIndex;
	}
#endregion

#region CallBack
	void OnScrollCar(int _carType, int _carGrade)
	{
		// A car that isn't next to curIndex causes no scroll.
		if (calcIndex(curIndex, -1) == _carType)
		{ 
			ScrollRight();
		}
		else if (calcIndex(curIndex, 1) == _carType)
		{
			ScrollLeft();
		}
	}
#endregion
}
