// Stand-in for NGUI 3.0's UITweener: moves a factor 0..1 over its duration each Update (unscaled time by default) and applies it through OnUpdate.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public AnimationCurve animationCurve;	// kept only: the engine stand-in's AnimationCurve has no Evaluate, so the tween runs linearly
	public bool ignoreTimeScale = true;
	public float duration = 1f;

	// Told when a tween has run to its end: callWhenFinished is sent to eventReceiver.
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mAmountPerDelta = 1000f;
	float mFactor = 0f;
	Transform mTrans;

	protected Transform cachedTransform
	{
		get { if (mTrans == null) mTrans = transform; return mTrans; }
	}

	float amountPerDelta
	{
		get
		{
			float d = (duration > 0f) ? 1f / duration : 1000f;
			return (mAmountPerDelta < 0f) ? -d : d;
		}
	}

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	protected void Start()
	{
		Update();
	}

	protected void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mAmountPerDelta = amountPerDelta;
		mFactor += mAmountPerDelta * delta;

		if (mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
		else Sample(mFactor, false);
	}

	void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	// Rewinds to the start of the current direction and shows that state.
	public void Reset()
	{
		mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}
}
