// Stand-in for NGUI 3.0's UILocalize: puts the localized text of its key into the UILabel beside it.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	bool mStarted = false;

	void OnEnable()
	{
		if (mStarted) Localize();
	}

	void Start()
	{
		mStarted = true;
		Localize();
	}

	public void Localize()
	{
		Localization loc = Localization.instance;
		UILabel lbl = GetComponent<UILabel>();
		if (loc == null || lbl == null) return;

		// No key set: the label's own text is the key, as in NGUI.
		if (string.IsNullOrEmpty(key)) key = lbl.text;
		lbl.text = loc.Get(key);
	}
}
