using System;

/// <summary>
/// What an info box shows: its message with the icon of its message type (or a custom one), its
/// background, its mode and button texts, and what its buttons do. The box keeps these settings and
/// reads the buttons' actions and closing flags at each click, so they may change while it shows.
/// </summary>
public class UIInfoBoxSettings
{
	public UIMessageBox.Modes Mode = UIMessageBox.Modes.OK;
	public UIInfoBox.BackgroundTypes BackgroundType = UIInfoBox.BackgroundTypes.DEFAULT;
	public Helper.MessageTypes MessageType = Helper.MessageTypes.LIGHTBULB;
	public string Message = string.Empty;
	public string CustomIconPostfix = string.Empty;
	public string ButtonText = string.Empty;
	public string RightButtonText = string.Empty;
	public bool CloseWindowOnActionButtonClick = true;
	public bool CloseWindowOnRightActionButtonClick = true;
	public Action OnButtonClick;
	public Action OnRightButtonClick;
}
