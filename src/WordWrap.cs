using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Breaks text into lines that fit a width, measured with the label's font size.
/// </summary>
public static class WordWrap
{
	// A character is taken as wide as this share of the font size, a line as high as the font size.
	private const float CharWidthShare = 0.5f;
	private const int DefaultFontSize = 20;

	public static string WrapText(string inText, TextMesh inLabel, int inWidth, bool inBreakLongWords)
	{
		if (string.IsNullOrEmpty(inText))
			return string.Empty;

		float charWidth = GetCharWidth(inLabel);
		List<string> lines = new List<string>();

		foreach (string paragraph in inText.Replace("\r\n", "\n").Split('\n'))
		{
			string line = string.Empty;
			foreach (string word in paragraph.Split(' '))
			{
				string piece = word;
				while (inBreakLongWords && line == string.Empty && piece.Length * charWidth > inWidth && piece.Length > 1)
				{
					int fits = Mathf.Max(1, (int)(inWidth / charWidth));
					lines.Add(piece.Substring(0, fits));
					piece = piece.Substring(fits);
				}

				string candidate = line == string.Empty ? piece : line + " " + piece;
				if (line != string.Empty && candidate.Length * charWidth > inWidth)
				{
					lines.Add(line);
					candidate = piece;
				}
				line = candidate;
			}
			lines.Add(line);
		}

		return string.Join("\n", lines.ToArray());
	}

	public static float GetTextWidth(string inText, TextMesh inLabel)
	{
		float widest = 0f;
		foreach (string line in inText.Split('\n'))
			widest = Mathf.Max(widest, line.Length * GetCharWidth(inLabel));
		return widest;
	}

	public static float GetTextHeight(string inText, TextMesh inLabel)
	{
		return inText.Split('\n').Length * GetFontSize(inLabel);
	}

	private static float GetCharWidth(TextMesh inLabel)
	{
		return GetFontSize(inLabel) * CharWidthShare;
	}

	private static float GetFontSize(TextMesh inLabel)
	{
		return (inLabel.fontSize > 0 ? inLabel.fontSize : DefaultFontSize) * inLabel.characterSize;
	}
}
