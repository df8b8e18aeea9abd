using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A quest task the player has. CompletionTime (game time, 0: none) is when the task completes.
/// What the task asks comes from its descriptor; its texts from the locale, under
/// "QuestTasks/(identifier)/".
/// </summary>
public class QuestTaskData : BaseTaskData, ISerializable
{
	private byte version = 1;

	public bool IsPrimaryQuest;
	public float CompletionTime;

	// Taken by the player in the location TakenLocationID; a quest handed in is no longer taken.
	public bool IsTaken;
	public int TakenLocationID = -1;
	public int CurrentAmount;
	// Brought to its completion zone once completed.
	public bool IsDelivered;
	public bool IsDescriptionShown;

	// Real times until which the activation and completion sounds play (0: not played yet).
	public float ActivationTime;
	public float DeactivationTime;
	public bool ShowUnlockedRecipes;

	public Action onProgressChanged;

	public QuestTaskDescriptor Descriptor
	{
		get { return QuestTasksSettings.S.GetQuestDescriptor(ID); }
	}

	public TaskTypes Type { get { return Descriptor.TaskType; } }
	public int TargetID { get { return Descriptor.TargetID; } }
	public int TargetObjectsCount { get { return Descriptor.TargetObjectsCount; } }
	public int CompletionZoneID { get { return Descriptor.CompletionZoneID; } }
	public bool IsGeneratedQuest { get { return Descriptor.IsGeneratedQuest; } }
	public bool IsIndicationForbidden { get { return Descriptor.IsIndicationForbidden; } }
	public bool IsProgressHidden { get { return Descriptor.IsProgressHidden; } }

	public string Title { get { return Descriptor.QuestTitle; } }

	// The title in the highlight colour, or empty for a quest without a title.
	public string HilightedTitle
	{
		get { return Title.Length > 0 ? "[ffcc00]" + Title + "[-]" : string.Empty; }
	}

	// The description for the location the player is in, mobs' names without their marks.
	public string Description
	{
		get
		{
			BetterList<OffsetData> offsets = new BetterList<OffsetData>();
			return GetEnhancedDescription(null, GameClient.player.LoadedLocationID, ref offsets);
		}
	}

	public int GetDifficultyPhase()
	{
		return Descriptor.Difficulty;
	}

	// A count of more than one, a time to hold out or a recipe to learn shows its progress.
	public bool IsProgressRequired()
	{
		return TargetObjectsCount > 1 || Type == TaskTypes.HOLD_OUT || Type == TaskTypes.LEARN_RECIPE;
	}

	/// <summary>
	/// The description for the location, where a mob written "[mob=ID]name[/mob]" shows as its
	/// name; offsets gets each mob's place in the text returned. The label is the one to show it.
	/// </summary>
	public string GetEnhancedDescription(UILabel label, int locationID, ref BetterList<OffsetData> offsets)
	{
		string key = "QuestTasks/" + Descriptor.Identifier + "/Description/" + locationID;
		string text = Locale.Instance.Get(Locale.Instance.ContainsKey(key) ? key : "QuestTasks/" + Descriptor.Identifier + "/Description", string.Empty);
		offsets.Clear();
		for (int start = text.IndexOf("[mob="); start >= 0; start = text.IndexOf("[mob=", start))
		{
			int nameStart = text.IndexOf(']', start) + 1;
			int nameEnd = text.IndexOf("[/mob]", nameStart);
			OffsetData offset = new OffsetData();
			offset.MobID = int.Parse(text.Substring(start + 5, nameStart - start - 6));
			offset.Start = start;
			offset.Length = nameEnd - nameStart;
			offsets.Add(offset);
			text = text.Substring(0, start) + text.Substring(nameStart, offset.Length) + text.Substring(nameEnd + 6);
		}
		return text;
	}

	// The time still to run is saved, as the game time starts again with each session.
	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(ID);
		writer.Write(IsPrimaryQuest);
		writer.Write((byte)State);
		writer.Write(CompletionTime > 0f ? Mathf.Max(CompletionTime - Time.time, 0f) : -1f);
		writer.Write(IsTaken);
		writer.Write(TakenLocationID);
		writer.Write(CurrentAmount);
		writer.Write(IsDelivered);
		writer.Write(IsDescriptionShown);
	}

	public void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		ID = reader.ReadInt32();
		IsPrimaryQuest = reader.ReadBoolean();
		State = (States)reader.ReadByte();
		float timeLeft = reader.ReadSingle();
		CompletionTime = timeLeft >= 0f ? Time.time + timeLeft : 0f;
		if (_version >= 1)
		{
			IsTaken = reader.ReadBoolean();
			TakenLocationID = reader.ReadInt32();
			CurrentAmount = reader.ReadInt32();
			IsDelivered = reader.ReadBoolean();
			IsDescriptionShown = reader.ReadBoolean();
		}
	}
}
