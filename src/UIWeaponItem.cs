using System.IO;

/// <summary>
/// What the HUD shows of a weapon: its durability (1: new, 0: broken), kept per item.
/// </summary>
public class UIWeaponItem : Item
{
	public enum Phases
	{
		NOT_BROKEN,
		BROKEN
	}

	public float Durability = 1f;

	public override bool IsBroken
	{
		get { return Durability <= 0f; }
	}

	public override void Save(BinaryWriter writer)
	{
		base.Save(writer);
		writer.Write(Durability);
	}

	public override void Load(BinaryReader reader)
	{
		base.Load(reader);
		Durability = reader.ReadSingle();
	}
}
