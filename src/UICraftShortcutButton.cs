using UnityEngine;

/// <summary>
/// A HUD shortcut of a recipe (its item's icon, and its progress while the player crafts it), or a
/// special button: build or cancel a construction site, or exchange an item at a puddle. A recipe
/// shortcut shown for a while vanishes when its time is up, or at once when AllowVanishing is set,
/// unless vanishing is not allowed or its recipe is being crafted.
/// </summary>
public class UICraftShortcutButton : UICustomButton
{
	public enum SpecialTypes
	{
		NONE,
		BUILD_BUTTON,
		BUILD_CANCEL_BUTTON,
		PUDDLE_SHORTCUT
	}

	public SpecialTypes SpecialType;
	public RecipeData CurrentRecipe;
	public Item CurrentItem;
	public UISprite ProgressBar;
	// Game time at which the shortcut vanishes (0: it stays).
	public float VanishingTime;
	public bool IsVanishingAllowed = true;
	public bool AllowVanishing;
	public Vector2 AnimationStartPosition;

	// A recipe shortcut shown for visibilityTime seconds (0: until taken away); without a recipe the
	// button is hidden.
	public void SetData(RecipeData recipe, Item item, float visibilityTime = 0f)
	{
		if (recipe == null && Visible && HUD.Instance != null)
			HUD.Instance.HideCraftShortcutButton(this);
		setContents(SpecialTypes.NONE, recipe, item, null);
		VanishingTime = visibilityTime > 0f ? Time.time + visibilityTime : 0f;
		Visible = recipe != null;
		// A shortcut shown takes its place in the row of its group.
		UIControlsGroup group = CachedTransform.parent.GetComponent<UIControlsGroup>();
		if (Visible && group != null)
			group.Reposition(true);
		Update();
	}

	// A special button; the time is the construction's build time, shown on the build button.
	public void SetCustomData(SpecialTypes type, float time, Item item, Item resultItem)
	{
		setContents(type, null, item, resultItem);
		Text = type == SpecialTypes.BUILD_BUTTON ? Mathf.RoundToInt(time) + "s" : string.Empty;
		Visible = true;
		Update();
	}

	private void setContents(SpecialTypes type, RecipeData recipe, Item item, Item resultItem)
	{
		SpecialType = type;
		CurrentRecipe = recipe;
		CurrentItem = item;
		IsVanishingAllowed = true;
		AllowVanishing = false;
		DynamicIconSubFolder = "Items";
		DynamicIcon = resultItem != null ? resultItem.IconName : item != null ? item.IconName : type.ToString();
		UI.LoadDynamicTexture(GetTexture(0), "/Items/" + DynamicIcon);
	}

	// Shows the progress of the recipe's first craft or of the building of its site.
	private void Update()
	{
		BetterList<CraftedItemData> crafts = null;
		ConstructionPlaceholderTrigger site = null;
		if (CurrentRecipe != null && !GameClient.player.CraftedItemsMap.TryGetValue(CurrentRecipe.ID, out crafts))
			site = ConstructionPlaceholderTrigger.AllPlaceholders.Find((trigger) => trigger.Placeholder.Recipe == CurrentRecipe && trigger.Placeholder.IsConstructionInProgress() && !trigger.Placeholder.IsCraftPaused);
		ProgressBar.Visible = (crafts != null && crafts.size > 0) || site != null;
		if (ProgressBar.Visible)
			ProgressBar.fillAmount = Mathf.Clamp01((site != null ? site.Placeholder.BuildProgress : Time.time - crafts[0].CraftStartTime) / CurrentRecipe.ActualCraftTime);
		else if (Visible && IsClickable && SpecialType == SpecialTypes.NONE && IsVanishingAllowed && (AllowVanishing || (VanishingTime > 0f && Time.time >= VanishingTime)))
		{
			// The copy of the shortcut flies to the recipes button.
			if (HUD.Instance != null)
				HUD.Instance.StartVanishingCraftShortcutAnimation(this);
			SetData(null, null);
		}
	}

	// Moves the copy of a vanishing shortcut to the recipes button.
	public CustomInterpolator Interpolator;
}
