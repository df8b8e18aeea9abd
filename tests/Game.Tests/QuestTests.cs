/*
 * Exercises quest handling in a started game session: quests are taken, completed by entering
 * their zones or by running out their time, dropped, described, and taken and handed in through UI
 * windows. The constructor starts the game and subscribes to the tasks manager's completion and
 * delivery-start events, recording each as text in events. Tests therefore check both the task's
 * state and the exact order of events the session raised. Each test works on the player and tasks
 * manager the started session provides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Quests as the session runs them: taken, counted, completed, delivered and handed in.
public class QuestTests : EngineTest
{
	/// <summary>
	/// Holds "completed &lt;ID&gt;" and "delivery &lt;ID&gt;" entries in the order they are raised;
	/// tests compare the whole list, so any extra event fails them.
	/// </summary>
	readonly List<string> events = new List<string>();
	Player player;
	TasksManager tasks;

	public QuestTests()
	{
		HUDTests.StartGame();
		player = GameClient.player;
		tasks = player.tasksManager;
		tasks.OnQuestTaskCompletion += task => events.Add("completed " + task.ID);
		tasks.OnQuestTaskDeliveryStart += task => events.Add("delivery " + task.ID);
	}

	// The session gives the first primary quest itself.
	QuestTaskData take(int id)
	{
		// A task already taken with this ID is returned as it is, so a quest the session handed
		// out is never generated a second time.
		QuestTaskData given = tasks.QuestTasks.Find(t => t.ID == id && t.IsTaken);
		if (given != null)
			return given;
		QuestTaskDescriptor descriptor = QuestTasksSettings.S.GetQuestDescriptor(id);
		// The task object comes from GenerateQuestTask; ProcessCustomQuestTaking then receives
		// only the descriptor, and the generated task is what tests read state from.
		QuestTaskData task = tasks.GenerateQuestTask(descriptor);
		tasks.ProcessCustomQuestTaking(descriptor);
		return task;
	}

	// The quest's zone, away from the player.
	internal static QuestZoneTrigger Zone(int id)
	{
		// The z offset is 10 per ID, so Zone(2) sits at (0, 0, 20) and each ID gets its own spot.
		QuestZoneTrigger zone = SpawnZone<QuestZoneTrigger>("Zone", new Vector3(0f, 0f, 10f * id));
		zone.ID = id;
		return zone;
	}

	[Fact]
	public void ZonesCompleteTheirQuestsAndAQuestCompletedInItsZoneIsDeliveredAtOnce()
	{
		QuestZoneTrigger camp = Zone(1);
		QuestZoneTrigger tower = Zone(2);
		// Quest 2 is taken before its zone is entered, and entering completes it at once.
		QuestTaskData optional = take(2);
		Enter(tower);
		Assert.Equal(BaseTaskData.States.COMPLETED, optional.State);

		// The camp is entered before quest 1 is taken, so the quest completes inside its zone and
		// is delivered without a separate delivery step.
		Enter(camp);
		QuestTaskData primary = take(1);
		player.Inventory.AddItem(Item.Create(Item.Types.AMMO, 31, 3));
		Engine.Frame();
		Assert.True(primary.IsDelivered);
		// No "delivery" entry is expected: the completions come in order, quest 2 and then quest
		// 1.
		Assert.Equal(new[] { "completed 2", "completed 1" }, events);

		Enter(tower);
		// Entering the tower afterwards leaves zone 1 no longer reported as entered.
		Assert.False(QuestZoneTrigger.HasPlayerEnteredZone(1));
	}

	[Fact]
	public void AContractHoldsOutForItsTimeAndAnAbandonedQuestIsDropped()
	{
		QuestTaskData contract = take(3);
		Assert.True(contract.IsGeneratedQuest && contract.IsProgressRequired());
		// 119 seconds leave the contract active and 2 more complete it, so its time ends between
		// 119 and 121 seconds.
		Engine.Frame(119f);
		Assert.Equal(BaseTaskData.States.ACTIVE, contract.State);
		Engine.Frame(2f);
		Assert.Equal(new[] { "completed 3" }, events);

		QuestTaskData optional = take(2);
		// Abandoning removes the task from QuestTasks entirely rather than only changing its
		// state.
		tasks.AbandonOptionalQuest(optional);
		Assert.DoesNotContain(optional, tasks.QuestTasks);
	}

	[Fact]
	public void TheDescriptionShowsItsMobsAndGivesTheirPlaces()
	{
		BetterList<BaseTaskData.OffsetData> offsets = new BetterList<BaseTaskData.OffsetData>();
		// The offsets list is filled with spans into the returned text, one per mob named in it.
		string text = take(1).GetEnhancedDescription(null, player.LoadedLocationID, ref offsets);
		Assert.Equal("Find three cans of food; keep away from the stalkers.", text);
		Assert.Equal(1, offsets.size);
		// Start and Length index into the returned text itself, here picking out the word
		// "stalkers".
		Assert.Equal("stalkers", text.Substring(offsets[0].Start, offsets[0].Length));
		Assert.Equal(1, offsets[0].MobID);
		Assert.Equal("hunter", NPCsManager.S[QuestTasksSettings.S.GetQuestDescriptor(2).DialogNPCID].IconName);
	}

	[Fact]
	public void AnInfoBoxTurnsItsPagesAndTheContractWindowTakesAndHandsInTheContract()
	{
		new GameObject("UI").AddComponent<UICamera>();
		bool bDone = false;
		UIInfoBoxSettings settings = new UIInfoBoxSettings { Message = "page 1", CloseWindowOnActionButtonClick = false };
		// The first click runs this handler, which swaps the label, allows closing and replaces
		// itself, so only the second click closes the box and sets bDone.
		settings.OnButtonClick = delegate
		{
			UIInfoBox.Instance.MessageLabel.text = "page 2";
			settings.CloseWindowOnActionButtonClick = true;
			settings.OnButtonClick = () => bDone = true;
		};
		UIInfoBox.Show(settings);
		UIInfoBox box = UIInfoBox.Instance;
		// Only the action button is configured, so the right button stays hidden.
		Assert.False(box.RightActionButton.Visible);
		UICamera.Click(box.ActionButton.CachedGameObject);
		Assert.Equal("page 2", box.MessageLabel.text);
		Assert.False(bDone);
		UICamera.Click(box.ActionButton.CachedGameObject);
		// The frames let the close finish before Instance is checked for null.
		Engine.RunFrames(20);
		Assert.True(bDone && UIInfoBox.Instance == null);

		// The contract is generated but not taken; the window's accept button in CONFIRMATION mode
		// is what takes it.
		QuestTaskData contract = tasks.GenerateQuestTask(QuestTasksSettings.S.GetQuestDescriptor(3));
		ContractWindow.Contract = contract;
		foreach (ContractWindow.Modes mode in new[] { ContractWindow.Modes.CONFIRMATION, ContractWindow.Modes.COMPLETION })
		{
			ContractWindow.Mode = mode;
			UIWindowsManager.OpenWindow<ContractWindow>();
			Engine.Frame();
			UICamera.Click(UIWindowsManager.GetOpenedWindow<ContractWindow>().AcceptButton.CachedGameObject);
			// Accepting in CONFIRMATION takes the contract; accepting in COMPLETION leaves it not
			// taken.
			Assert.Equal(mode == ContractWindow.Modes.CONFIRMATION, contract.IsTaken);
			// Each pass waits past the contract's time, but across both passes only one completion
			// event is raised.
			Engine.Frame(121f);
		}
		Assert.Equal(new[] { "completed 3" }, events);
		Assert.Equal(BaseTaskData.States.COMPLETED, contract.State);
	}
}
