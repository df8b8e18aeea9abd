using System.Collections.Generic;

/// <summary>
/// The quests' descriptors, from the "Quests" static data set.
/// </summary>
public class QuestTasksSettings
{
	public static readonly QuestTasksSettings S = new QuestTasksSettings();

	private Dictionary<int, QuestTaskDescriptor> descriptors = new Dictionary<int, QuestTaskDescriptor>();

	// Columns: ID, game mode, tutorial (0/1), quest giver's NPC ID, identifier, primary (0/1),
	// contract (0/1), task type, target ID, target count, completion zone ID, indication forbidden
	// (0/1), progress hidden (0/1), difficulty, dialog NPC ID, unlocked action, activation sound,
	// completion sound, message icon.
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
			descriptor.Identifier = row[4];
			descriptor.IsPrimaryQuest = row[5] == "1";
			descriptor.IsGeneratedQuest = row[6] == "1";
			descriptor.TaskType = (TaskTypes)System.Enum.Parse(typeof(TaskTypes), row[7]);
			descriptor.TargetID = int.Parse(row[8]);
			descriptor.TargetObjectsCount = int.Parse(row[9]);
			descriptor.CompletionZoneID = int.Parse(row[10]);
			descriptor.IsIndicationForbidden = row[11] == "1";
			descriptor.IsProgressHidden = row[12] == "1";
			descriptor.Difficulty = int.Parse(row[13]);
			descriptor.DialogNPCID = int.Parse(row[14]);
			descriptor.UnlockedActionType = (QuestTaskDescriptor.UnlockedActionTypes)System.Enum.Parse(typeof(QuestTaskDescriptor.UnlockedActionTypes), row[15]);
			descriptor.ActivationSoundPath = row[16];
			descriptor.CompletionSoundPath = row[17];
			descriptor.MessageIconPath = row[18];
			descriptors.Add(descriptor.ID, descriptor);
		}
	}

	public IEnumerable<QuestTaskDescriptor> Descriptors
	{
		get { return descriptors.Values; }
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
