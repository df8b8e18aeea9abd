/// <summary>
/// A blueprint the player came upon: its name, and the item its recipe makes from which
/// ingredients.
/// </summary>
public class BlueprintWindow : UIWindow
{
	public static BlueprintData Blueprint;

	public UILabel TitleLabel;
	public UILabel InfoLabel;
	public UICustomButton CloseButton;

	private void Start()
	{
		RecipeData recipe = RecipesManager.S[Blueprint.RecipeID];
		TitleLabel.text = Blueprint.Title;
		InfoLabel.text = ShopsManager.S.GetAnyShopItem(recipe.ResultingItemID).Title + ": " + UI.GetIngredientsText(recipe.RequiredIngredientsMap);
		CloseButton.onClickAction = delegate { Close(AnimationTypes.FADE_AND_SCALE); };
	}
}
