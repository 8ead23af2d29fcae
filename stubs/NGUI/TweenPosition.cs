// Stand-in for NGUI's TweenPosition: tweens the object's local position.
using UnityEngine;

public class TweenPosition : UITweener
{
	/// <summary>
	/// Private here; NGUI's from and to are public.
	/// </summary>
	Vector3 from;
	Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from + (to - from) * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.transform.localPosition;
		comp.to = pos;
		return comp;
	}
}
