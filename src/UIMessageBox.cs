/// <summary>
/// A message box window. In YES_NO mode it has a left and a right button, in OK mode only the
/// right one. Either button closes the box; the right one then calls OnRightButtonClick.
/// </summary>
public class UIMessageBox : UIWindow
{
	public enum Modes
	{
		OK,
		YES_NO
	}

	public enum BackgroundTypes
	{
		DEFAULT,
		SUICIDE
	}

	public UILabel MessageLabel;
	public UICustomButton LeftButton;
	public UICustomButton RightButton;

	public static void Show(UIMessageBoxSettings settings)
	{
		UIWindowsManager.OpenWindow<UIMessageBox>(AnimationTypes.FADE_AND_SCALE, delegate(UIMessageBox messageBox)
		{
			messageBox.setup(settings);
		}, false);
	}

	private void setup(UIMessageBoxSettings settings)
	{
		MessageLabel.text = settings.Message;
		LeftButton.Visible = settings.Mode == Modes.YES_NO;
		LeftButton.Text = settings.LeftButtonText;
		RightButton.Text = settings.RightButtonText;
		LeftButton.onClickAction = delegate
		{
			Close(AnimationTypes.FADE_AND_SCALE);
		};
		RightButton.onClickAction = delegate
		{
			Close(AnimationTypes.FADE_AND_SCALE);
			if (settings.OnRightButtonClick != null)
			{
				settings.OnRightButtonClick();
			}
		};
	}
}
