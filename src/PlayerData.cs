using System.IO;

/// <summary>
/// The player's characteristics and progress in one game.
/// </summary>
public class PlayerData
{
	private byte version = 0;

	public float Level = 1f;
	public float MaxHealth = 100f;
	public float Satiation = 100f;
	public float Morale = 100f;
	public float SavedHitPoints = 100f;
	public bool IsTutorialOver = false;
	public int DefaultBackpackID = 1;

	// Set for a game started anew in this session.
	public bool IsFirstGameStart = false;

	// True once this data has been saved or loaded from a save.
	public bool HasSavedData { get; private set; }

	// One flag per map zone: entered since the last save.
	public bool[] EnteredMapZones = new bool[16];

	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(Level);
		writer.Write(MaxHealth);
		writer.Write(Satiation);
		writer.Write(Morale);
		writer.Write(SavedHitPoints);
		writer.Write(IsTutorialOver);
		HasSavedData = true;
	}

	public void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		Level = reader.ReadSingle();
		MaxHealth = reader.ReadSingle();
		Satiation = reader.ReadSingle();
		Morale = reader.ReadSingle();
		SavedHitPoints = reader.ReadSingle();
		IsTutorialOver = reader.ReadBoolean();
		HasSavedData = true;
	}
	// Scales how far mobs see the player; below 1 while the player is partly invisible.
	public float InvisibleMult = 1f;
	public bool DisableDetector;

	// The player's health: the character's in the scene, else the saved one.
	public float HP
	{
		get { return FPSPlayer.Instance != null ? FPSPlayer.Instance.hitPoints : SavedHitPoints; }
	}

	// The game's day, from 1, by the day clock.
	public int Day
	{
		get { return DayController.S != null ? DayController.S.Day : 1; }
	}

	// What the player can carry, in kilograms.
	public float StrengthValue = 30f;
	// Scales the blackouts' blinking times.
	public float BlackoutSpeedFactor = 1f;
	public bool DisableRadar;

	// The radiation (virus) the player has taken, and the share of it that reaches the player:
	// below 1 under shelter.
	public float RadiationLevel;
	public float RadiationModificator = 1f;

	public Debuffs.DebuffsController myDebuffsController = new Debuffs.DebuffsController();
}
