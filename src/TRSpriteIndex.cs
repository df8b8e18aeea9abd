/// <summary>
/// The sprites of the task details' refuse button, by their index in the button.
/// </summary>
public enum TRSpriteIndex
{
	ICON
}
