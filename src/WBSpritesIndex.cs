/// <summary>
/// The sprites of a weapon button, by index.
/// </summary>
public enum WBSpritesIndex
{
	BACKGROUND
}
