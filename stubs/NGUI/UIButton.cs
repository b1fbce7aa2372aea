// Stand-in for NGUI 3.0's UIButtonColor, UIButton and UIImageButton: enabling a button switches its collider (so it takes no clicks) and its colour.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	bool mInitDone = false;
	Color mDefaultColor;

	// Shows the widget in its normal colour, or in the disabled colour.
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		GameObject go = (tweenTarget != null) ? tweenTarget : gameObject;
		UIWidget w = go.GetComponent<UIWidget>();
		if (w == null) return;
		if (!mInitDone)
		{
			mInitDone = true;
			mDefaultColor = w.color;
		}
		w.color = shouldBeEnabled ? mDefaultColor : disabledColor;
	}
}

public class UIButton : UIButtonColor
{
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			UpdateColor(value, false);
		}
	}
}

public class UIImageButton : MonoBehaviour
{
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}
}
