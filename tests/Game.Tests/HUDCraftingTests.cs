/*
 * Drives crafting through the HUD of a running survival game by simulated clicks and frame steps,
 * then checks labels, progress bars and inventory totals. The static helpers find widgets by
 * walking HUD groups in child order: Shortcut returns the first visible craft shortcut that
 * matches a recipe ID or a special type, FuelButton reads the first child of the campfire fuel
 * group, and FlyingShortcut finds a shortcut copy placed straight under the HUD. Each test clicks,
 * runs frames, then asserts, because the HUD only changes while frames run.
 */
using System;
using UnityEngine;
using Xunit;

// Crafting from the HUD of the running game: the craft shortcuts, the campfire's fuel, a
// construction site's ingredients and build buttons, and the quick time event of a craft.
public class HUDCraftingTests : EngineTest
{
	// The visible craft shortcut that matches.
	static UICraftShortcutButton Shortcut(HUD hud, Predicate<UICraftShortcutButton> match)
	{
		// Hidden buttons are skipped and the first visible match wins; null means no visible
		// shortcut matches, which the tests use to assert that a shortcut has gone.
		Transform group = hud.CraftShortcutsGroup.transform;
		for (int i = 0; i < group.childCount; i++)
		{
			UICraftShortcutButton button = group.GetChild(i).GetComponent<UICraftShortcutButton>();
			if (button.Visible && match(button))
				return button;
		}
		return null;
	}

	static UICraftShortcutButton Shortcut(HUD hud, int recipeID)
	{
		// The null check keeps special buttons such as build and cancel, which carry no recipe,
		// out of the ID match.
		return Shortcut(hud, (button) => button.CurrentRecipe != null && button.CurrentRecipe.ID == recipeID);
	}

	static UICraftShortcutButton Shortcut(HUD hud, UICraftShortcutButton.SpecialTypes type)
	{
		return Shortcut(hud, (button) => button.SpecialType == type);
	}

	static UICustomButton FuelButton(HUD hud)
	{
		// Only the first child is used: at a campfire it burns firewood as fuel, at a construction
		// site the same button moves firewood into the site.
		return hud.CampfireFuelGroup.transform.GetChild(0).GetComponent<UICustomButton>();
	}

