using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's quest tasks.
/// </summary>
public class TasksManager
{
	private byte version = 0;
	public List<QuestTaskData> QuestTasks = new List<QuestTaskData>();

	// Called each frame: an active task whose completion time has come is completed.
	public void Tick()
	{
		foreach (QuestTaskData task in QuestTasks)
		{
			if (task.State == BaseTaskData.States.ACTIVE && task.CompletionTime > 0f && Time.time >= task.CompletionTime)
				task.State = BaseTaskData.States.COMPLETED;
		}
	}

	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(QuestTasks.Count);
		foreach (QuestTaskData task in QuestTasks)
			task.Save(writer);
	}

	public void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		QuestTasks.Clear();
		for (int count = reader.ReadInt32(); count > 0; count--)
		{
			QuestTaskData task = new QuestTaskData();
			task.Load(reader);
			QuestTasks.Add(task);
		}
	}
}
