/*
 * Checks the HUD's messages in a running game: popups and their chaining, the message line, the
 * info box and its queue, night messages, and the 3D labels, clocks, progress bars and buttons
 * over world objects. Popup returns the visible popup with a given text; Shown returns the first
 * active control of a type under the 3D labels panel. Both scan in child order and return null
 * when nothing matches, which the tests use to assert that an item has gone.
 */
using UnityEngine;
using Xunit;

// The HUD's messages: popups, the message line and the info box, night messages, and the 3D
// labels, clocks, progress bars and buttons over world objects.
public class HUDMessagesTests : EngineTest
{
	// The visible popup of the text, or null.
	static UIPopupLabel Popup(HUD hud, string text)
	{
		Transform popups = hud.PopupLabelsParent.transform;
		for (int i = 0; i < popups.childCount; i++)
		{
			UIPopupLabel popup = popups.GetChild(i).GetComponent<UIPopupLabel>();
			if (popup.Visible && popup.Label.text == text)
				return popup;
		}
		return null;
	}

	static T Shown<T>(HUD hud) where T : Component
	{
		Transform panel = hud.ThreeDimensionalLabelsPanel.transform;
		for (int i = 0; i < panel.childCount; i++)
		{
			T control = panel.GetChild(i).GetComponent<T>();
			// T can be any Component, so the GameObject's activeSelf stands in for visibility.
			if (control != null && control.gameObject.activeSelf)
				return control;
		}
		return null;
	}

	[Fact]
	public void PopupFromTheStartRisesAndItsLabelIsShownAgain()
	{
		HUD hud = HUDTests.StartGame();
		string genuine = "ERROR: Application you are using is not genuine";
		UIPopupLabel popup = Popup(hud, genuine);
		// The popup from the start begins at a height of 100 and rises from there.
		Assert.Equal(new Vector3(0, 100, 0), popup.CachedTransform.localPosition);
		Engine.RunFrames(2500);
		Assert.InRange(popup.CachedTransform.localPosition.y, 101f, 416f);
		Engine.RunFrames(600);
		// After 3100 frames it has finished and hidden.
		Assert.False(popup.Visible);

		hud.ShowPopupMessage("Canned food", 2f, Color.white, "Items", "canned_food");
		// A new popup reuses the hidden label object, placed back at 100 and showing an icon
		// because one was given.
		Assert.Same(popup, Popup(hud, "Canned food"));
		Assert.True(popup.Icon.Visible);
		Assert.Equal(new Vector3(0, 100, 0), popup.CachedTransform.localPosition);
	}

	[Fact]
	public void PopupsChainWithinTheirAnimationGroupOnly()
	{
		// The 60 s popup from the start holds the default group: the next of that group comes
		// 0.55 of its time after it, while another group's popups start at once and chain alike.
		HUD hud = HUDTests.StartGame();
		hud.ShowPopupMessage("Later", 2f, Color.white);
		hud.ShowPopupMessage(HUD.PopupMessageAnimationTypes.FROM_CENTER_TO_MENU, "Menu 1", 2f, Color.white);
		hud.ShowPopupMessage(HUD.PopupMessageAnimationTypes.FROM_CENTER_TO_MENU, "Menu 2", 2f, Color.white);
		Engine.RunFrames(2);
		Assert.NotNull(Popup(hud, "Menu 1"));
		// Menu 2 waits 0.55 of Menu 1's 2 s, that is 1.1 s, while Menu 1, from another group than
		// the start popup, shows at once.
		Assert.Null(Popup(hud, "Menu 2"));
		Engine.RunFrames(55);
		Assert.NotNull(Popup(hud, "Menu 2"));
		Assert.True(hud.IsPopupMessageShownOrQueued("Later"));
		Engine.RunFrames(1500);
		// "Later" waits 0.55 of the start popup's 60 s, that is 33 s.
		Assert.Null(Popup(hud, "Later"));
		Engine.RunFrames(150);
		Assert.NotNull(Popup(hud, "Later"));
	}

