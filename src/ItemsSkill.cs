/*
 * ApplySkill adds one item made from ItemType, ItemID and Amount to the player's inventory. Save
 * and Load put these after the base data in one fixed order: the type as a byte, then the ID and
 * the amount as Int32s. Because of that, the two methods must change together.
 */
using System.IO;

/// <summary>
/// A skill that gives the player an item to start with.
/// </summary>
public class ItemsSkill : Skill
{
	public Item.Types ItemType;
	public int ItemID;
	public int Amount = 1;

	public override Groups Group
	{
		get { return Groups.ITEMS; }
	}

	public override void ApplySkill(Player player)
	{
		player.Inventory.AddItem(Item.Create(ItemType, ItemID, Amount));
	}

	public override void Save(BinaryWriter writer)
	{
		base.Save(writer);
		writer.Write((byte)ItemType);
		writer.Write(ItemID);
		writer.Write(Amount);
	}

	public override void Load(BinaryReader reader)
	{
		base.Load(reader);
		ItemType = (Item.Types)reader.ReadByte();
		ItemID = reader.ReadInt32();
		Amount = reader.ReadInt32();
	}
}
