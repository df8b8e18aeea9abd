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
		THROWABLE,
		REMEDY,
		ARMOR
	}

	public enum EquipmentTypes : byte
	{
		NONE,
		BACKPACK,
		HELMET,
		VEST,
		PRIMARY_WEAPON,
		SECONDARY_WEAPON,
		MELEE_WEAPON,
		TOOL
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

	// From the item catalogue (ShopsManager): the name, icon, weight in grams and shop information
	// (null: not sold).
	public string Title = string.Empty;
	public string IconName = string.Empty;
	public float Weight;
	public ShopItemInfo ShopInfo;

	public class ShopItemInfo
	{
		public int Price;
		public float RequiredLevel;
	}

	public virtual bool IsBroken
	{
		get { return false; }
	}

	// The item of the catalogue's class for its type (for an ID the catalogue lacks, the type
	// given), with the catalogue's data.
	public static Item Create(Types type, int id, int amount)
	{
		Item source = ShopsManager.S.GetAnyShopItem(id);
		if (source != null)
			type = source.Type;
		Item item;
		switch (type)
		{
			case Types.WEAPON: item = new WeaponItem(); break;
			case Types.ARTIFACT: item = new ArtifactItem(); break;
			case Types.BACKPACK: item = new BackpackItem(); break;
			case Types.BOOK: item = new BookItem(); break;
			case Types.FIREWOOD: item = new FirewoodItem(); break;
			case Types.THROWABLE: item = new ThrowableItem(); break;
			case Types.REMEDY: item = new RemedyItem(); break;
			case Types.ARMOR: item = new ArmorItem(); break;
			default: item = new Item(); break;
		}
		item.Type = type;
		item.ID = id;
		item.Amount = amount;
		item.copyCatalogueData();
		return item;
	}

	public Item Clone()
	{
		return (Item)MemberwiseClone();
	}

	// Takes the catalogue's values of the fields the catalogue sets (those of the item's class and
	// its bases that are not kept per item); the instance keeps its own amount, slot and state.
	private void copyCatalogueData()
	{
		Item source = ShopsManager.S.GetAnyShopItem(ID);
		if (source == null || source.GetType() != GetType())
			return;
		foreach (System.Reflection.FieldInfo field in GetType().GetFields())
		{
			if (field.IsInitOnly || Array.IndexOf(InstanceFields, field.Name) >= 0)
				continue;
			field.SetValue(this, field.GetValue(source));
		}
	}

	private static readonly string[] InstanceFields = { "ID", "Amount", "SlotID", "Expires", "ExpirationTime", "Durability", "IsRead", "IsDefault", "CurrentReactionState" };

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
		copyCatalogueData();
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
