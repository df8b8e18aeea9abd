/// <summary>
/// What the store's entries tell of a click on them.
/// </summary>
public interface IShopOwner
{
	void OnShopItemClick(UIShopItem shopItem);
}
