/// <summary>
/// The information of an item: its name, the ingredients of its recipe (the recipe given with
/// ForceRecipe, else the item's own), and a button to use it while the player has it (not for an
/// artifact just picked up and equipped).
/// </summary>
public class ItemInfoWindow : UIWindow
{
	public static Item CurrentItem;
	public static RecipeData CurrentItemRecipe;
	public static bool ForceRecipe;
	public static bool PickedArtifactMode;

	public UILabel TitleLabel;
	public UILabel InfoLabel;
	public UICustomButton UseButton;
	public UICustomButton CloseButton;

	private void Start()
	{
		RecipeData recipe = ForceRecipe ? CurrentItemRecipe : RecipesManager.S.FindRecipe(CurrentItem.ID);
		TitleLabel.text = CurrentItem.Title;
		InfoLabel.text = recipe != null ? string.Format(Locale.Instance.Get("UI/Items/Needs"), UI.GetIngredientsText(recipe.RequiredIngredientsMap)) : string.Empty;
		UseButton.Text = Locale.Instance.Get("UI/Items/Use");
		UseButton.Visible = !PickedArtifactMode && GameClient.player.Inventory.GetItemsByID(CurrentItem.ID) != null;
		UseButton.onClickAction = delegate
		{
			GameClient.player.UseItem(CurrentItem, 1);
			Close(AnimationTypes.FADE_AND_SCALE);
		};
		CloseButton.onClickAction = delegate { Close(AnimationTypes.FADE_AND_SCALE); };
		ForceRecipe = PickedArtifactMode = false;
		CurrentItemRecipe = null;
	}
}
