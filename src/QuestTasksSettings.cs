using System.Collections.Generic;

/// <summary>
/// The quests' descriptors, from the "Quests" static data set.
/// </summary>
public class QuestTasksSettings
{
	public static readonly QuestTasksSettings S = new QuestTasksSettings();

	private Dictionary<int, QuestTaskDescriptor> descriptors = new Dictionary<int, QuestTaskDescriptor>();

	// Columns: ID, game mode, tutorial (0/1), quest giver's NPC ID.
	public void Load()
	{
		descriptors.Clear();
		foreach (string[] row in StorageNames.ReadRows("Quests"))
		{
			QuestTaskDescriptor descriptor = new QuestTaskDescriptor();
			descriptor.ID = int.Parse(row[0]);
			descriptor.GameMode = (GameModes)System.Enum.Parse(typeof(GameModes), row[1]);
			descriptor.IsTutorial = row[2] == "1";
			descriptor.QuestGiverID = int.Parse(row[3]);
			descriptors.Add(descriptor.ID, descriptor);
		}
	}

	public QuestTaskDescriptor GetQuestDescriptor(int id)
	{
		QuestTaskDescriptor descriptor;
		return descriptors.TryGetValue(id, out descriptor) ? descriptor : null;
	}

	public int GetTutorialQuestsCount(GameModes gameMode)
	{
		int count = 0;
		foreach (QuestTaskDescriptor descriptor in descriptors.Values)
		{
			if (descriptor.IsTutorial && descriptor.GameMode == gameMode)
				count++;
		}
		return count;
	}
}
