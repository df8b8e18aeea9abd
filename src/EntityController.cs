/// <summary>
/// An interactive object of the world that the player can destroy; quests name its kind.
/// </summary>
public class EntityController : CachedMonoBehaviour
{
	// The kinds of interactive objects; their titles are the locale's "InteractiveObjects/" keys.
	public enum EntityTypes
	{
		NONE,
		NEST,
		GENERATOR
	}
}
