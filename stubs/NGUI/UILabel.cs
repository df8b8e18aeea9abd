// Stand-in for NGUI's UILabel: a widget that keeps its text and font size. printedSize is the size
// of the text as printed, wrapped to the label's width, with a character half as wide as the font
// is high. Alias is the game's own addition to its copy of NGUI.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
	public string Alias;

	public Vector2 printedSize
	{
		get
		{
			int perLine = Math.Max(1, width / Math.Max(1, fontSize / 2)), lines = 0, longest = 0;
			foreach (string line in (text ?? "").Split('\n'))
			{
				lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
				longest = Math.Max(longest, Math.Min(line.Length, perLine));
			}
			return text == "" ? Vector2.zero : new Vector2(longest * (fontSize / 2), lines * fontSize);
		}
	}
}
