// Stand-in for NGUI's UITweener: the base of the tweens. Once begun it runs over its duration,
// frame by frame, eased by its method; at the end it sets the end value, turns itself off and
// calls onFinished.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	float duration = 1f;
	public OnFinished onFinished;

	float mFactor = 0f;

	void Update()
	{
		mFactor = duration > 0f ? mFactor + Time.deltaTime / duration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			Sample(1f, true);
			enabled = false;
			if (onFinished != null) onFinished(this);
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	void Sample(float factor, bool isFinished)
	{
		float val = factor;
		if (method == Method.EaseIn)
		{
			val = 1f - (float)Math.Sin(0.5 * Math.PI * (1f - val));
		}
		else if (method == Method.EaseOut)
		{
			val = (float)Math.Sin(0.5 * Math.PI * val);
		}
		else if (method == Method.EaseInOut)
		{
			val = val - (float)(Math.Sin(2.0 * Math.PI * val) / (2.0 * Math.PI));
		}
		OnUpdate(val, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>
	/// Starts (or starts over) the object's tween of type T.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
}
