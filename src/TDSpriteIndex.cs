/// <summary>
/// The sprites of the task details' focus button, by their index in the button.
/// </summary>
public enum TDSpriteIndex
{
	ACTIVE_TASK_ICON
}
