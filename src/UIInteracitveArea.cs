using System;
using UnityEngine;

/// <summary>
/// An area of the interface over an icon that passes its touches on: OnPressAction when it is
/// pressed and released, OnClickAction when it is clicked.
/// </summary>
public class UIInteracitveArea : MonoBehaviour
{
	public Action OnClickAction;
	public Action<bool> OnPressAction;

	private void OnPress(bool isPressed)
	{
		if (OnPressAction != null)
		{
			OnPressAction(isPressed);
		}
	}

	private void OnClick()
	{
		if (OnClickAction != null)
		{
			OnClickAction();
		}
	}
}
