using UnityEngine;

/// <summary>
/// A craft the player waits for, blocking the player's movement: a blocking recipe's items being
/// crafted, or the building of a construction site. It ends when the recipe has nothing left to
/// craft (finished or cancelled), when the construction is built, or when its building is paused.
/// Its view lies over the screen and takes the player's presses; its cancel button calls Cancel.
/// </summary>
public class CraftController : CachedMonoBehaviour
{
	public static CraftController Instance;

	public RecipeData Recipe;
	public ConstructionPlaceholder Placeholder;
	public UICustomButton CancelButton;

	public static CraftController AddToScene(RecipeData recipe, ConstructionPlaceholder placeholder = null)
	{
		if (Instance != null)
			Destroy(Instance.CachedGameObject);
		CraftController controller = UI.AddUIObject<CraftController>(UICamera.list[0].CachedGameObject, "UI/Global/CraftController");
		controller.Recipe = recipe;
		controller.Placeholder = placeholder;
		Instance = controller;
		GameClient.player.PlayerData.MovementBlocksCount++;
		FPSPlayer.UpdateHUDStatus();
		return controller;
	}

	private void Awake()
	{
		CancelButton.onClickAction = (button) => Cancel();
	}

	// Cancels the recipe's crafts (their ingredients come back), or pauses the building; the HUD
	// stops its craft sound and takes the paused building's shortcut away.
	public void Cancel()
	{
		if (HUD.Instance != null && Placeholder != null)
			HUD.Instance.PauseConstruction(Placeholder);
		else if (HUD.Instance != null)
			HUD.Instance.CancelQTE(Recipe.ID);
		else if (Placeholder != null)
			Placeholder.IsCraftPaused = true;
		else
			GameClient.player.CancelItemCraft(Recipe.ID);
	}

	private void Update()
	{
		Player player = GameClient.player;
		if (Placeholder != null)
		{
			if (!Placeholder.IsCraftPaused)
			{
				Placeholder.BuildProgress += Time.deltaTime;
				if (Placeholder.BuildProgress < Recipe.ActualCraftTime)
					return;
				completeConstruction();
			}
		}
		else
		{
			player.CompleteCrafts((craft) => craft.RecipeID == Recipe.ID);
			if (player.CraftedItemsMap.ContainsKey(Recipe.ID))
				return;
		}
		Destroy(CachedGameObject);
	}

	// The construction made from the recipe's item (its prefab is Constructions/<icon name>) takes
	// the site's place, and the site's ingredients are used up.
	private void completeConstruction()
	{
		ConstructionPlaceholderTrigger site = ConstructionPlaceholderTrigger.AllPlaceholders.Find((trigger) => trigger.Placeholder == Placeholder);
		Item item = ShopsManager.S.GetAnyShopItem(Recipe.ResultingItemID);
		GameObject prefab = item != null ? Resources.Load<GameObject>("Constructions/" + item.IconName) : null;
		if (prefab != null && site != null)
			((GameObject)Instantiate(prefab)).transform.position = site.CachedTransform.position;
		if (site != null)
			Destroy(site.CachedGameObject);
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
		GameClient.player.PlayerData.MovementBlocksCount--;
		FPSPlayer.UpdateHUDStatus();
	}
}
