/// <summary>
/// The sprites of the HUD's active task button, by their index in the button.
/// </summary>
public enum TaskCheckButtonsSpritesIndex
{
	ARROW = 2
}
