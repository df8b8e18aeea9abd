using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// The item catalogue (the "Items" static data set) and the shops (the "Shops" static data set).
/// </summary>
public class ShopsManager
{
	public static readonly ShopsManager S = new ShopsManager();

	private Dictionary<int, Item> items = new Dictionary<int, Item>();
	public Dictionary<int, ShopData> Shops = new Dictionary<int, ShopData>();

	// The catalogue's item of the ID (not to be changed: clone it), or null.
	public Item GetAnyShopItem(int itemID)
	{
		Item item;
		return items.TryGetValue(itemID, out item) ? item : null;
	}

	// The ID of the first shop selling the item, or -1.
	public int GetItemShopDataID(int itemID)
	{
		foreach (ShopData shop in Shops.Values)
		{
			if (shop.ItemIDs.Contains(itemID))
				return shop.ID;
		}
		return -1;
	}

	public ShopData GetShopData(int shopID)
	{
		ShopData shop;
		return Shops.TryGetValue(shopID, out shop) ? shop : null;
	}

	// Columns: ID, type, title, icon, weight, price (- when not sold), required level, then the
	// fields of the item's class as name=value separated by spaces (- for none).
	public void LoadItems()
	{
		items.Clear();
		foreach (string[] row in StorageNames.ReadRows("Items"))
		{
			Item item = Item.Create((Item.Types)Enum.Parse(typeof(Item.Types), row[1]), int.Parse(row[0]), 1);
			item.Title = row[2];
			item.IconName = row[3];
			item.Weight = float.Parse(row[4], CultureInfo.InvariantCulture);
			if (row[5] != "-")
				item.ShopInfo = new Item.ShopItemInfo { Price = int.Parse(row[5]), RequiredLevel = float.Parse(row[6], CultureInfo.InvariantCulture) };
			foreach (string field in row[7].Split(' '))
			{
				string[] pair = field.Split('=');
				if (pair.Length == 2)
					setField(item, item.GetType().GetField(pair[0]), pair[1]);
			}
			items.Add(item.ID, item);
		}
	}

	private static void setField(Item item, FieldInfo field, string value)
	{
		if (field.FieldType.IsEnum)
			field.SetValue(item, Enum.Parse(field.FieldType, value));
		else if (field.FieldType == typeof(List<int>))
			field.SetValue(item, new List<string>(value.Split(',')).ConvertAll(int.Parse));
		else
			field.SetValue(item, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
	}

	// Rows: SHOP, ID, title, item IDs, blueprint IDs (comma separated); IAP, shop ID, container ID,
	// product ID, title, items (ID:amount,...).
	public void LoadShops()
	{
		Shops.Clear();
		foreach (string[] row in StorageNames.ReadRows("Shops"))
		{
			if (row[0] == "SHOP")
			{
				ShopData shop = new ShopData { ID = int.Parse(row[1]), Title = row[2] };
				shop.ItemIDs = new List<string>(row[3].Split(',')).ConvertAll(int.Parse);
				shop.BlueprintIDs = new List<string>(row[4].Split(',')).ConvertAll(int.Parse);
				Shops.Add(shop.ID, shop);
				continue;
			}
			IAPContainer container = new IAPContainer { ID = int.Parse(row[2]), Title = row[4] };
			container.Product = new Soomla.Store.VirtualGood(row[4], string.Empty, row[3]);
			foreach (string pair in row[5].Split(','))
				container.Items.Add(int.Parse(pair.Split(':')[0]), int.Parse(pair.Split(':')[1]));
			Shops[int.Parse(row[1])].IAPContainers.Add(container);
		}
	}
}
