// Stand-in for NGUI 3.0's UIProgressBar and UISlider: keep a 0..1 value (snapped to numberOfSteps) and pass alpha to their widgets.
using System;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public int numberOfSteps = 0;

	float mValue = 1f;
	float mAlpha = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return (float)Math.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set { mValue = Mathf.Clamp01(value); }
	}

	public float alpha
	{
		get { return mAlpha; }
		set
		{
			mAlpha = value;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.alpha = value;
		}
	}
}

public class UISlider : UIProgressBar
{
}
