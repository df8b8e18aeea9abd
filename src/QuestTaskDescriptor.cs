/// <summary>
/// What a quest is, as the quest data describe it.
/// </summary>
public class QuestTaskDescriptor
{
	public int ID;
	public GameModes GameMode;
	public bool IsTutorial;
	public int QuestGiverID;
}
