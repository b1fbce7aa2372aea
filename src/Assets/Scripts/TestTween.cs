/*
 * Toggles the attached TweenPosition between forward and reverse play about once per second,
 * starting forward.
 */
using UnityEngine;

public class TestTween : MonoBehaviour 
{
	void Start () 
	{
	}

	void Update () 
	{
		if(Time.time - time0 > checkTime)
		{
			time0 = Time.time;

			if(isMove)
			{
				isMove = false;
				GetComponent<TweenPosition>().PlayReverse();
			}
			else
			{
				isMove = true;
				GetComponent<TweenPosition>().PlayForward();
			}
		}
	}

	private float time0;
	private bool isMove = false;
	private float checkTime = 1f;
}
