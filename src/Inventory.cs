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
	// Called after any change of the items; onItemAdded with the ID and amount of an added item.
	public Action onChange;
	public Action<int, int> onItemAdded;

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

	// The stacks of the ID, or null when the inventory has none.
	public List<Item> GetItemsByID(int id)
	{
		List<Item> found = items.FindAll((item) => item.ID == id);
		return found.Count > 0 ? found : null;
	}

	public int GetTotalAmount(int id)
	{
		int amount = 0;
		foreach (Item item in items)
		{
			if (item.ID == id)
				amount += item.Amount;
		}
		return amount;
	}

	// In grams.
	public float CurrentWeight
	{
		get
		{
			float weight = 0f;
			foreach (Item item in items)
				weight += item.Weight * item.Amount;
			return weight;
		}
	}

	// Ammo, fuel, throwables and remedies that don't expire join a stack of their ID.
	public void AddItem(Item item)
	{
		bool bStackable = !item.Expires && (item.Type == Item.Types.AMMO || item.Type == Item.Types.FIREWOOD || item.Type == Item.Types.THROWABLE || item.Type == Item.Types.REMEDY);
		Item stack = bStackable ? items.Find((other) => other.ID == item.ID && !other.Expires && other != item) : null;
		if (stack != null)
			stack.Amount += item.Amount;
		else if (!items.Contains(item))
		{
			items.Add(item);
			// A book or an artifact come upon is brought to the player's notice until read or equipped.
			if ((item.Type == Item.Types.BOOK || item.Type == Item.Types.ARTIFACT) && HUD.Instance != null)
				HUD.Instance.RegisterItemMessage(item);
		}
		if (onItemAdded != null)
			onItemAdded(item.ID, item.Amount);
		if (onChange != null)
			onChange();
	}

	public void RemoveItem(Item item)
	{
		if (!items.Remove(item))
			return;
		if (item.SlotID > 0 && onEquippedItemRemoved != null)
			onEquippedItemRemoved(item);
		if (onChange != null)
			onChange();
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
