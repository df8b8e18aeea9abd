using System;
using System.Collections.Generic;
using System.IO;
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
		Engine.RunFrames(2);
		ShopWindow window = UIWindowsManager.GetOpenedWindow<ShopWindow>();

		// Of the recipes the player has the ingredients for: coal and the campfire.
		Assert.Equal(new[] { "Coal", "Campfire" }, texts(window.ItemsGrid, (button) => button.Text));
		Assert.Equal(new[] { "Grenade drawing", "Campfire drawing" }, texts(window.BlueprintsGrid, (button) => button.Text));
		Assert.Equal(new[] { "Survival pack:Buy", "Arms pack:Buy" }, texts(window.IAPGrid, (button) => button.Text + ":" + button.OverlayText));
		Assert.Equal(new[] { "3 / 2" }, texts(window.IngredientsGrid, (button) => button.Text));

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
		player.BuyItem(null, grenade, recipe, 3, ref bClear, false);
		Assert.True(bClear);    // two bought; no firewood left for the third
		Assert.Equal(20, player.Account.SoftCurrency);
		Assert.Null(player.Inventory.GetItemsByID(40));
		Assert.Equal(2, player.CraftedItemsMap[1].size);

		CraftController.AddToScene(recipe);
		Assert.Equal(1, player.PlayerData.MovementBlocksCount);
		Assert.False(player.CanRecipeBeCrafted(recipe));
		Engine.RunFrames(160, 0.02f);
		Assert.Null(CraftController.Instance);
		Assert.Equal(0, player.PlayerData.MovementBlocksCount);
		Assert.Equal(2, player.Inventory.GetTotalAmount(70));

		player.Inventory.AddItem(Item.Create(Item.Types.FIREWOOD, 40, 1));
		player.BuyItem(null, grenade, recipe, 1, ref bClear, false);
		UICamera.Click(CraftController.AddToScene(recipe).CancelButton.gameObject);
		Engine.Frame();
		Assert.Null(CraftController.Instance);
		Assert.Equal(1, player.Inventory.GetTotalAmount(40));
		Assert.Equal(2, player.Inventory.GetTotalAmount(41));
	}

	[Fact]
	public void AStationCraftsWhileItBurnsAndASiteIsBuiltIntoItsConstruction()
	{
		FPSPlayer.Instance.CachedTransform.position = Vector3.zero;
		player.Inventory.AddItem(Item.Create(Item.Types.FIREWOOD, 40, 5));
		RecipeData siteRecipe = RecipesManager.S[3];
		Assert.True(player.BuildConstructionPlaceholder(ShopsManager.S.GetAnyShopItem(90), siteRecipe, true));
		UICamera.Click(PlaceholderPlacementController.Instance.PlaceButton.gameObject);
		ConstructionPlaceholderTrigger site = ConstructionPlaceholderTrigger.LastPlacedPlaceholder;
		Engine.Frame();
		Assert.Same(site, ConstructionPlaceholderTrigger.NearestPlaceholder);
		player.StartBuildingConstruction(site.Placeholder, null, siteRecipe);
		Engine.RunFrames(260, 0.02f);
		Assert.True(site == null);
		Campfire campfire = Campfire.AllCampfires[0];
		Assert.Equal(new Vector3(0f, 0f, 3f), campfire.CachedTransform.position);

		RecipeData coal = RecipesManager.S[2];
		Assert.True(player.IsPlayerNearRequiredConstruction(coal) && !player.HasPlayerBuiltRequiredConstruction(coal, true));
		bool bClear = false;
		player.Account.SoftCurrency = 3;
		player.BuyItem(null, ShopsManager.S.GetAnyShopItem(41), coal, 1, ref bClear, false);
		Assert.False(bClear);
		Engine.RunFrames(600, 0.02f);
		Assert.Equal(0, player.Inventory.GetTotalAmount(41));    // the fire is out
		player.UseItem(player.Inventory.GetItemsByID(40)[0], 1);
		Assert.True(campfire.IsActive);
		Engine.Frame();
		Assert.Equal(1, player.Inventory.GetTotalAmount(41));
		Assert.Equal(2, player.Inventory.GetTotalAmount(40));
	}

	[Fact]
	public void TheQuickTimeEventSucceedsOnThreeTapsInItsZoneFailsOnAMissOrRunningOutAndIsCancelled()
	{
		List<QTEController.QTEResult> results = new List<QTEController.QTEResult>();
		QTEController.LinkedRecipe = RecipesManager.S[1];
		QTEController.OnQTEEnd = results.Add;
		QTEController.AddToScene();
		for (int i = 0; i < 3; i++)
		{
			Engine.Frame(i == 0 ? 0.7f : 1f);
			UICamera.Click(QTEController.Instance.gameObject);
		}
		QTEController.AddToScene();
		Engine.Frame(0.3f);
		UICamera.Click(QTEController.Instance.gameObject);
		QTEController.AddToScene();
		Engine.RunFrames(6, 1f);
		QTEController.AddToScene();
		UICamera.Click(QTEController.Instance.CancelButton.gameObject);
		Assert.Equal(new[] { QTEController.QTEResult.SUCCESS, QTEController.QTEResult.FAILURE, QTEController.QTEResult.FAILURE, QTEController.QTEResult.CANCELLED }, results);
		Assert.Null(QTEController.Instance);
	}
}
