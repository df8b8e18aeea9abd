/// <summary>
/// The textures of a throwable button (and of the fire button), by index.
/// </summary>
public enum UIThrowableButtonsTexturesIndex
{
	FIRE_ICON
}
