using UnityEngine;
using Xunit;

// The quests on the HUD: the active task, its details, reports and dialogs, the offers of optional
// quests and contracts, and the quest selector.
public class HUDQuestsTests : EngineTest
{
	// The info box's page is read and its button pressed.
	static string Page()
	{
		Engine.RunFrames(30);
		UIInfoBox box = Assert.IsType<UIInfoBox>(UIWindowsManager.TopWindow);
		string text = box.MessageLabel.text;
		UICamera.Click(box.ActionButton.CachedGameObject);
		return text;
	}

	static QuestTaskData Take(int id)
	{
		TasksManager tasks = GameClient.player.tasksManager;
		tasks.GenerateQuestTask(QuestTasksSettings.S.GetQuestDescriptor(id));
		tasks.ProcessCustomQuestTaking(QuestTasksSettings.S.GetQuestDescriptor(id));
		return tasks.QuestTasks.Find((task) => task.ID == id && task.IsTaken);
	}

	static QuestTaskData Active(HUD hud)
	{
		return hud.ActiveTaskCheckButton.Visible ? (QuestTaskData)hud.ActiveTaskCheckButton.UserData : null;
	}

	[Fact]
	public void StoryQuestsComeInTurnWithTheirDialogsDetailsReportsAndUnlocks()
	{
		HUD hud = HUDWindowsTests.StartInLevel(GameModes.NONE);
		Assert.Equal("[FFD966]Trader[-]: You made it. We need food before nightfall.", Page());
		Assert.Equal("[80CCFF]You[-]: I will see what I can find.", Page());
		Assert.Equal("Find three cans of food; keep away from the stalkers.", Page());
		Assert.Equal(1, Active(hud).ID);
		Assert.Equal("0/3", hud.ActiveTaskProgressLabel.text);
		Assert.False(hud.InventoryButton.Visible);

		UICamera.Click(hud.ActiveTaskCheckButton.CachedGameObject);
		Assert.True(hud.TaskDetailsDescriptionLabel.Visible && !hud.TaskDetailsFocusButton.Visible && !hud.TaskRefuseButton.Visible);
		Assert.Equal("Find three cans of food; keep away from the stalkers.", hud.TaskDetailsDescriptionLabel.text);

		GameClient.player.Inventory.AddItem(Item.Create(Item.Types.REMEDY, 31, 3));
		Engine.RunFrames(2);
		Assert.True(hud.ActiveTaskCompletionIcon.Visible && !hud.ActiveTaskProgressLabel.Visible);
		Assert.Equal("Quest: First steps\n\nBring the food to the camp.", Page());
		Enter(QuestTests.Zone(1));
		Assert.Equal("[FFD966]Trader[-]: Good work. That will keep us going.", Page());
		Assert.Equal("Quest completed: First steps\n\nThe trader has his food.", Page());
		Assert.Equal("[80CCFF]You[-]: What now?", Page());

		// Handed in, the quest is followed by the next, which unlocks the inventory.
		Assert.Equal("Reach the old tower, where the trader left a backpack for you.", Page());
		Engine.RunFrames(30);
		Assert.Null(UIWindowsManager.TopWindow);
		Assert.Equal(4, Active(hud).ID);
		Assert.True(hud.InventoryButton.Visible);
		Assert.True(hud.IsPopupMessageShownOrQueued("The inventory is open to you now"));

		// Its details show the way to the tower on the map.
		QuestTests.Zone(2);
		UICamera.Click(hud.ActiveTaskCheckButton.CachedGameObject);
		Assert.True(hud.TaskDetailsFocusButton.Visible);
		UICamera.Click(hud.TaskDetailsFocusButton.CachedGameObject);
		Engine.RunFrames(30);
		Assert.IsType<MiniMapWindow>(UIWindowsManager.TopWindow);
		Assert.False(hud.ActiveTaskCheckButton.IsChecked || hud.TaskDetailsDescriptionLabel.Visible);
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));

		// Saved on quit, the quest handed in, the open inventory and the log come back at the next
		// start.
		Engine.Broadcast("OnApplicationQuit");
		Engine.Reset();
		HUDTests.StartGame();
		PlayerData data = GameClient.player.PlayerData;
		QuestTaskData first = GameClient.player.tasksManager.QuestTasks.Find((task) => task.ID == 1);
		Assert.True(first.IsDelivered && !first.IsTaken && first.CurrentAmount == 3);
		Assert.True(data.IsInventoryAvailable && data.IsQuestActive(4));
		Assert.Contains(data.LogEntries, (entry) => entry.QuestID == 1);
	}

	[Fact]
	public void OptionalQuestAndContractAreOfferedTakenSelectedRefusedAndHandedIn()
	{
		HUD hud = HUDTests.StartGame(GameModes.STORY2);
		Engine.RunFrames(2);
		Assert.Equal("New quest: An old friend", hud.NightMessageLabel.text);
		UICamera.Click(hud.NightMessageButton.CachedGameObject);
		Assert.Equal("Reach the old tower.", Page());
		Engine.RunFrames(30);
		Assert.Equal("New quest: [ffcc00]Hold the camp[-]", hud.NightMessageLabel.text);
		UICamera.Click(hud.NightMessageButton.CachedGameObject);
		Engine.RunFrames(30);
		ContractWindow window = Assert.IsType<ContractWindow>(UIWindowsManager.TopWindow);
		Assert.Equal("Hold the camp for two minutes.", window.DescriptionLabel.text);
		UICamera.Click(window.AcceptButton.CachedGameObject);
		Engine.RunFrames(30);
		QuestTaskData contract = Active(hud);
		Assert.Equal(3, contract.ID);
		Assert.Equal("01:59", hud.ActiveTaskTTLLabel.text);
		Assert.Equal(1, hud.ActiveTaskCheckButton.Phase);

		// Held, the active task lists the other quests; the one the touch is released on is chosen.
		UICamera.Press(hud.ActiveTaskCheckButton.CachedGameObject, true);
		Engine.RunFrames(60);
		Assert.True(hud.QuestButtons[0].Visible && !hud.QuestButtons[1].Visible);
		Assert.Equal("An old friend", hud.QuestButtons[0].Text);
		UICamera.Press(hud.QuestButtons[0].CachedGameObject, false);
		Assert.Equal(2, Active(hud).ID);
		Assert.False(hud.QuestButtons[0].Visible);
		UICamera.Press(hud.ActiveTaskCheckButton.CachedGameObject, true);
		Engine.RunFrames(60);
		UICamera.Press(hud.QuestButtons[0].CachedGameObject, false);
		Assert.Same(contract, Active(hud));

		// The contract held out is reported in its window, which hands it in: the HUD moves on.
		Engine.Frame(120f);
		Engine.RunFrames(30);
		window = Assert.IsType<ContractWindow>(UIWindowsManager.TopWindow);
		Assert.Equal("The contract is fulfilled.", window.DescriptionLabel.text);
		UICamera.Click(window.AcceptButton.CachedGameObject);
		Assert.False(contract.IsTaken);
		Assert.Equal(2, Active(hud).ID);
		Assert.Equal(0, hud.ActiveTaskCheckButton.Phase);

		// An optional quest is refused from its details.
		Engine.RunFrames(30);
		UICamera.Click(hud.ActiveTaskCheckButton.CachedGameObject);
		Assert.True(hud.TaskRefuseButton.Visible && !hud.TaskDetailsFocusButton.Visible);
		UICamera.Click(hud.TaskRefuseButton.CachedGameObject);
		Engine.RunFrames(30);
		UIMessageBox box = Assert.IsType<UIMessageBox>(UIWindowsManager.TopWindow);
		Assert.Equal("Abandon this quest?", box.MessageLabel.text);
		UICamera.Click(box.RightButton.CachedGameObject);
		Assert.DoesNotContain(GameClient.player.tasksManager.QuestTasks, (task) => task.ID == 2);
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}

	// The HUD shows a quest a slot (primary, optional, contract) taken on the location loaded;
	// optional quests and contracts in the second map's modes only. Without the active quest the
	// primary comes first, then the optional quest, then the contract; in SURVIVAL2 none at all.
	[Fact]
	public void QuestSelectionByLocationModeAndPriority()
	{
		HUD hud = HUDTests.StartGame(GameModes.STORY2);
		QuestTaskData contract = Take(3), optional = Take(2), primary = Take(1);
		hud.OnTakeContract(contract);
		Assert.Same(contract, Active(hud));
		Assert.Equal(1, hud.ActiveTaskCheckButton.Phase);
		hud.OnPlayerAbandonedSecondaryQuestTask(contract);
		Assert.Same(primary, Active(hud));
		Assert.Equal(1, GameClient.player.PlayerData.SelectedQuestID);
		primary.TakenLocationID = 1;
		hud.OnPlayerAbandonedSecondaryQuestTask(primary);
		Assert.Same(optional, Active(hud));
		optional.TakenLocationID = 1;
		hud.OnPlayerAbandonedSecondaryQuestTask(optional);
		Assert.Same(contract, Active(hud));
		Assert.Equal(0, hud.ActiveTaskCheckButton.Phase);

		Engine.Reset();
		hud = HUDTests.StartGame(GameModes.STORY);
		optional = Take(2);
		hud.OnTakeOptionalQuest(optional);
		Assert.Equal(1, Active(hud).ID);

		Engine.Reset();
		hud = HUDTests.StartGame(GameModes.SURVIVAL2);
		optional = Take(2);
		hud.OnTakeOptionalQuest(optional);
		Assert.Same(optional, Active(hud));
		GameClient.player.tasksManager.AbandonOptionalQuest(optional);
		hud.OnPlayerAbandonedSecondaryQuestTask(optional);
		Assert.Null(Active(hud));
		Assert.Equal(-1, GameClient.player.PlayerData.SelectedQuestID);
	}
}
