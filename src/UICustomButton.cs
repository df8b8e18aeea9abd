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

	public UISprite[] Sprites;
	public UITexture[] Textures;
	public UILabel OverlayLabel;

	/// <summary>
	/// What the button stands for (an item, a recipe, a quest, ...), for its click handlers.
	/// </summary>
	public object UserData;

	/// <summary>
	/// Shown as pressed while no touch is on it, as the HUD does for the button under a drag.
	/// </summary>
	public bool IsForcedPressedState;

	private int phase;

	/// <summary>
	/// The look of the button's sprites among their variants.
	/// </summary>
	public int Phase
	{
		get { return phase; }
		set
		{
			phase = value;
			foreach (UISprite sprite in Sprites ?? new UISprite[0])
			{
				sprite.Phase = value;
			}
		}
	}

	public string OverlayText
	{
		get { return OverlayLabel.text; }
		set { OverlayLabel.text = value; }
	}

	// A widget of the button by its index, or null when it has none there.
	public UILabel GetLabel(int index)
	{
		return Labels != null && index < Labels.Length ? Labels[index] : null;
	}

	public UISprite GetSprite(int index)
	{
		return Sprites != null && index < Sprites.Length ? Sprites[index] : null;
	}

	public UITexture GetTexture(int index = 0)
	{
		return Textures != null && index < Textures.Length ? Textures[index] : null;
	}

	/// <summary>
	/// The sprite of a layer of the button; it has no separate hover, pressed or disabled look.
	/// </summary>
	public void SetSpritesForLayer(int layer, string normalSprite, string hoverSprite, string pressedSprite, string disabledSprite)
	{
		GetSprite(layer).spriteName = normalSprite;
	}

	// How much wider and higher the button grows when scaled by the multiplier.
	public float GetScaleWidthDelta(float multiplier)
	{
		return BoxCollision.size.x * (multiplier - 1f);
	}

	public float GetScaleHeightDelta(float multiplier)
	{
		return BoxCollision.size.y * (multiplier - 1f);
	}

	/// <summary>
	/// Scales the button's sprites, textures and collider; its labels are left to the caller.
	/// </summary>
	public void ScaleContents(float xScale, float yScale)
	{
		foreach (UISprite sprite in Sprites ?? new UISprite[0])
		{
			UI.ScaleWidget(sprite, xScale, yScale);
		}
		foreach (UITexture texture in Textures ?? new UITexture[0])
		{
			UI.ScaleWidget(texture, xScale, yScale);
		}
		BoxCollision.size = new Vector2(BoxCollision.size.x * xScale, BoxCollision.size.y * yScale);
	}
}
