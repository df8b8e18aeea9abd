using System;

/// <summary>
/// What a message box shows: its message, its mode and button texts, its background, and the
/// action of its right button.
/// </summary>
public class UIMessageBoxSettings
{
	public UIMessageBox.Modes Mode = UIMessageBox.Modes.OK;
	public UIMessageBox.BackgroundTypes BackgroundType = UIMessageBox.BackgroundTypes.DEFAULT;
	public string Message = string.Empty;
	public string LeftButtonText = string.Empty;
	public string RightButtonText = string.Empty;
	public Action OnRightButtonClick;
}
