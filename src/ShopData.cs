using System.Collections.Generic;

/// <summary>
/// A shop of the "Shops" static data set: the items it sells, the blueprints and the IAP
/// containers it offers.
/// </summary>
public class ShopData
{
	public int ID;
	public string Title;
	public List<int> ItemIDs = new List<int>();
	public List<int> BlueprintIDs = new List<int>();
	public List<IAPContainer> IAPContainers = new List<IAPContainer>();
}
