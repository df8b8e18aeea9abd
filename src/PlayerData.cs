using System.Collections.Generic;
using System.IO;

/// <summary>
/// The player's characteristics and progress in one game.
/// </summary>
public class PlayerData
{
	private byte version = 1;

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
		saveQuestsPart(writer);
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
		if (_version >= 1)
			loadQuestsPart(reader);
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
	// What the quests unlocked, the quest the player selected, the player's log, and when the STORY2
	// optional quests are to be reported (game time, 0: not to be).
	public bool IsInventoryAvailable;
	public bool IsWeaponThrowingAvailable;
	public int SelectedQuestID = -1;
	public List<LogEntry> LogEntries = new List<LogEntry>();
	public float STORY2HouseQuestsReportTime;
	public float STORY2SparksQuestsReportTime;

	public void RegisterLogEntry(Helper.MessageTypes messageType, LogEntry.EntryTypes entryType, int questID)
	{
		LogEntries.Add(new LogEntry { MessageType = messageType, EntryType = entryType, QuestID = questID });
	}

	public void RegisterLogEntry(Helper.MessageTypes messageType, LogEntry.EntryTypes entryType, string key)
	{
		LogEntries.Add(new LogEntry { MessageType = messageType, EntryType = entryType, Key = key });
	}

	// Whether the player has taken the quest and not completed it.
	public bool IsQuestActive(int questID)
	{
		return GameClient.player.tasksManager.QuestTasks.Exists(task => task.ID == questID && task.IsTaken && task.State == BaseTaskData.States.ACTIVE);
	}

	private void saveQuestsPart(BinaryWriter writer)
	{
		writer.Write(IsInventoryAvailable);
		writer.Write(IsWeaponThrowingAvailable);
		writer.Write(SelectedQuestID);
		writer.Write(LogEntries.Count);
		foreach (LogEntry entry in LogEntries)
			entry.Save(writer);
	}

	private void loadQuestsPart(BinaryReader reader)
	{
		IsInventoryAvailable = reader.ReadBoolean();
		IsWeaponThrowingAvailable = reader.ReadBoolean();
		SelectedQuestID = reader.ReadInt32();
		LogEntries.Clear();
		for (int count = reader.ReadInt32(); count > 0; count--)
		{
			LogEntry entry = new LogEntry();
			entry.Load(reader);
			LogEntries.Add(entry);
		}
	}
}
