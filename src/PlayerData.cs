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
	public int DefaultBackpackID = 3;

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
	// The throwable the player has selected (-1: none) and the recipes marked as favourite.
	public int SelectedThrowableItemID = -1;
	public System.Collections.Generic.List<int> FavouriteRecipeIDs = new System.Collections.Generic.List<int>();
	// Crafts and placings in progress that keep the player from moving.
	public int MovementBlocksCount;
	// When each remedy's cooldown ends, by item ID.
	public System.Collections.Generic.Dictionary<int, float> ItemCooldownEndTimes = new System.Collections.Generic.Dictionary<int, float>();
	private System.Collections.Generic.HashSet<int> viewedRecipeIDs = new System.Collections.Generic.HashSet<int>();
	private System.Collections.Generic.HashSet<int> reportedRecipeIDs = new System.Collections.Generic.HashSet<int>();

	public bool IsAroundCamp { get { return ConstructionData.IsPlayerNear(typeof(Campfire)); } }
	public bool IsNearFireplace { get { return ConstructionData.IsPlayerNear(typeof(Fireplace)); } }
	public bool IsNearStove { get { return ConstructionData.IsPlayerNear(typeof(Stove)); } }
	public bool IsNearFumatory { get { return ConstructionData.IsPlayerNear(typeof(Fumatory)); } }
	public bool IsNearPotStill { get { return ConstructionData.IsPlayerNear(typeof(PotStill)); } }
	public bool IsNearAnvil { get { return ConstructionData.IsPlayerNear(typeof(Anvil)); } }
	public bool IsNearWorkbench { get { return ConstructionData.IsPlayerNear(typeof(Workbench)); } }
	public bool IsNearMetalWorkbench { get { return ConstructionData.IsPlayerNear(typeof(MetalWorkbench)); } }
	public bool IsNearSanctuary { get { return ConstructionData.IsPlayerNear(typeof(Sanctuary)); } }

	public ICampfireConstruction GetClosestCampfire(UnityEngine.Vector3 position, bool bActiveOnly, out float squareDistance)
	{
		return Campfire.GetNearest(position, bActiveOnly, out squareDistance);
	}

	public ICampfireConstruction GetClosestFireplace(UnityEngine.Vector3 position, bool bActiveOnly, out float squareDistance)
	{
		return Fireplace.GetNearest(position, bActiveOnly, out squareDistance);
	}

	public bool IsRecipeBeingFavourite(int recipeID)
	{
		return FavouriteRecipeIDs.Contains(recipeID);
	}

	public void MarkRecipeAsViewed(int recipeID)
	{
		viewedRecipeIDs.Add(recipeID);
	}

	// A recipe that became craftable is reported once, until it stops being craftable.
	public bool WasAvailableRecipeReported(int recipeID)
	{
		return reportedRecipeIDs.Contains(recipeID);
	}

	public void RegisterAvailableRecipeReport(int recipeID)
	{
		reportedRecipeIDs.Add(recipeID);
	}

	public void RemoveAvailableRecipeReport(int recipeID)
	{
		reportedRecipeIDs.Remove(recipeID);
	}

	// When the item's cooldown ends, or -1 when none runs.
	public float GetItemCooldownEndTime(int itemID)
	{
		float endTime;
		return ItemCooldownEndTimes.TryGetValue(itemID, out endTime) ? endTime : -1f;
	}

	public void UpdateCooldowns()
	{
		foreach (int itemID in new System.Collections.Generic.List<int>(ItemCooldownEndTimes.Keys))
		{
			if (UnityEngine.Time.time >= ItemCooldownEndTimes[itemID])
				ItemCooldownEndTimes.Remove(itemID);
		}
	}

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
		Useful.SaveList(writer, LogEntries);
	}

	private void loadQuestsPart(BinaryReader reader)
	{
		IsInventoryAvailable = reader.ReadBoolean();
		IsWeaponThrowingAvailable = reader.ReadBoolean();
		SelectedQuestID = reader.ReadInt32();
		Useful.LoadList(reader, LogEntries);
	}

	// The stamina left for sprinting, in percent.
	public float Stamina = 100f;
}
