/// <summary>
/// The contract window. In CONFIRMATION mode it offers Contract, which the player takes or
/// declines (and so drops); in COMPLETION mode it reports the completed contract, which its button
/// hands in.
/// </summary>
public class ContractWindow : UIWindow
{
	public enum Modes
	{
		CONFIRMATION,
		COMPLETION
	}

	public static QuestTaskData Contract;
	public static Modes Mode;

	public UILabel TitleLabel;
	public UILabel DescriptionLabel;
	public UICustomButton AcceptButton;
	public UICustomButton DeclineButton;

	private void Start()
	{
		QuestTaskData contract = Contract;
		bool bConfirmation = Mode == Modes.CONFIRMATION;
		TasksManager tasksManager = GameClient.player.tasksManager;
		TitleLabel.text = contract.Title;
		DescriptionLabel.text = bConfirmation ? contract.Description : Locale.Instance.Get("UI/Contract/Completed");
		AcceptButton.Text = Locale.Instance.Get(bConfirmation ? "UI/Contract/Take" : "UI/Global/Ok");
		DeclineButton.Text = Locale.Instance.Get("UI/Contract/Decline");
		DeclineButton.Visible = bConfirmation;
		AcceptButton.onClickAction = delegate
		{
			Close(AnimationTypes.FADE_AND_SCALE);
			if (bConfirmation)
			{
				tasksManager.ProcessCustomQuestTaking(contract.Descriptor);
				if (HUD.Instance != null)
				{
					HUD.Instance.OnTakeContract(contract);
				}
			}
			else
			{
				tasksManager.CompleteQuestTask(contract);
				if (HUD.Instance != null)
				{
					HUD.Instance.OnPlayerAbandonedSecondaryQuestTask(contract);
				}
			}
		};
		DeclineButton.onClickAction = delegate
		{
			Close(AnimationTypes.FADE_AND_SCALE);
			tasksManager.AbandonOptionalQuest(contract);
		};
	}
}
