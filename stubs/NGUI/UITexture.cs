// Stand-in for NGUI's UITexture: a widget that shows a whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
	/// <summary>
	/// Sizes the widget to its texture's pixels.
	/// </summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mainTexture != null)
		{
			cachedTransform.localScale = new Vector3(mainTexture.width, mainTexture.height, 1f);
		}
	}
}
