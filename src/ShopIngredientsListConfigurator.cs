/*
 * Binds one ingredient button in a shop list to its owning shop window and the shared item stack,
 * then redraws it.
 */
using UnityEngine;

public class ShopIngredientsListConfigurator : UIListItemConfigurator<UIShopIngredientButton>
{
	public ShopWindow Owner;

	public BetterList<Item> ItemsStack = new BetterList<Item>();

	public override void UpdateData(UIShopIngredientButton control, bool bForced)
	{
		base.UpdateData(control, bForced);
		control.Owner = Owner;
		control.ItemsStack = ItemsStack;
		control.Refresh();
	}
}
