using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The items the player carries.
/// </summary>
public class Inventory
{
	private byte version = 0;
	private List<Item> items = new List<Item>();

	// Called with an item that was equipped in a slot when it leaves the inventory.
	public Action<Item> onEquippedItemRemoved;

	public Item this[int index]
	{
		get { return items[index]; }
	}

	public int ItemsCount
	{
		get { return items.Count; }
	}

	public List<Item> GetItemsByType(Item.Types type)
	{
		return items.FindAll((item) => item.Type == type);
	}

	public void AddItem(Item item)
	{
		items.Add(item);
	}

	public void RemoveItem(Item item)
	{
		if (items.Remove(item) && item.SlotID > 0 && onEquippedItemRemoved != null)
			onEquippedItemRemoved(item);
	}

	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		Item.SaveItems(writer, items);
	}

	public void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		Item.LoadItems(reader, items);
	}

	// The items of the type whose sub-type is the given one (for ammo, the weapon type it is for).
	public List<Item> GetItems(Item.Types type, int subType)
	{
		return items.FindAll((item) => item.Type == type && item.SubType == subType);
	}
}
