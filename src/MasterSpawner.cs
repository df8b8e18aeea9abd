/// <summary>
/// Spawns and keeps the scene's spawned objects.
/// </summary>
public class MasterSpawner : CachedMonoBehaviour
{
	public static MasterSpawner S { get; private set; }

	void Awake()
	{
		S = this;
	}

	public BetterList<UnityEngine.GameObject> AllTriggerableObjects = new BetterList<UnityEngine.GameObject>();
}