	[Fact]
	public void QuestConclusionFillsTheInfoBoxWhileTaskMessagesTakeTurns()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		TasksManager tasks = GameClient.player.tasksManager;
		tasks.ProcessCustomQuestTaking(tasks.GenerateQuestTask(QuestTasksSettings.S.GetQuestDescriptor(2)).Descriptor);
		// Taking quest 2 and then entering its zone 2 ends it and fills the info box.
		tasks.OnQuestZoneEntered(2);
		Engine.RunFrames(2);
		Assert.True(hud.InfoMessageLabel.Visible);
		// The title is wrapped in a colour tag, and a blank line stands between it and the text.
		Assert.Equal("[ffcc00]An old friend[-]\n\nThe hunter is waiting at the tower.", hud.InfoMessageLabel.text);

		hud.ShowMessage(new HUD.MessageData(new TaskData { State = BaseTaskData.States.COMPLETED }));
		hud.ShowMessage(new HUD.MessageData(new SubTaskData { Description = "Scout", State = BaseTaskData.States.FAILED }));
		hud.ShowMessage(new HUD.MessageData(new TaskData { Type = TaskTypes.FIND_ITEM, TargetID = 31, TargetObjectsCount = 3, CurrentAmount = 1 }));
		hud.ShowMessage(new HUD.MessageData(new TaskData { Type = TaskTypes.KILL_MOB, TargetID = 2, TargetObjectsCount = 2 }));
		// The first message shows at once; the others wait their turns.
		Assert.Equal("Task completed", hud.MessageLabel.text);
		Engine.RunFrames(110);
		Assert.False(hud.MessageLabel.Visible);
		Engine.RunFrames(50);
		// Each message shows, hides, and after a gap the next one follows.
		Assert.True(hud.MessageLabel.Visible);
		Assert.Equal("Failed: Scout", hud.MessageLabel.text);
		Engine.RunFrames(160);
		// Item 31 shows by its name and the amount found against the amount needed.
		Assert.Equal("Found 1 of 3: Canned food", hud.MessageLabel.text);
		Engine.RunFrames(160);
		Assert.Equal("Kill 2 × Clicker", hud.MessageLabel.text);
	}

	[Fact]
	public void InfoMessagesQueueBehindTheShownOneWithTheirCount()
	{
		// The helper's message waits with them, counted, and comes last in the info box.
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		// Low satiation makes the helper queue its hunger message.
		GameClient.player.PlayerData.Satiation = 20f;
		hud.ShowMessage(new HUD.MessageData(new GlobalTaskData { Description = "Hunt", State = BaseTaskData.States.COMPLETED }));
		hud.ShowMessage(new HUD.MessageData(new GlobalTaskData { Description = "Fish", State = BaseTaskData.States.FAILED }));
		hud.ShowMessage(new HUD.MessageData(new GlobalTaskData { Description = "Dig", State = BaseTaskData.States.COMPLETED }));
		Engine.RunFrames(20);
		Assert.Equal("Task completed: Hunt", hud.InfoMessageLabel.text);
		Assert.True(hud.InfoMessageQueueLabel.Visible);
		// 3 is Fish, Dig and the helper's message, waiting behind Hunt.
		Assert.Equal("3", hud.InfoMessageQueueLabel.text);

		// Clicking the box closes the current message and shows the next.
		UICamera.Click(hud.InfoMessageCollisionControl.gameObject);
		Engine.RunFrames(1);
		Assert.Equal("Task expired: Fish", hud.InfoMessageLabel.text);
		Assert.Equal("2", hud.InfoMessageQueueLabel.text);
		// Each closes by itself after its time.
		Engine.RunFrames(260);
		Assert.Equal("Task completed: Dig", hud.InfoMessageLabel.text);
		Assert.Equal("1", hud.InfoMessageQueueLabel.text);
		// Closing by time opens no window.
		Assert.Null(UIWindowsManager.TopWindow);
		Engine.RunFrames(260);
		Assert.False(hud.InfoMessageLabel.Visible);
		// The helper's message comes last, in the info box, and its queue is then empty.
		Assert.Equal("You are hungry: eat something.", UIInfoBox.Instance.MessageLabel.text);
		Assert.Equal(0, HelperSystem.S.QueuedMessagesCount);
	}

	[Fact]
	public void NightMessagesOfferBlueprintsArtifactsAndContractsInTurn()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		Player player = GameClient.player;
		player.Inventory.AddItem(Item.Create(Item.Types.FIREWOOD, 40, 2));
		player.Inventory.AddItem(Item.Create(Item.Types.ARTIFACT, 50, 1));
		QuestTaskData contract = player.tasksManager.GenerateQuestTask(QuestTasksSettings.S.GetQuestDescriptor(3));
		Engine.RunFrames(2);
		// The night messages come in turn: drawing first, then the artifact, then the contract.
		Assert.Equal("A drawing could help you here: Campfire drawing", hud.NightMessageLabel.text);
		Assert.True(hud.NightMessageButton.Visible);
		UICamera.Click(hud.NightMessageButton.gameObject);
		Engine.RunFrames(30);
		Assert.IsType<BlueprintWindow>(UIWindowsManager.TopWindow).Close(UIWindow.AnimationTypes.FADE_AND_SCALE);
		Engine.RunFrames(30);

		Assert.Equal("The jellyfish works only when equipped", hud.NightMessageLabel.text);
		UICamera.Click(hud.NightMessageButton.gameObject);
		Engine.RunFrames(30);
		// The artifact message's button equips the artifact into slot 40.
		Assert.Equal(40, player.Inventory.GetItemsByID(50)[0].SlotID);
		Assert.IsType<ItemInfoWindow>(UIWindowsManager.TopWindow).Close(UIWindow.AnimationTypes.FADE_AND_SCALE);
		Engine.RunFrames(30);

		Assert.Equal("New quest: [ffcc00]Hold the camp[-]", hud.NightMessageLabel.text);
		UICamera.Click(hud.NightMessageButton.gameObject);
		Engine.RunFrames(30);
		Assert.IsType<ContractWindow>(UIWindowsManager.TopWindow);
		// The contract window shows the very quest generated above.
		Assert.Same(contract, ContractWindow.Contract);
		// Once all three have been used, the night label hides.
		Assert.False(hud.NightMessageLabel.Visible);
	}

	[Fact]
	public void WorldObjectsShowProgressClocksLabelsAndButtonsOverThem()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		Player player = GameClient.player;
		ConstructionPlaceholderTrigger site = Spawn<ConstructionPlaceholderTrigger>("Site", Vector3.zero);
		site.Placeholder = new ConstructionPlaceholder(RecipesManager.S[3]);
		// The site is built directly, with no placing step.
		player.StartBuildingConstruction(site.Placeholder, null, site.Placeholder.Recipe);
		Engine.RunFrames(126);
		ThreeDimensionalProgress progress = Shown<ThreeDimensionalProgress>(hud);
		// Halfway through the build the bar reads 50% and floats 2 units above the site.
		Assert.Equal("50%", progress.ProgressLabel.text);
		Assert.Equal(new Vector3(0, 2, 0), progress.CachedTransform.position);
		Engine.RunFrames(150);
		Assert.False(progress.Visible);

		// The site became a campfire: fuel put in rises over it, its clock counts the time left.
		player.Inventory.AddItem(Item.Create(Item.Types.FIREWOOD, 40, 2));
		player.UseItem(player.Inventory.GetItemsByID(40)[0], 1);
		Engine.RunFrames(51);
		// Fuel put in shows its added minute over the campfire while the clock counts down from
		// it.
		Assert.Equal("+1:00", Shown<ThreeDimensionalLabel>(hud).Label.text);
		ThreeDimensionalClock clock = Shown<ThreeDimensionalClock>(hud);
		Assert.Equal("0:59", clock.TimeLabel.text);
		Engine.RunFrames(3000);
		Assert.Null(Shown<ThreeDimensionalLabel>(hud));
		// After 3000 frames the fuel is burnt out, and the label and clock are hidden.
		Assert.False(clock.Visible);
		player.UseItem(player.Inventory.GetItemsByID(40)[0], 1);
		Engine.RunFrames(1);
		// New fuel shows the same clock object again.
		Assert.Same(clock, Shown<ThreeDimensionalClock>(hud));

		SimpleConstruction device = Spawn<SimpleConstruction>("Device", Vector3.zero);
		device.ActivationTime = 1;
		Engine.RunFrames(1);
		ThreeDimensionalButton button = Shown<ThreeDimensionalButton>(hud);
		UICamera.Click(button.gameObject);
		Engine.RunFrames(1);
		// One click on the device's button activates it, and the button hides.
		Assert.True(device.IsActivated);
		Assert.False(button.Visible);
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}
}
