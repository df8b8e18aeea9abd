/// <summary>
/// When a quest's dialog is shown; its lines are the locale's strings keyed by quest, type and line.
/// </summary>
public enum DialogTypes
{
	ON_QUEST_ACTIVATION,
	ON_QUEST_ACTIVATION_OUTRO,
	AFTER_START,
	ON_QUEST_COMPLETION_INTRO,
	ON_QUEST_COMPLETION_OUTRO
}
