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
		get { return ButtonSwitch.IsOn(this); }
		set { ButtonSwitch.Set(this, value); UpdateColor(value, false); }
	}
}

public class UIImageButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { return ButtonSwitch.IsOn(this); }
		set { ButtonSwitch.Set(this, value); }
	}
}

// A button is switched by its collider (so it takes no clicks), or by the component itself when it has none.
static class ButtonSwitch
{
	public static bool IsOn(MonoBehaviour button)
	{
		if (!button.enabled) return false;
		Collider col = button.GetComponent<Collider>();
		return col == null || col.enabled;
	}

	public static void Set(MonoBehaviour button, bool value)
	{
		Collider col = button.GetComponent<Collider>();
		if (col != null) col.enabled = value;
		else button.enabled = value;
	}
}
