using System.IO;

/// <summary>
/// A skill that raises the player's maximum health, and its health with it.
/// </summary>
public class CharacteristicsSkill : Skill
{
	public float MaxHealthBonus;

	public override Groups Group
	{
		get { return Groups.CHARACTERISTICS; }
	}

	public override void ApplySkill(Player player)
	{
		player.PlayerData.MaxHealth += MaxHealthBonus;
		player.PlayerData.SavedHitPoints += MaxHealthBonus;
	}

	public override void Save(BinaryWriter writer)
	{
		base.Save(writer);
		writer.Write(MaxHealthBonus);
	}

	public override void Load(BinaryReader reader)
	{
		base.Load(reader);
		MaxHealthBonus = reader.ReadSingle();
	}
}
