// Stand-in for NGUI 3.0's UIProgressBar and UISlider: keep a 0..1 value (snapped to numberOfSteps), tell eventReceiver's
// functionName when it changes, and pass alpha to their widgets.
using System;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public int numberOfSteps = 0;
	public GameObject eventReceiver;
	public string functionName;

	float mValue = 1f;
	float mAlpha = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return (float)Math.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (this.value != before && eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, this.value, SendMessageOptions.DontRequireReceiver);
		}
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
