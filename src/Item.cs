using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// An item the player has: its catalogue ID and type, the amount in the stack, the slot it is
/// equipped in (0 or below: none) and when it expires.
/// </summary>
public class Item
{
	public enum Types : byte
	{
		WEAPON,
		AMMO,
		ARTIFACT,
		BACKPACK,
		BOOK,
		FIREWOOD,
		SANCTUARY,
		SIMPLE_CONSTRUCTION,
		THROWABLE
	}

	public enum EquipmentTypes : byte
	{
		NONE,
		BACKPACK,
		HELMET,
		VEST
	}

	private byte version = 0;

	public int ID;
	public Types Type;
	public EquipmentTypes EquipmentType = EquipmentTypes.NONE;
	public int Amount = 1;
	public int SlotID = 0;
	// The kind within the type, from the item catalogue: for ammo, the weapon type it is for.
	public int SubType;
	public bool Expires = false;
	public DateTime ExpirationTime;

	public static Item Create(Types type, int id, int amount)
	{
		Item item = (type == Types.BACKPACK) ? new BackpackItem() : new Item();
		item.Type = type;
		item.ID = id;
		item.Amount = amount;
		return item;
	}

	public virtual void Save(BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(ID);
		writer.Write(Amount);
		writer.Write(SlotID);
		writer.Write(Expires);
		if (Expires)
			writer.Write(ExpirationTime.Ticks);
	}

	public virtual void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		ID = reader.ReadInt32();
		Amount = reader.ReadInt32();
		SlotID = reader.ReadInt32();
		Expires = reader.ReadBoolean();
		if (Expires)
			ExpirationTime = new DateTime(reader.ReadInt64(), DateTimeKind.Utc);
	}

	// Each item is written after its type, which Load needs to create the right class.
	public static void SaveItems(BinaryWriter writer, List<Item> items)
	{
		writer.Write(items.Count);
		foreach (Item item in items)
		{
			writer.Write((byte)item.Type);
			item.Save(writer);
		}
	}

	public static void LoadItems(BinaryReader reader, List<Item> items)
	{
		items.Clear();
		for (int count = reader.ReadInt32(); count > 0; count--)
		{
			Item item = Create((Types)reader.ReadByte(), 0, 0);
			item.Load(reader);
			items.Add(item);
		}
	}
}
