/// <summary>
/// An ingredient of the store's chosen recipe: ItemsStack holds the ingredient with the amount the
/// recipe needs; the button shows its icon and how many of them the player has.
/// </summary>
public class UIShopIngredientButton : UICustomButton
{
	public ShopWindow Owner;
	public BetterList<Item> ItemsStack;

	public void Refresh()
	{
		int required = 0;
		for (int i = 0; i < ItemsStack.size; i++)
			required += ItemsStack[i].Amount;
		DynamicIconSubFolder = "Items";
		DynamicIcon = ItemsStack[0].IconName;
		UI.LoadDynamicTexture(GetTexture(0), "/Items/" + DynamicIcon);
		Text = GameClient.player.Inventory.GetTotalAmount(ItemsStack[0].ID) + " / " + required;
	}
}
