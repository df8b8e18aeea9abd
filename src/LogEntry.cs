using System.IO;

/// <summary>
/// An entry of the player's log: a quest's text, by the quest's ID, or a helper message, by its
/// locale key.
/// </summary>
public class LogEntry : ISerializable
{
	public enum EntryTypes : byte
	{
		HELPER_MESSAGE,
		QUEST_TASK_DESCRIPTION,
		QUEST_TASK_DELIVERY_MESSAGE,
		QUEST_TASK_CONCLUSION
	}

	public Helper.MessageTypes MessageType;
	public EntryTypes EntryType;
	public int QuestID = -1;
	public string Key = string.Empty;

	public void Save(BinaryWriter writer)
	{
		writer.Write((byte)MessageType);
		writer.Write((byte)EntryType);
		writer.Write(QuestID);
		writer.Write(Key);
	}

	public void Load(BinaryReader reader)
	{
		MessageType = (Helper.MessageTypes)reader.ReadByte();
		EntryType = (EntryTypes)reader.ReadByte();
		QuestID = reader.ReadInt32();
		Key = reader.ReadString();
	}
}
