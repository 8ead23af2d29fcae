/*
 * Pulses a renderer's material colour between fadeOutColor and fadeInColor while playing is true:
 * each half of time lerps one way, then the direction flips. SetDefault restores the colour read
 * in Start.
 */
using UnityEngine;

public class MaterialColorAnimation : MonoBehaviour
{
	#region Public Field
	public float time = 0;
	public bool playing = false;
	public Color fadeInColor;
	public Color fadeOutColor;
	#endregion

	#region Private Field
	private Color _defaultColor;
	private Material _material;
	private bool isFadeIn = true;
	private float elaspedTime = 0;
	#endregion

	#region Private Function
	private void Start()
	{
		_material = renderer.material;
		_defaultColor = _material.GetColor("_Color");
	}

	private void Update()
	{
		if (playing)
		{
			elaspedTime += Time.deltaTime;

			if (isFadeIn)
			{
				FadeIn();
			}
			else
			{
				FadeOut();
			}

			// With time 2, the colour moves from out to in over one second, then back over the
			// next; the timer resets to zero rather than keeping any excess.
			if (elaspedTime >= time * 0.5f)
			{
				elaspedTime = 0;
				isFadeIn = !isFadeIn;
			}
		}
	}

	private void FadeIn()
	{
		if (_material != null)
		{
			var t = elaspedTime / (time * 0.5f);
			_material.SetColor("_Color", Color.Lerp(fadeOutColor, fadeInColor, t));
		}
	}

	private void FadeOut()
	{
		if (_material != null)
		{
			var t = elaspedTime / (time * 0.5f);
			_material.SetColor("_Color", Color.Lerp(fadeInColor, fadeOutColor, t));
		}
	}
	#endregion

	#region Public Function
	public void SetDefault()
	{
		// restore color.
		if (_material != null)
		{
			_material.SetColor("_Color", _defaultColor);
		}
	}
	#endregion
}
