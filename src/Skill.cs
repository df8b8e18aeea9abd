using System.IO;

/// <summary>
/// A skill of the skills catalogue. A learned skill is applied to each new player; its group
/// decides what it gives.
/// </summary>
public abstract class Skill : ISerializable
{
	public enum Groups : byte
	{
		CHARACTERISTICS,
		ITEMS
	}

	private byte version = 0;

	public int ID;

	public abstract Groups Group { get; }

	public abstract void ApplySkill(Player player);

	public virtual void Save(BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(ID);
	}

	public virtual void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		ID = reader.ReadInt32();
	}
}
