// Stand-in for NGUI's UIFont: measures text for line wrapping. There are no glyphs: a wide
// (East Asian) character is as wide as the font size, any other half of it.
using System.Text;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
	}

	public int dynamicFontSize = 16;

	/// <summary>
	/// Width of a character in units of the font size.
	/// </summary>
	internal static float CharacterWidth(char ch)
	{
		return ch >= 0x1100 ? 1f : 0.5f;
	}

	/// <summary>
	/// Breaks the text into lines no wider than maxWidth (pixels at the font size), keeping at most
	/// maxLineCount lines (0: any number).
	/// </summary>
	public string WrapText(string text, float maxWidth, int maxLineCount, bool encoding, SymbolStyle symbolStyle)
	{
		StringBuilder sb = new StringBuilder();
		int lineCount = 1;
		float lineWidth = 0f;
		for (int i = 0; i < text.Length; ++i)
		{
			char ch = text[i];
			float width = ch == '\n' ? 0f : CharacterWidth(ch) * dynamicFontSize;
			if (ch == '\n' || (lineWidth > 0f && lineWidth + width > maxWidth))
			{
				if (maxLineCount > 0 && lineCount == maxLineCount) break;
				sb.Append('\n');
				++lineCount;
				lineWidth = 0f;
				if (ch == '\n') continue;
			}
			sb.Append(ch);
			lineWidth += width;
		}
		return sb.ToString();
	}

	/// <summary>
	/// The end of the text that fits in maxWidth (pixels at the font size).
	/// </summary>
	public string GetEndOfLineThatFits(string text, float maxWidth, bool encoding, SymbolStyle symbolStyle)
	{
		float lineWidth = 0f;
		int start = text.Length;
		while (start > 0)
		{
			float width = CharacterWidth(text[start - 1]) * dynamicFontSize;
			if (lineWidth + width > maxWidth) break;
			lineWidth += width;
			--start;
		}
		return text.Substring(start);
	}
}
