using System;
using UnityEngine;

/// <summary>
/// A button of the interface: its labels, its collider and the actions called when it is pressed
/// or clicked. A hidden button's object is inactive, so it takes no touches.
/// </summary>
public class UICustomButton : CachedMonoBehaviour
{
	public UILabel[] Labels;

	/// <summary>
	/// The icon shown on the button, by name within its sub folder of icons.
	/// </summary>
	public string DynamicIconSubFolder;
	public string DynamicIcon;

	public bool IsClickable = true;

	/// <summary>
	/// A disabled button takes no clicks; its presses go to onDisabledPressAction.
	/// </summary>
	public bool IsDisabled;

	public Action<UICustomButton> onClickAction;
	public Action<UICustomButton, bool> onPressAction;
	public Action<UICustomButton, bool> onDisabledPressAction;

	private BoxCollider2D boxCollision;

	public BoxCollider2D BoxCollision
	{
		get
		{
			if (boxCollision == null)
			{
				boxCollision = GetComponent<BoxCollider2D>();
			}
			return boxCollision;
		}
	}

	public string Text
	{
		get { return Labels[0].text; }
		set { Labels[0].text = value; }
	}

	public bool Visible
	{
		get { return CachedGameObject.activeSelf; }
		set { CachedGameObject.SetActive(value); }
	}

	private void OnPress(bool isPressed)
	{
		if (!IsClickable)
		{
			return;
		}
		Action<UICustomButton, bool> action = IsDisabled ? onDisabledPressAction : onPressAction;
		if (action != null)
		{
			action(this, isPressed);
		}
	}

	private void OnClick()
	{
		if (IsClickable && !IsDisabled)
		{
			onClick();
		}
	}

	protected virtual void onClick()
	{
		if (onClickAction != null)
		{
			onClickAction(this);
		}
	}
}
