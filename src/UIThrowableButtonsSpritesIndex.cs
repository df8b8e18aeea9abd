/// <summary>
/// The sprites of a throwable button, by index.
/// </summary>
public enum UIThrowableButtonsSpritesIndex
{
	BACKGROUND
}
