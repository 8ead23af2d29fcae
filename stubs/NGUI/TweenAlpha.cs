// Stand-in for NGUI's TweenAlpha: tweens the alpha of the object's panel, or else of its widget.
using UnityEngine;

public class TweenAlpha : UITweener
{
	/// <summary>
	/// Private here, unlike NGUI's public from and to, so only Begin sets them.
	/// </summary>
	float from = 1f;
	float to = 1f;

	UIPanel mPanel;
	UIWidget mWidget;

	float alpha
	{
		get
		{
			Find();
			if (mPanel != null) return mPanel.alpha;
			return mWidget != null ? mWidget.alpha : 0f;
		}
		set
		{
			Find();
			if (mPanel != null) mPanel.alpha = value;
			else if (mWidget != null) mWidget.alpha = value;
		}
	}

	void Find()
	{
		if (mPanel == null && mWidget == null)
		{
			mPanel = GetComponent<UIPanel>();
			if (mPanel == null) mWidget = GetComponentInChildren<UIWidget>();
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		return comp;
	}
}
