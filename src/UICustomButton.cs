using System;
using System.Linq;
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

	// The button's other widgets, by index, and the visual state it shows.
	public UISprite[] Sprites;
	public UITexture[] Textures;
	public int Phase;
	// Drawn pressed while set, as when a drag over a list holds the button.
	public bool IsForcedPressedState;

	public UILabel GetLabel(int index)
	{
		return Labels != null && index < Labels.Length ? Labels[index] : null;
	}

	public UISprite GetSprite(int index)
	{
		return Sprites != null && index < Sprites.Length ? Sprites[index] : null;
	}

	public UITexture GetTexture(int index)
	{
		return Textures != null && index < Textures.Length ? Textures[index] : null;
	}

	// The second label's text.
	public string OverlayText
	{
		get { return Labels[1].text; }
		set { Labels[1].text = value; }
	}

	// How much wider or higher the button gets scaled by the multiplier.
	public float GetScaleWidthDelta(float multiplier)
	{
		return BoxCollision.size.x * (multiplier - 1f);
	}

	public float GetScaleHeightDelta(float multiplier)
	{
		return BoxCollision.size.y * (multiplier - 1f);
	}

	// Scales the button's collider, sprites and textures.
	public void ScaleContents(float horizontalMultiplier, float verticalMultiplier)
	{
		BoxCollision.size = new Vector2(BoxCollision.size.x * horizontalMultiplier, BoxCollision.size.y * verticalMultiplier);
		foreach (UIWidget widget in new UIWidget[0].Concat(Sprites ?? new UISprite[0]).Concat(Textures ?? new UITexture[0]))
		{
			widget.width = Mathf.RoundToInt(widget.width * horizontalMultiplier);
			widget.height = Mathf.RoundToInt(widget.height * verticalMultiplier);
		}
	}
}
