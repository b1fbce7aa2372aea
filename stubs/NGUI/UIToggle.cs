// Stand-in for NGUI 3.0's UIToggle: an on/off value that starts as startsActive and flips on a click.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool startsActive = false;

	bool mIsActive = false;
	bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else mIsActive = value;
		}
	}

	void Start()
	{
		mStarted = true;
		mIsActive = startsActive;
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}
