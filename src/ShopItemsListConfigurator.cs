/*
 * Configures one shop list entry by copying shop, owner, recipe and product data onto its
 * UIShopItem control on every update. Exactly one content source is applied, checked in order: the
 * item, then the blueprint, otherwise the IAP container, which may be null.
 */
using UnityEngine;

public class ShopItemsListConfigurator : UIListItemConfigurator<UIShopItem>
{
	public ShopData Shop;

	public Item CurrentItem;

	public BlueprintData CurrentBlueprint;

	public IAPContainer CurrentIAPContainer;

	public RecipeData Recipe;

	public Soomla.Store.VirtualGood IAPProductData;

	public IShopOwner Owner;

	public override void UpdateData(UIShopItem control, bool bForced)
	{
		base.UpdateData(control, bForced);
		// A forced update sets the control's flag. A non-forced update leaves any earlier flag
		// unchanged.
		if (bForced)
		{
			control.ForcedUpdate = true;
		}
		control.Shop = Shop;
		control.Owner = Owner;
		control.Recipe = Recipe;
		control.IAPProductData = IAPProductData;
		if (CurrentItem != null)
		{
			control.CurrentItem = CurrentItem;
		}
		else if (CurrentBlueprint != null)
		{
			control.CurrentBlueprint = CurrentBlueprint;
		}
		else
		{
			control.CurrentIAPContainer = CurrentIAPContainer;
		}
	}
}
