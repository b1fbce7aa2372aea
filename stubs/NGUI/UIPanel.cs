// Stand-in for NGUI 3.0's UIPanel: keeps its alpha and depth.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;
	int mDepth = 0;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}
}
