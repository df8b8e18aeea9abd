/*
 * Tests the store window and the buying and crafting rules behind it, in a started session. The
 * texts helper reads every child of a grid as a UICustomButton and maps it to a string, so a
 * grid's contents are compared as a list in child order. The first test opens the store filtered
 * to BARGAIN_RECIPES and checks each grid; the second calls Player.BuyItem and CraftController
 * directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The store as the HUD opens it, and the crafting, buying and item rules it rests on.
public class ShopTests : EngineTest
{
	readonly Player player;

	public ShopTests()
	{
		HUDTests.StartGame();
		player = GameClient.player;
	}

	static List<string> texts(Transform grid, Func<UICustomButton, string> text)
	{
		List<string> list = new List<string>();
		for (int i = 0; i < grid.childCount; i++)
			list.Add(text(grid.GetChild(i).GetComponent<UICustomButton>()));
		return list;
	}

	[Fact]
	public void TheStoreFillsItsItemBlueprintIAPAndIngredientListsThroughTheConfigurators()
	{
		GameObject ui = new GameObject("UI");
		ui.AddComponent<UIRoot>();
		ui.AddComponent<UICamera>();
		player.Inventory.AddItem(Item.Create(Item.Types.FIREWOOD, 40, 3));
		ShopWindow.RequestedFilter = ShopWindow.Filters.BARGAIN_RECIPES;
		UIWindowsManager.OpenWindow<ShopWindow>(UIWindow.AnimationTypes.TOP);
		// Two frames let the configurators fill the grids before they are read.
		Engine.RunFrames(2);
		ShopWindow window = UIWindowsManager.GetOpenedWindow<ShopWindow>();

		// Of the recipes the player has the ingredients for: coal and the campfire.
		Assert.Equal(new[] { "Coal", "Campfire" }, texts(window.ItemsGrid, (button) => button.Text));
		Assert.Equal(new[] { "Grenade drawing", "Campfire drawing" }, texts(window.BlueprintsGrid, (button) => button.Text));
		Assert.Equal(new[] { "Survival pack:Buy", "Arms pack:Buy" }, texts(window.IAPGrid, (button) => button.Text + ":" + button.OverlayText));
		// The ingredient reads held over needed for the first blueprint: the three firewood added
		// above against 2.
		Assert.Equal(new[] { "3 / 2" }, texts(window.IngredientsGrid, (button) => button.Text));

		// Selecting the second blueprint refills the ingredients grid with that blueprint's need.
		UICamera.Click(window.BlueprintsGrid.GetChild(1).gameObject);
		Engine.Frame();
		Assert.Equal(new[] { "3 / 3" }, texts(window.IngredientsGrid, (button) => button.Text));
	}

	[Fact]
	public void BuyingTakesPriceAndIngredientsAndABlockingCraftKeepsThePlayerUntilItGivesTheItemOrIsCancelled()
	{
		Item grenade = ShopsManager.S.GetAnyShopItem(70);
		RecipeData recipe = RecipesManager.S[1];
		player.Inventory.AddItem(Item.Create(Item.Types.FIREWOOD, 40, 2));
		player.Inventory.AddItem(Item.Create(Item.Types.FIREWOOD, 41, 6));
		player.Account.SoftCurrency = 100;
		bool bClear = false;
		player.BuyItem(null, grenade, recipe, 1, ref bClear, false);
		Assert.True(bClear);    // level 2 is needed
		Assert.Equal(100, player.Account.SoftCurrency);

		player.PlayerData.Level = 2;
		bClear = false;
		// Two items are bought at 40 each, so 100 falls to 20; the third stops because no firewood
		// with ID 40 is left.
		player.BuyItem(null, grenade, recipe, 3, ref bClear, false);
		Assert.True(bClear);    // two bought; no firewood left for the third
		Assert.Equal(20, player.Account.SoftCurrency);
		Assert.Null(player.Inventory.GetItemsByID(40));
		// Each purchase adds one entry to the crafted items map under recipe 1.
		Assert.Equal(2, player.CraftedItemsMap[1].size);

		CraftController.AddToScene(recipe);
		// Adding the craft blocks movement once and stops the same recipe from being crafted again
		// meanwhile.
		Assert.Equal(1, player.PlayerData.MovementBlocksCount);
		Assert.False(player.CanRecipeBeCrafted(recipe));
		// 160 frames of 0.02 seconds, 3.2 seconds in all, let the craft finish, remove itself,
		// unblock movement and give both grenades.
		Engine.RunFrames(160, 0.02f);
		Assert.Null(CraftController.Instance);
		Assert.Equal(0, player.PlayerData.MovementBlocksCount);
		Assert.Equal(2, player.Inventory.GetTotalAmount(70));

		player.Inventory.AddItem(Item.Create(Item.Types.FIREWOOD, 40, 1));
		player.BuyItem(null, grenade, recipe, 1, ref bClear, false);
		// Cancelling removes the controller after a frame, and the asserts expect the firewood
		// used by this purchase back in the inventory.
		UICamera.Click(CraftController.AddToScene(recipe).CancelButton.gameObject);
		Engine.Frame();
		Assert.Null(CraftController.Instance);
		Assert.Equal(1, player.Inventory.GetTotalAmount(40));
		Assert.Equal(2, player.Inventory.GetTotalAmount(41));
	}
}
