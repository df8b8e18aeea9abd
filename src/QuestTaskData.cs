using System.IO;
using UnityEngine;

/// <summary>
/// A quest task the player has. CompletionTime (game time, 0: none) is when the task completes.
/// </summary>
public class QuestTaskData : BaseTaskData
{
	private byte version = 0;

	public bool IsPrimaryQuest;
	public float CompletionTime;

	// The time still to run is saved, as the game time starts again with each session.
	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(ID);
		writer.Write(IsPrimaryQuest);
		writer.Write((byte)State);
		writer.Write(CompletionTime > 0f ? Mathf.Max(CompletionTime - Time.time, 0f) : -1f);
	}

	public void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		ID = reader.ReadInt32();
		IsPrimaryQuest = reader.ReadBoolean();
		State = (States)reader.ReadByte();
		float timeLeft = reader.ReadSingle();
		CompletionTime = timeLeft >= 0f ? Time.time + timeLeft : 0f;
	}
}
