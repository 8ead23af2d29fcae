// Stand-in for NGUI's UILabel: a text widget. It keeps its text and settings and measures the
// text with its font's character widths; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mMaxLineWidth = 0;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] bool mShrinkToFit = false;
	bool mShowLastChar = false;

	// Without the font art (a label of a placeholder, say) the font is a blank one.
	public UIFont font { get { return mFont ?? (mFont = Resources.Load<UIFont>("Font")); } set { mFont = value; } }

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public int lineWidth { get { return mMaxLineWidth; } set { mMaxLineWidth = value; } }

	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }

	public bool shrinkToFit { get { return mShrinkToFit; } set { mShrinkToFit = value; } }

	public bool showLastPasswordChar { get { return mShowLastChar; } set { mShowLastChar = value; } }

	/// <summary>
	/// The text's size in units of the font size: the widest line and the number of lines.
	/// </summary>
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			float width = 0f;
			foreach (string line in lines)
			{
				float lineWidth = 0f;
				foreach (char ch in line) lineWidth += UIFont.CharacterWidth(ch);
				width = Mathf.Max(width, lineWidth);
			}
			return new Vector2(width, lines.Length);
		}
	}
}
