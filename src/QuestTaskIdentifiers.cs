/// <summary>
/// The quests' identifiers by ID, which name their strings in the locale; from the quest data.
/// </summary>
public class QuestTaskIdentifiers
{
	public static readonly QuestTaskIdentifiers S = new QuestTaskIdentifiers();

	/// <summary>
	/// A quest with no descriptor is named by its ID.
	/// </summary>
	public string GetValue(int id)
	{
		QuestTaskDescriptor descriptor = QuestTasksSettings.S.GetQuestDescriptor(id);
		return descriptor != null ? descriptor.Identifier : id.ToString();
	}
}
