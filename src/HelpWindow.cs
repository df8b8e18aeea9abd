/// <summary>
/// The help window opened from the settings; its close button closes it.
/// </summary>
public class HelpWindow : UIWindow
{
	public UICustomButton CloseButton;

	private void Start()
	{
		CloseButton.onClickAction = delegate
		{
			Close(AnimationTypes.FADE_AND_SCALE);
		};
	}
}
