// Stand-in for NGUI's UIWidget: keeps its size, pivot, depth, color and visibility and draws
// nothing. Visible is the game's own addition to its copy of NGUI: a hidden widget is disabled.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int width = 100;
	public int height = 100;
	public int depth;

	public override float alpha { get { return color.a; } set { color.a = value; } }

	public bool Visible { get { return enabled; } set { enabled = value; } }
}
