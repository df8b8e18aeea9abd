/// <summary>
/// An entry of the store: an item with its price (and the recipe it is made by), a blueprint, or
/// an IAP container with its product, bought or not. It shows what it was given once a frame has
/// passed, at once again when ForcedUpdate is set.
/// </summary>
public class UIShopItem : UICustomButton
{
	public ShopData Shop;
	public IShopOwner Owner;
	public RecipeData Recipe;
	public Soomla.Store.VirtualGood IAPProductData;
	public Item CurrentItem;
	public BlueprintData CurrentBlueprint;
	public IAPContainer CurrentIAPContainer;
	public bool ForcedUpdate;

	private object shownContent;

	private void Update()
	{
		object content = CurrentItem != null ? CurrentItem : CurrentBlueprint != null ? (object)CurrentBlueprint : CurrentIAPContainer;
		if (!ForcedUpdate && content == shownContent)
			return;
		ForcedUpdate = false;
		shownContent = content;
		DynamicIconSubFolder = "Items";
		if (CurrentItem != null)
		{
			Text = CurrentItem.Title;
			DynamicIcon = CurrentItem.IconName;
			OverlayText = CurrentItem.ShopInfo != null ? CurrentItem.ShopInfo.Price.ToString() : string.Empty;
		}
		else if (CurrentBlueprint != null)
		{
			Text = CurrentBlueprint.Title;
			DynamicIcon = CurrentBlueprint.IconName;
			OverlayText = string.Empty;
		}
		else if (CurrentIAPContainer != null)
		{
			Text = CurrentIAPContainer.Title;
			DynamicIcon = IAPProductData.ItemId;
			OverlayText = Locale.Instance.Get(IAPProductData.GetBalance() > 0 ? "UI/Shop/Purchased" : "UI/Shop/Buy");
		}
		UI.LoadDynamicTexture(GetTexture(0), "/Items/" + DynamicIcon);
	}

	protected override void onClick()
	{
		base.onClick();
		Owner.OnShopItemClick(this);
	}
}
