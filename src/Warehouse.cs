using System.Collections.Generic;
using System.IO;

/// <summary>
/// The items the player keeps in storage rather than carries.
/// </summary>
public class Warehouse
{
	private byte version = 0;
	public List<Item> Items = new List<Item>();

	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		Item.SaveItems(writer, Items);
	}

	public void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		Item.LoadItems(reader, Items);
	}
}
