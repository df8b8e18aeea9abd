using UnityEngine;

/// <summary>
/// A message that the HUD shows and moves: its text, an icon beside it and the sprites behind and
/// over the icon. A hidden one's object is inactive, and the HUD keeps it to show again.
/// </summary>
public class UIPopupLabel : CachedMonoBehaviour
{
	public enum IconAlignTypes
	{
		LEFT
	}

	// The space between the text and the icon.
	private const float IconGap = 8f;

	public UILabel Label;
	public UITexture Icon;
	public UISprite BackgroundIcon;
	public UISprite OverlayIcon;

	public bool Visible
	{
		get { return CachedGameObject.activeSelf; }
		set { CachedGameObject.SetActive(value); }
	}

	/// <summary>
	/// Shows the icon of the folder by name beside the text, with the background and overlay
	/// sprites on it; an empty name shows none of them.
	/// </summary>
	public void SetDynamicIcon(string iconFolder, string iconName, string backgroundSpriteName, string overlaySpriteName, IconAlignTypes alignType)
	{
		bool bIcon = !string.IsNullOrEmpty(iconName);
		Icon.Visible = bIcon;
		BackgroundIcon.Visible = bIcon && !string.IsNullOrEmpty(backgroundSpriteName);
		OverlayIcon.Visible = bIcon && !string.IsNullOrEmpty(overlaySpriteName);
		if (!bIcon)
		{
			return;
		}
		UI.LoadDynamicTexture(Icon, "/" + iconFolder + "/" + iconName);
		BackgroundIcon.spriteName = backgroundSpriteName;
		OverlayIcon.spriteName = overlaySpriteName;
		// LEFT: the icon ends where the text, centred on the label, begins.
		float x = -(Label.printedSize.x + Icon.width) * 0.5f - IconGap;
		Useful.RepositionX(Icon.cachedTransform, x, true);
		Useful.RepositionX(BackgroundIcon.cachedTransform, x, true);
		Useful.RepositionX(OverlayIcon.cachedTransform, x, true);
	}
}
