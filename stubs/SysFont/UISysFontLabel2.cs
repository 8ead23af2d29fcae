// Stand-in for the system-font plug-in's UISysFontLabel2: an NGUI label drawn with the device's
// font. Nothing is drawn; the text's pixel size is measured with a wide (East Asian) character
// as wide as the font size and any other half of it, wrapped at MaxWidthPixels when multi-line.
using UnityEngine;

public class UISysFontLabel2 : UILabel
{
	[SerializeField] int mFontSize = 20;
	[SerializeField] bool mIsMultiLine = false;
	[SerializeField] int mMaxWidthPixels = 0;
	[SerializeField] SysFont.Alignment mAlignment = SysFont.Alignment.Left;
	int mTextWidthPixels = 0;
	int mTextHeightPixels = 0;

	public string Text { get { return text; } set { text = value; UpdateTextPixel(); } }

	public int FontSize { get { return mFontSize; } set { mFontSize = value; UpdateTextPixel(); } }

	public bool IsMultiLine { get { return mIsMultiLine; } set { mIsMultiLine = value; UpdateTextPixel(); } }

	public int MaxWidthPixels { get { return mMaxWidthPixels; } set { mMaxWidthPixels = value; UpdateTextPixel(); } }

	public SysFont.Alignment Alignment { get { return mAlignment; } set { mAlignment = value; } }

	public int TextWidthPixels { get { return mTextWidthPixels; } }

	public int TextHeightPixels { get { return mTextHeightPixels; } }

	/// <summary>
	/// The text's size in units of the font size.
	/// </summary>
	public override Vector2 relativeSize
	{
		get { return new Vector2((float)mTextWidthPixels / mFontSize, (float)mTextHeightPixels / mFontSize); }
	}

	/// <summary>
	/// Measures the text again.
	/// </summary>
	public void UpdateTextPixel()
	{
		bool wrap = mIsMultiLine && mMaxWidthPixels > 0;
		float width = 0f;
		float lineWidth = 0f;
		int lines = 1;
		foreach (char ch in text)
		{
			float charWidth = (ch >= 0x1100 ? 1f : 0.5f) * mFontSize;
			if (ch == '\n' || (wrap && lineWidth > 0f && lineWidth + charWidth > mMaxWidthPixels))
			{
				++lines;
				lineWidth = 0f;
				if (ch == '\n') continue;
			}
			lineWidth += charWidth;
			width = Mathf.Max(width, lineWidth);
		}
		mTextWidthPixels = Mathf.CeilToInt(width);
		mTextHeightPixels = text.Length == 0 ? 0 : lines * mFontSize;
	}
}
