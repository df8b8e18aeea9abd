/// <summary>
/// What killed the player.
/// </summary>
public enum DeathReason
{
	UNKNOWN,
	RADIATION,
	SECURITY_SYSTEM
}
