using Common;

/// <summary>
/// The NPCs' identifiers by NPC ID (a quest's QuestGiverID), from the "NPCIdentifiers" data set.
/// </summary>
public class NPCIdentifiers : IdentifiersBase
{
	public static readonly NPCIdentifiers S = new NPCIdentifiers();

	private NPCIdentifiers() : base("NPCIdentifiers") { }
}
