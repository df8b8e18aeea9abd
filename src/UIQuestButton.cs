/// <summary>
/// A button of the HUD's quest selector: it shows its quest's title over its background, and is
/// drawn pressed while a drag over the selector holds it.
/// </summary>
public class UIQuestButton : UICustomButton
{
	public UISprite Background;

	private QuestTaskData currentQuest;

	public QuestTaskData CurrentQuest
	{
		get { return currentQuest; }
		set
		{
			currentQuest = value;
			Text = value.Title;
		}
	}

	public int BackgroundWidth
	{
		get { return Background.width; }
		set { Background.width = value; }
	}
}
