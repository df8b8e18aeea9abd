using UnityEngine;

/// <summary>
/// Lays its children out in a row, Step apart in their order, from its origin to the right, about
/// its origin, or from its origin to the left.
/// </summary>
public class UIControlsGroup : CachedMonoBehaviour
{
	public enum Alignment
	{
		LEFT,
		CENTER,
		RIGHT
	}

	public Alignment alignment = Alignment.CENTER;
	public Vector2 Step = new Vector2(100f, 0f);

	/// <summary>
	/// With bActiveOnly, hidden children are left out of the row and keep their place.
	/// </summary>
	public void Reposition(bool bActiveOnly = false)
	{
		Transform group = CachedTransform;
		int count = 0;
		for (int i = 0; i < group.childCount; i++)
		{
			if (!bActiveOnly || group.GetChild(i).gameObject.activeSelf)
			{
				count++;
			}
		}
		float first = alignment == Alignment.LEFT ? 0f : alignment == Alignment.CENTER ? -(count - 1) * 0.5f : -(count - 1);
		int index = 0;
		for (int i = 0; i < group.childCount; i++)
		{
			Transform child = group.GetChild(i);
			if (!bActiveOnly || child.gameObject.activeSelf)
			{
				Useful.RepositionXY(child, (first + index) * Step.x, (first + index) * Step.y, true);
				index++;
			}
		}
	}
}
