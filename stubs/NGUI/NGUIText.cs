// Stand-in for NGUI's NGUIText: the colour code of a label's inline colour tag.
using UnityEngine;

public static class NGUIText
{
	// RRGGBB in hexadecimal, as in "[RRGGBB]".
	public static string EncodeColor(Color c)
	{
		return string.Format("{0:X2}{1:X2}{2:X2}", Channel(c.r), Channel(c.g), Channel(c.b));
	}

	static int Channel(float value) { return Mathf.RoundToInt(Mathf.Clamp01(value) * 255f); }
}