	// A player of level 2 with 5 firewood and 4 coal, for two grenades (2 coal, 1 firewood each).
	static HUD StartWithIngredients()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		Player player = GameClient.player;
		player.PlayerData.Level = 2;
		player.Account.SoftCurrency = 150;
		player.Inventory.AddItem(Item.Create(Item.Types.FIREWOOD, 40, 5));
		player.Inventory.AddItem(Item.Create(Item.Types.FIREWOOD, 41, 4));
		// Five frames let the HUD see the new stacks and lay out the shortcuts they allow before a
		// test looks for them.
		Engine.RunFrames(5);
		return hud;
	}

	// The copy of a vanishing shortcut, which flies to the recipes button.
	static Transform FlyingShortcut(HUD hud)
	{
		// Only direct children of the HUD are searched, because the normal shortcuts sit under
		// CraftShortcutsGroup; the first such child is returned.
		for (int i = 0; i < hud.transform.childCount; i++)
		{
			if (hud.transform.GetChild(i).GetComponent<UICraftShortcutButton>() != null)
				return hud.transform.GetChild(i);
		}
		return null;
	}

	[Fact]
	public void OfferedRecipeIsCraftedThroughItsQuickTimeEventAndACampfireTakesFuelAndCraftsItsRecipes()
	{
		HUD hud = StartWithIngredients();
		Player player = GameClient.player;
		// Recipe 1 is the grenade, which the starting firewood and coal can pay for.
		UICraftShortcutButton grenade = Shortcut(hud, 1);
		Assert.Equal("Craft: ", hud.CraftHeaderLabel.text);
		UICamera.Click(grenade.gameObject);
		Engine.Frame();
		// One frame after the click the shortcut's progress bar shows that the craft has started.
		Assert.True(grenade.ProgressBar.Visible);
		// Three taps in the quick time event's zone, a second apart.
		for (int i = 0; i < 3; i++)
		{
			// The first wait is 0.7 s and the later ones 1 s, so the taps land at 0.7, 1.7 and 2.7
			// s after the start.
			Engine.Frame(i == 0 ? 0.7f : 1f);
			UICamera.Click(QTEController.Instance.gameObject);
		}
		Engine.Frame();
		// The three taps finish the craft at once, giving one of item 70.
		Assert.Equal(1, player.Inventory.GetTotalAmount(70));

		// At a campfire: the grenade's shortcut flies to the recipes button; one firewood burns
		// for a minute, and coal is crafted from two.
		Campfire campfire = Spawn<Campfire>("Campfire", new Vector3(0f, 0f, 2f));
		Engine.RunFrames(2);
		// Two frames at the campfire are enough for the grenade's shortcut to leave the group.
		Assert.Null(Shortcut(hud, 1));
		Assert.True(hud.CampfireFuelHeaderLabel.Visible);
		Assert.Equal("+01:00", FuelButton(hud).Text);
		// One firewood is needed and 4 are left, since the grenade used one of the 5.
		Assert.Equal("1 / 4", FuelButton(hud).OverlayText);
		UICamera.Click(FuelButton(hud).gameObject);
		// The click adds its 60 s of fuel at once, with no frame in between.
		Assert.Equal(60f, campfire.FuelTime);
		Assert.Equal("1 / 3", FuelButton(hud).OverlayText);
		UICamera.Click(Shortcut(hud, 2).gameObject);
		Engine.Frame();
		// Recipe 2 is the coal, offered only at the campfire.
		Assert.True(Shortcut(hud, 2).ProgressBar.Visible);
		// Away from the campfire the coal being crafted stays shown until it is done.
		FPSPlayer.Instance.transform.position = new Vector3(0f, 0f, -20f);
		Engine.RunFrames(3);
		Assert.False(hud.CampfireFuelHeaderLabel.Visible);
		// The fuel group has hidden, but a craft in progress keeps its shortcut.
		Assert.True(Shortcut(hud, 2).ProgressBar.Visible);
		Engine.RunFrames(500);
		// Coal goes 4, minus 2 for the grenade, plus the 1 crafted, giving 3.
		Assert.Equal(3, player.Inventory.GetTotalAmount(41));
		Assert.Null(Shortcut(hud, 2));
		Assert.Equal(hud.RecipesTarget.localPosition, FlyingShortcut(hud).localPosition);
		// Exceptions caught by the engine loop only show in its log, so the log is searched to
		// fail the test on them.
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}

	[Fact]
	public void SiteIsFilledFromItsButtonsBuiltPausedAndResumedIntoItsConstruction()
	{
		HUD hud = StartWithIngredients();
		Player player = GameClient.player;
		// Shop item 90 with recipe 3 starts placing a campfire site; the site only exists once the
		// Place button is clicked.
		player.BuildConstructionPlaceholder(ShopsManager.S.GetAnyShopItem(90), RecipesManager.S[3]);
		UICamera.Click(PlaceholderPlacementController.Instance.PlaceButton.gameObject);
		Engine.RunFrames(3);
		Assert.Equal("Craft Campfire:", hud.ConstructionActionsLabel.text);
		UICraftShortcutButton build = Shortcut(hud, UICraftShortcutButton.SpecialTypes.BUILD_BUTTON);
		// The build button shows the recipe's build time before anything is put in.
		Assert.Equal("5s", build.Text);
		UICamera.Click(FuelButton(hud).gameObject);
		// One firewood is in and 3 are needed, and the 3 is wrapped in a colour tag.
		Assert.EndsWith("1 / [FF4C4C]3[-]", FuelButton(hud).Text);
		Assert.Equal(4, player.Inventory.GetTotalAmount(40));
		UICamera.Click(build.gameObject);
		Engine.RunFrames(100);
		// Starting the build takes the 2 firewood still missing: 4 − 2 = 2.
		Assert.Equal(2, player.Inventory.GetTotalAmount(40));
		UICraftShortcutButton building = Shortcut(hud, 3);
		// The last argument compares to one decimal place.
		Assert.Equal(0.4f, building.ProgressBar.fillAmount, 1);

		// Paused: its shortcut goes; back at the site it is built.
		UICamera.Click(CraftController.Instance.CancelButton.gameObject);
		Engine.Frame();
		// The old button reference is kept to show that this very shortcut hid when the build was
		// paused.
		Assert.False(building.Visible);
		FPSPlayer.Instance.transform.position = new Vector3(0f, 0f, -20f);
		Engine.RunFrames(2);
		FPSPlayer.Instance.transform.position = Vector3.zero;
		// Going away and coming back to the site resumes the build, and 200 frames finish it.
		Engine.RunFrames(200);
		Assert.Empty(ConstructionPlaceholderTrigger.AllPlaceholders);
		Assert.Single(Campfire.AllCampfires);
		// The finished campfire shows its fuel group because the player stands at it.
		Assert.True(hud.CampfireFuelHeaderLabel.Visible);
	}

	[Fact]
	public void CancelledSiteGivesItsIngredientsBackAndAnEmptiedStackLeavesTheInventory()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		Player player = GameClient.player;
		// A single firewood, so one click empties the stack.
		player.Inventory.AddItem(Item.Create(Item.Types.FIREWOOD, 40, 1));
		// A placing cancelled leaves no site.
		player.BuildConstructionPlaceholder(ShopsManager.S.GetAnyShopItem(90), RecipesManager.S[3]);
		UICamera.Click(PlaceholderPlacementController.Instance.CancelButton.gameObject);
		Engine.Frame();
		// Cancelling placement destroys the placement controller as well as the site.
		Assert.Null(PlaceholderPlacementController.Instance);
		Assert.Empty(ConstructionPlaceholderTrigger.AllPlaceholders);
		player.BuildConstructionPlaceholder(ShopsManager.S.GetAnyShopItem(90), RecipesManager.S[3]);
		UICamera.Click(PlaceholderPlacementController.Instance.PlaceButton.gameObject);
		Engine.RunFrames(3);
		UICamera.Click(FuelButton(hud).gameObject);
		// The emptied stack is gone from the inventory, so the lookup returns null rather than a
		// stack of zero.
		Assert.Null(player.Inventory.GetItemsByID(40));
		UICamera.Click(FuelButton(hud).gameObject);
		// A second click with no firewood left leaves the site at 1.
		Assert.Equal(1, ConstructionPlaceholderTrigger.AllPlaceholders[0].Placeholder.GetTotalAmount(40));
		UICamera.Click(Shortcut(hud, UICraftShortcutButton.SpecialTypes.BUILD_CANCEL_BUTTON).gameObject);
		Engine.RunFrames(2);
		// Cancelling the site returns its one firewood to the player.
		Assert.Equal(1, player.Inventory.GetTotalAmount(40));
		Assert.Empty(ConstructionPlaceholderTrigger.AllPlaceholders);
		Assert.False(hud.ConstructionHeaderLabel.Visible);
	}

	[Fact]
	public void RecipeOpenedByAQuestIsOfferedForAWhileThenFliesToTheRecipesButton()
	{
		HUD hud = StartWithIngredients();
		// Recipe 4 is not offered before the quest.
		Assert.Null(Shortcut(hud, 4));
		GameClient.player.tasksManager.GenerateQuestTask(QuestTasksSettings.S.GetQuestDescriptor(2));
		Engine.Frame();
		UICraftShortcutButton molotov = Shortcut(hud, 4);
		Assert.Equal(40f, molotov.transform.localPosition.x);
		// With two shortcuts shown they sit at −40 and 40, and the new one is on the right.
		Assert.Equal(-40f, Shortcut(hud, 1).transform.localPosition.x);
		Engine.RunFrames(450);
		Assert.Null(Shortcut(hud, 4));
		// Once the offered shortcut leaves, the remaining one moves back to the centre.
		Assert.Equal(0f, Shortcut(hud, 1).transform.localPosition.x);
		Assert.Equal(hud.RecipesTarget.localPosition, FlyingShortcut(hud).localPosition);
	}

	[Fact]
	public void QuickTimeEventFromTheStoreFallsBackToTheTimedCraftOnAMissOrRunningOutAndCancelGivesTheIngredientsBack()
	{
		HUD hud = StartWithIngredients();
		Player player = GameClient.player;
		// A clip is assigned so that starting a craft has a sound to play, which is checked on the
		// HUD's special sounds source.
		FPSPlayer.Instance.CraftSounds = new[] { new AudioClip() };
		// The requested recipe is set before the window opens, so the window shows recipe 1.
		ShopWindow.RequestedRecipe = RecipesManager.S[1];
		UIWindowsManager.OpenWindow<ShopWindow>(UIWindow.AnimationTypes.TOP);
		// Twenty frames let the window open before its make button is clicked.
		Engine.RunFrames(20);
		GameObject make = ((ShopWindow)UIWindowsManager.TopWindow).MakeButton.gameObject;
		UICamera.Click(make);
		Assert.NotNull(QTEController.Instance);
		Assert.True(hud.SpecialSoundsSource.isPlaying);
		Engine.Frame(0.3f);
		// A tap at 0.3 s misses the zone, and the craft carries on as a timed craft under
		// CraftController.
		UICamera.Click(QTEController.Instance.gameObject);
		Engine.Frame();
		Assert.NotNull(CraftController.Instance);
		UICamera.Click(CraftController.Instance.CancelButton.gameObject);
		Engine.Frame();
		Assert.Equal(4, player.Inventory.GetTotalAmount(41));
		// Cancelling returns the ingredients to 4 and 5 and stops the craft sound.
		Assert.Equal(5, player.Inventory.GetTotalAmount(40));
		Assert.False(hud.SpecialSoundsSource.isPlaying);

		// Running out of time falls back to the timed craft too; the quick time event's own cancel
		// gives the ingredients back.
		UICamera.Click(make);
		// Six frames of 1 s each let the quick time event run out.
		Engine.RunFrames(6, 1f);
		Assert.Null(QTEController.Instance);
		UICamera.Click(CraftController.Instance.CancelButton.gameObject);
		Engine.Frame();
		UICamera.Click(make);
		// The quick time event's cancel ends it without starting a timed craft.
		UICamera.Click(QTEController.Instance.CancelButton.gameObject);
		Engine.Frame();
		Assert.Null(QTEController.Instance);
		Assert.Null(CraftController.Instance);
		Assert.Equal(4, player.Inventory.GetTotalAmount(41));
		Assert.Equal(5, player.Inventory.GetTotalAmount(40));
	}
}
