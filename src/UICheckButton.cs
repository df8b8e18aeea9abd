using System;
using UnityEngine;

/// <summary>
/// A button that is checked or not; a click flips it. Every change of IsChecked, by a click or by
/// code, calls onCheckAction.
/// </summary>
public class UICheckButton : UICustomButton
{
	public Action<UICheckButton> onCheckAction;

	[SerializeField]
	private bool isChecked;

	public bool IsChecked
	{
		get { return isChecked; }
		set
		{
			if (isChecked == value)
			{
				return;
			}
			isChecked = value;
			if (onCheckAction != null)
			{
				onCheckAction(this);
			}
		}
	}

	protected override void onClick()
	{
		base.onClick();
		IsChecked = !IsChecked;
	}
}
