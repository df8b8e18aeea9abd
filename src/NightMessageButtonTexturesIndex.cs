/// <summary>
/// The textures of the HUD's night message button, by their index in the button.
/// </summary>
public enum NightMessageButtonTexturesIndex
{
	ICON
}
