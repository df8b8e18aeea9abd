/// <summary>
/// What a quest is, as the quest data describe it.
/// </summary>
public class QuestTaskDescriptor
{
	/// <summary>
	/// What the player may do once the quest is taken.
	/// </summary>
	public enum UnlockedActionTypes
	{
		NONE,
		ALLOW_INVENTORY_ACCESS,
		ALLOW_THROWABLE_WEAPONS
	}

	public enum UIHilightedElementTypes
	{
		HUD_RECIPES_BUTTON
	}

	/// <summary>
	/// The side of the hilighted element the hilight points from.
	/// </summary>
	public enum UIHilightTypes
	{
		TOP,
		BOTTOM
	}

	public int ID;
	public GameModes GameMode;
	public bool IsTutorial;
	public int QuestGiverID;
	public string Identifier;
	public bool IsPrimaryQuest;
	// A contract: a generated quest, offered and taken through the contract window.
	public bool IsGeneratedQuest;
	public TaskTypes TaskType;
	// An item, mob or zone ID by task type.
	public int TargetID;
	// The count to reach; for HOLD_OUT, the seconds to hold out.
	public int TargetObjectsCount;
	// The zone the completed quest is delivered to (-1: none).
	public int CompletionZoneID = -1;
	public bool IsIndicationForbidden;
	public bool IsProgressHidden;
	public int Difficulty;
	public int DialogNPCID = -1;
	public UnlockedActionTypes UnlockedActionType;
	public string ActivationSoundPath = string.Empty;
	public string CompletionSoundPath = string.Empty;
	public string MessageIconPath = string.Empty;

	// The title in the locale, or empty for a quest without one.
	public string QuestTitle
	{
		get { return Locale.Instance.Get("QuestTasks/" + Identifier + "/Title", string.Empty); }
	}
}
