using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Helper;

/// <summary>
/// The tutorial helper: the message groups of the "Helper" data set, the player's groups whose
/// message is still to come, and the messages queued for the HUD. A group whose conditions all
/// hold queues its message once and is done.
/// </summary>
public class HelperSystem
{
	public static readonly HelperSystem S = new HelperSystem();

	private byte version = 0;
	private List<HelperConditionsGroup> dataGroups = new List<HelperConditionsGroup>();
	private List<HelperConditionsGroup> groups = new List<HelperConditionsGroup>();
	private Queue<string> queuedMessages = new Queue<string>();

	public int QueuedMessagesCount
	{
		get { return queuedMessages.Count; }
	}

	// Columns: message key, condition type, comparison, value, option (1: the value is a percentage
	// of the maximum, or primary quests count too), parameter (an item's or NPC's identifier or -1,
	// a weapon type, a puddle zone type or a random anomaly ID). Rows of one key form one group.
	public void Load()
	{
		dataGroups.Clear();
		HelperConditionsGroup group = null;
		foreach (string[] row in StorageNames.ReadRows("Helper"))
		{
			if (group == null || group.MessageKey != row[0])
			{
				group = new HelperConditionsGroup();
				group.MessageKey = row[0];
				dataGroups.Add(group);
			}
			Condition condition = Condition.Create(group, parse<ConditionTypes>(row[1]));
			ValueComparisonCondition comparison = condition as ValueComparisonCondition;
			if (comparison != null)
			{
				comparison.ComparisonType = parse<HelperData.ComparisonTypes>(row[2]);
				comparison.Value = float.Parse(row[3], CultureInfo.InvariantCulture);
				comparison.IsPercentsMode = row[4] == "1";
			}
			if (condition is ValueComparisonConditionWithID)
				((ValueComparisonConditionWithID)condition).SetID(row[5]);
			if (condition is TakenQuestGiverQuestCountCondition)
				((TakenQuestGiverQuestCountCondition)condition).AllowPrimaryQuests = row[4] == "1";
			if (condition is PlayerAmmoCondition)
				((PlayerAmmoCondition)condition).WeaponType = parse<WeaponItem.Types>(row[5]);
			if (condition is PuddleVisibilityCondition)
				((PuddleVisibilityCondition)condition).ZoneType = parse<WaterFreeZoneTrigger.ZoneTypes>(row[5]);
			if (condition is RandomAnomalyEnterCondition)
				((RandomAnomalyEnterCondition)condition).RandomAnomalyID = int.Parse(row[5]);
			group.Conditions.Add(condition);
		}
	}

	private static T parse<T>(string value)
	{
		return (T)Enum.Parse(typeof(T), value);
	}

	/// <summary>
	/// A new player's helper: every group of the data to come, no message queued.
	/// </summary>
	public void Reset()
	{
		groups.Clear();
		queuedMessages.Clear();
		foreach (HelperConditionsGroup group in dataGroups)
			groups.Add(group.Clone());
	}

	public void Update()
	{
		for (int i = 0; i < groups.Count; )
		{
			if (groups[i].AreConditionsMet())
			{
				queuedMessages.Enqueue(groups[i].MessageKey);
				groups.RemoveAt(i);
			}
			else
				i++;
		}
	}

	/// <summary>
	/// The key of the message queued first, which leaves the queue: the HUD shows it.
	/// </summary>
	public string DequeueMessage()
	{
		return queuedMessages.Dequeue();
	}

	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(queuedMessages.Count);
		foreach (string message in queuedMessages)
			writer.Write(message);
		Useful.SaveList(writer, groups);
	}

	public void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		queuedMessages.Clear();
		for (int count = reader.ReadInt32(); count > 0; count--)
			queuedMessages.Enqueue(reader.ReadString());
		Useful.LoadList(reader, groups);
	}
}
