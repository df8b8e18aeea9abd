using System.Collections.Generic;
using System.IO;

/// <summary>
/// What the player keeps across games and modes.
/// </summary>
public class GlobalPlayerData
{
	public static readonly GlobalPlayerData S = new GlobalPlayerData();

	private byte version = 2;

	public GameModes CurrentGameMode = GameModes.NONE;
	public int CurrentMapID = 0;
	public List<int> LearnedSkillIDs = new List<int>();

	// The active primary quest at the story modes' last checkpoint (-1: none) and the deaths since.
	public int Story1ModeCheckpointActiveTaskID = -1;
	public int Story1ModeCurrentDeathsCount = 0;
	public int Story2ModeCheckpointActiveTaskID = -1;
	public int Story2ModeCurrentDeathsCount = 0;

	// The IAP containers bought with skill points, by mode; a new game in the mode resets them.
	public Dictionary<GameModes, List<int>> PurchasedForSkillPointsIAPContainerIDs = new Dictionary<GameModes, List<int>>();

	public PlayerSettingsData Settings = new PlayerSettingsData();

	private const string FileName = "global.bin";

	public bool IsStoryMode()
	{
		return CurrentGameMode == GameModes.STORY || CurrentGameMode == GameModes.STORY2;
	}

	public void ResetPurchasedForSkillPointsIAPContainers(GameModes gameMode)
	{
		PurchasedForSkillPointsIAPContainerIDs.Remove(gameMode);
	}

	public void SaveData()
	{
		Useful.SaveFile(FileName, (writer) => UsefulServer.SaveEncodedData(save, writer));
	}

	public DeserializationResults LoadData()
	{
		return Useful.LoadFile(FileName, (reader) => UsefulServer.LoadEncodedData(load, reader));
	}

	private void save(BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write((byte)CurrentGameMode);
		writer.Write(CurrentMapID);
		writer.Write(LearnedSkillIDs.Count);
		foreach (int skillID in LearnedSkillIDs)
			writer.Write(skillID);
		writer.Write(Story1ModeCheckpointActiveTaskID);
		writer.Write(Story1ModeCurrentDeathsCount);
		writer.Write(Story2ModeCheckpointActiveTaskID);
		writer.Write(Story2ModeCurrentDeathsCount);
		writer.Write(PurchasedForSkillPointsIAPContainerIDs.Count);
		foreach (KeyValuePair<GameModes, List<int>> pair in PurchasedForSkillPointsIAPContainerIDs)
		{
			writer.Write((byte)pair.Key);
			writer.Write(pair.Value.Count);
			foreach (int containerID in pair.Value)
				writer.Write(containerID);
		}
		Settings.Save(writer);
		writer.Write(HasPlayerRatedGame);
		writer.Write(UnlockedGameModes.Count);
		foreach (GameModes gameMode in UnlockedGameModes)
			writer.Write((byte)gameMode);
		writer.Write((byte)GameLanguage);
	}

	private void load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		CurrentGameMode = (GameModes)reader.ReadByte();
		CurrentMapID = reader.ReadInt32();
		LearnedSkillIDs.Clear();
		for (int count = reader.ReadInt32(); count > 0; count--)
			LearnedSkillIDs.Add(reader.ReadInt32());
		Story1ModeCheckpointActiveTaskID = reader.ReadInt32();
		Story1ModeCurrentDeathsCount = reader.ReadInt32();
		Story2ModeCheckpointActiveTaskID = reader.ReadInt32();
		Story2ModeCurrentDeathsCount = reader.ReadInt32();
		PurchasedForSkillPointsIAPContainerIDs.Clear();
		for (int modes = reader.ReadInt32(); modes > 0; modes--)
		{
			List<int> containerIDs = new List<int>();
			PurchasedForSkillPointsIAPContainerIDs[(GameModes)reader.ReadByte()] = containerIDs;
			for (int count = reader.ReadInt32(); count > 0; count--)
				containerIDs.Add(reader.ReadInt32());
		}
		Settings.Load(reader);
		// Version 0 saves had neither the rating nor the unlocked modes, version 1 saves no language.
		HasPlayerRatedGame = false;
		UnlockedGameModes.Clear();
		GameLanguage = Locale.Languages.ENGLISH;
		if (_version < 1)
			return;
		HasPlayerRatedGame = reader.ReadBoolean();
		for (int count = reader.ReadInt32(); count > 0; count--)
			UnlockedGameModes.Add((GameModes)reader.ReadByte());
		if (_version < 2)
			return;
		GameLanguage = (Locale.Languages)reader.ReadByte();
	}
	public Locale.Languages GameLanguage = Locale.Languages.ENGLISH;
	// The modes played on the second map, where optional quests and contracts are offered.
	public bool IsSecondMapMode()
	{
		return CurrentGameMode == GameModes.STORY2 || CurrentGameMode == GameModes.SURVIVAL2;
	}

	public bool IsSurvivalMode()
	{
		return CurrentGameMode == GameModes.SURVIVAL || CurrentGameMode == GameModes.SURVIVAL2;
	}

	// The rating window is offered until the player rates the game or puts it off.
	public bool HasPlayerRatedGame;

	// The modes opened to the player by finishing another's story.
	public List<GameModes> UnlockedGameModes = new List<GameModes>();

	public void UnlockGameMode(GameModes gameMode)
	{
		if (!UnlockedGameModes.Contains(gameMode))
			UnlockedGameModes.Add(gameMode);
	}
}
