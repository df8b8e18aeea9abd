/*
 * Holds one item stack's ID and amount, and writes them as a version byte followed by two 32-bit
 * integers that Load reads back in the same order.
 */
using System.IO;

public class PlayerItemData : ISerializable
{
	private byte version = 0;
	public int ItemID = -1;
	public int Amount = 1;
	
	public PlayerItemData()
	{
	}
	
	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(ItemID);
		writer.Write(Amount);
	}
	
	public void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		ItemID = reader.ReadInt32();
		Amount = reader.ReadInt32();
	}
}
