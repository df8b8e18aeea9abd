/// <summary>
/// The global tasks window, open on the daily or the weekly tasks as RequestedFilter says.
/// </summary>
public class GlobalTasksWindow : UIWindow
{
	public enum Filters
	{
		DAILY,
		WEEKLY
	}

	public static Filters RequestedFilter;

	public UILabel HeaderLabel;
	public UICustomButton CloseButton;

	private void Start()
	{
		HeaderLabel.text = Locale.Instance.Get("UI/GlobalTasks/" + RequestedFilter);
		CloseButton.onClickAction = delegate
		{
			Close(AnimationTypes.TOP);
		};
	}
}
