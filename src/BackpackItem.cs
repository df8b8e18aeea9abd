using System.IO;

/// <summary>
/// A backpack; the default one is what every player starts with.
/// </summary>
public class BackpackItem : Item
{
	public bool IsDefault = false;
	public int AdditionalArtifactSlots;

	public BackpackItem()
	{
		EquipmentType = EquipmentTypes.BACKPACK;
	}

	public override void Save(BinaryWriter writer)
	{
		base.Save(writer);
		writer.Write(IsDefault);
	}

	public override void Load(BinaryReader reader)
	{
		base.Load(reader);
		IsDefault = reader.ReadBoolean();
	}
}
