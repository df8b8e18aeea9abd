namespace Helper
{
	/// <summary>
	/// The kinds of helper conditions, one per condition class; saved as a byte.
	/// </summary>
	public enum ConditionTypes : byte
	{
		PLAYER_SATIATION,
		VIRAL_INFECTIONS_COUNT,
		TELEPORTATIONS_COUNT,
		PLAYER_LEVEL,
		PLAYER_MORALE,
		PLAYER_HEALTH,
		PLAYER_WATER_DEPTH,
		PLAYER_REVIVAL,
		TAKEN_QUEST_GIVER_QUESTS_COUNT,
		PICKED_ITEMS,
		USED_ITEMS,
		PICKED_WEAPONS,
		PLAYER_AMMO,
		PUDDLE_VISIBILITY,
		RANDOM_ANOMALY_ENTER
	}
}
