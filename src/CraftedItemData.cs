using System.IO;
using UnityEngine;

/// <summary>
/// An item being crafted: the recipe, the item it gives and when crafting started (game time;
/// the time crafted so far is saved, as the game time starts again with each session).
/// </summary>
public class CraftedItemData
{
	private byte version = 0;

	public int RecipeID;
	public int ItemID;
	public float CraftStartTime;
	// Where the station crafting it stands (zero for a craft in the player's hands).
	public Vector3 NearestLinkedEntityPosition;

	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(RecipeID);
		writer.Write(ItemID);
		writer.Write(Time.time - CraftStartTime);
		writer.Write(NearestLinkedEntityPosition.x);
		writer.Write(NearestLinkedEntityPosition.y);
		writer.Write(NearestLinkedEntityPosition.z);
	}

	public void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		RecipeID = reader.ReadInt32();
		ItemID = reader.ReadInt32();
		CraftStartTime = Time.time - reader.ReadSingle();
		NearestLinkedEntityPosition = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
	}
}
