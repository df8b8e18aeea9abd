using UnityEngine;

/// <summary>
/// An icon in a circle with an arrow that goes round it towards a target. A hidden one's object is
/// inactive.
/// </summary>
public class UIIndicator : CachedMonoBehaviour
{
	public UITexture DynamicTexture;
	public UISprite Circle;
	public UISprite ArrowIndicator;
	public UICollisionControl CollisionControl;

	public bool Visible
	{
		get { return CachedGameObject.activeSelf; }
		set { CachedGameObject.SetActive(value); }
	}

	/// <summary>
	/// Puts the arrow at the radius from the centre, the angle in degrees clockwise from the top.
	/// </summary>
	public void Rotate(float angle, float radius)
	{
		float radians = angle * Mathf.Deg2Rad;
		Useful.RepositionXY(ArrowIndicator.cachedTransform, Mathf.Sin(radians) * radius, Mathf.Cos(radians) * radius);
	}

	/// <summary>
	/// Scales the icon, the circle, the arrow and the collider, when it has one.
	/// </summary>
	public void ScaleContents(float xScale, float yScale)
	{
		UI.ScaleWidget(DynamicTexture, xScale, yScale);
		UI.ScaleWidget(Circle, xScale, yScale);
		UI.ScaleWidget(ArrowIndicator, xScale, yScale);
		if (CollisionControl != null)
		{
			BoxCollider2D collider = CollisionControl.BoxCollision;
			collider.size = new Vector2(collider.size.x * xScale, collider.size.y * yScale);
		}
	}
}
