// Stand-in for NGUI's UISprite: a widget that shows one sprite of an atlas, by name.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	// Without the atlas art (a sprite of a placeholder, say) the atlas is a blank one.
	public UIAtlas atlas { get { return mAtlas ?? (mAtlas = Resources.Load<UIAtlas>("Atlas")); } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp(value, 0f, 1f); } }

	/// <summary>
	/// The sprite of that name: without the atlas art, a blank one the size it is shown at.
	/// </summary>
	public UIAtlas.Sprite sprite
	{
		get
		{
			UIAtlas.Sprite sp = new UIAtlas.Sprite();
			sp.outer = new Rect(0f, 0f, cachedTransform.localScale.x, cachedTransform.localScale.y);
			return sp;
		}
	}
}
