using System;
using UnityEngine;

/// <summary>
/// An invisible area of the interface that takes touches through its collider and calls
/// onClickAction when it is clicked. A hidden one's object is inactive.
/// </summary>
public class UICollisionControl : CachedMonoBehaviour
{
	public Action onClickAction;

	public BoxCollider2D BoxCollision
	{
		get { return GetComponent<BoxCollider2D>(); }
	}

	public bool Visible
	{
		get { return CachedGameObject.activeSelf; }
		set { CachedGameObject.SetActive(value); }
	}

	private void OnClick()
	{
		if (onClickAction != null)
		{
			onClickAction();
		}
	}
}
