using System.Collections.Generic;

/// <summary>
/// A pack of items sold in the store as the in-app product of ProductID (item ID to amount).
/// </summary>
public class IAPContainer
{
	public int ID;
	public string Title;
	public Soomla.Store.VirtualGood Product;
	public Dictionary<int, int> Items = new Dictionary<int, int>();
}
