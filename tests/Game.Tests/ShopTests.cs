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
		Environment.SetEnvironmentVariable("GAME_DOCUMENTS", Path.Combine(Path.GetTempPath(), "shop-tests-" + Guid.NewGuid().ToString("N")));
		GlobalPlayerData.S.CurrentGameMode = GameModes.NONE;
		new GameObject("GameLauncher").AddComponent<GameLauncher>();
		Engine.Frame();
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
}
