/*
 * While playing is true, ping-pongs a UIWidget's color between fadeOutColor and fadeInColor, with
 * each direction taking half of time. SetDefault restores the color captured in Awake.
 */
using UnityEngine;

public class WidgetColorAnimation : MonoBehaviour {

	public Color fadeInColor = Color.white;
	public Color fadeOutColor = Color.white;
	public float time;

	public bool playing;

	private Color _defaultColor;
	private UIWidget _widget;

	// Use this for initialization
	void Awake () {
		_widget = GetComponent<UIWidget>();

		_defaultColor = _widget.color;
	}
	
	private bool isFadeIn = false;
	private float elaspedTime = 0.0f;

	// Update is called once per frame
	void Update () {
		
		if(playing == false) return;

		elaspedTime += Time.deltaTime;

		if(isFadeIn)
		{
			FadeIn ();
		}
		else
		{
			FadeOut();
		}

		// With time = 2, each direction lasts 1 second. A frame can overshoot the fraction past 1,
		// but Color.Lerp clamps it, and the timer then resets and the direction flips.
		if(elaspedTime >= time * 0.5f)
		{
			elaspedTime = 0.0f;
			isFadeIn = !isFadeIn;
		}
	}

	private void FadeIn()
	{
		float perc = elaspedTime / (time * 0.5f);

		_widget.color = Color.Lerp(fadeOutColor, fadeInColor, perc);
	}

	private void FadeOut()
	{
		float perc = elaspedTime / (time * 0.5f);

		_widget.color = Color.Lerp(fadeInColor, fadeOutColor, perc);
	}


	public void SetDefault()
	{
		if(this._widget != null)
			this._widget.color = this._defaultColor;
	}

}
