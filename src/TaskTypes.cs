/// <summary>
/// What a task asks of the player.
/// </summary>
public enum TaskTypes
{
	FIND_ITEM,
	KILL_MOB,
	KILL_OBJECT,
	USE_ITEM,
	BLOW_ITEM,
	DESTROY,
	LEARN_RECIPE,
	SLEEP,
	SURVIVE,
	HOLD_OUT,
	REACH_ZONE,
	TAKE_ARTIFACT,
	RECOVER_INVENTORY,
	CHOICE
}
