using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store: the entries of the requested filter (every item of the shops, the favourite
/// recipes, or the recipes the player has the ingredients for; a requested recipe alone), the
/// shops' blueprints and IAP containers, and the ingredients of the chosen entry's recipe. The make
/// button buys the chosen item, or crafts it by its recipe. NoCraftLimits lets it be made without
/// price or ingredients.
/// </summary>
public class ShopWindow : UIWindow, IShopOwner
{
	public enum Filters
	{
		ALL_ITEMS,
		FAVOURITE_RECIPES,
		BARGAIN_RECIPES
	}

	public static Filters RequestedFilter;
	public static RecipeData RequestedRecipe;
	public static bool NoCraftLimits;

	public UILabel HeaderLabel;
	public UICustomButton CloseButton;
	public UICustomButton MakeButton;
	public Transform ItemsGrid;
	public Transform BlueprintsGrid;
	public Transform IAPGrid;
	public Transform IngredientsGrid;

	private UIShopItem selectedItem;

	private void Start()
	{
		HeaderLabel.text = Locale.Instance.Get("UI/Shop/Header");
		MakeButton.Text = Locale.Instance.Get("UI/Shop/Make");
		CloseButton.onClickAction = delegate { Close(AnimationTypes.TOP); };
		MakeButton.onClickAction = delegate { make(); };
		Player player = GameClient.player;
		foreach (RecipeData recipe in RecipesManager.S.RecipesMap.Values)
		{
			bool bRequiresCollectibles;
			if (RequestedRecipe != null ? recipe == RequestedRecipe : (RequestedFilter == Filters.FAVOURITE_RECIPES && player.PlayerData.IsRecipeBeingFavourite(recipe.ID)) ||
				(RequestedFilter == Filters.BARGAIN_RECIPES && player.CanPlayerAccessRecipe(recipe) && player.DoesPlayerHaveEnoughCollectiblesForPurchase(null, recipe, out bRequiresCollectibles)))
				addEntry(ShopsManager.S.GetShopData(ShopsManager.S.GetItemShopDataID(recipe.ResultingItemID)), ShopsManager.S.GetAnyShopItem(recipe.ResultingItemID), recipe);
		}
		RequestedRecipe = null;
		foreach (ShopData shop in ShopsManager.S.Shops.Values)
		{
			if (RequestedFilter == Filters.ALL_ITEMS)
				shop.ItemIDs.ForEach((itemID) => addEntry(shop, ShopsManager.S.GetAnyShopItem(itemID), RecipesManager.S.FindRecipe(itemID)));
			foreach (int blueprintID in shop.BlueprintIDs)
			{
				BlueprintData blueprint = BlueprintsManager.S.Blueprints[blueprintID];
				addControl(BlueprintsGrid, "ShopItem", new ShopItemsListConfigurator { Shop = shop, Owner = this, CurrentBlueprint = blueprint, Recipe = RecipesManager.S[blueprint.RecipeID] });
			}
			foreach (IAPContainer container in shop.IAPContainers)
				addControl(IAPGrid, "ShopItem", new ShopItemsListConfigurator { Shop = shop, Owner = this, CurrentIAPContainer = container, IAPProductData = container.Product });
		}
		if (ItemsGrid.childCount > 0)
			OnShopItemClick(ItemsGrid.GetChild(0).GetComponent<UIShopItem>());
	}

	private void addEntry(ShopData shop, Item item, RecipeData recipe)
	{
		addControl(ItemsGrid, "ShopItem", new ShopItemsListConfigurator { Shop = shop, Owner = this, CurrentItem = item, Recipe = recipe });
	}

	private static T addControl<T>(Transform grid, string prefab, UIListItemConfigurator<T> configurator) where T : UICustomButton
	{
		T control = UI.AddUIObject<T>(grid.gameObject, "UI/Controls/" + prefab);
		control.CachedTransform.localPosition = new Vector3(0f, -80f * (grid.childCount - 1), 0f);
		configurator.UpdateData(control, true);
		return control;
	}

	// The chosen entry's recipe ingredients are listed.
	public void OnShopItemClick(UIShopItem shopItem)
	{
		selectedItem = shopItem;
		while (IngredientsGrid.childCount > 0)
		{
			Transform ingredient = IngredientsGrid.GetChild(0);
			ingredient.parent = null;
			Destroy(ingredient.gameObject);
		}
		if (shopItem.Recipe == null)
			return;
		foreach (KeyValuePair<int, int> ingredient in shopItem.Recipe.RequiredIngredientsMap)
		{
			ShopIngredientsListConfigurator configurator = new ShopIngredientsListConfigurator { Owner = this };
			Item item = ShopsManager.S.GetAnyShopItem(ingredient.Key).Clone();
			item.Amount = ingredient.Value;
			configurator.ItemsStack.Add(item);
			addControl(IngredientsGrid, "ShopIngredientButton", configurator);
		}
	}

	// A blocking craft keeps the player waiting for it.
	private void make()
	{
		if (selectedItem == null || selectedItem.CurrentItem == null)
			return;
		bool bClearIngredients = false;
		GameClient.player.BuyItem(selectedItem.Shop, selectedItem.CurrentItem, selectedItem.Recipe, 1, ref bClearIngredients, NoCraftLimits);
		if (!bClearIngredients && selectedItem.Recipe != null && selectedItem.Recipe.IsBlockingCraft && GameClient.player.CraftedItemsMap.ContainsKey(selectedItem.Recipe.ID))
		{
			// The HUD starts the craft with its sound, through its quick time event when the recipe
			// has one.
			if (HUD.Instance != null)
				HUD.Instance.StartCrafting(selectedItem.Recipe, null);
			else
				CraftController.AddToScene(selectedItem.Recipe);
		}
		OnShopItemClick(selectedItem);
	}
}
