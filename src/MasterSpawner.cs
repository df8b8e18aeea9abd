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
	// Set when a save with its spawn has been loaded: the quests' spawned objects are placed again.
	public static bool RefreshQuests;

	private byte version = 0;

	// The roll that decides what spawns where; a loaded spawn keeps the saved roll.
	public int SpawnSeed = new System.Random().Next();

	public void SaveScene(System.IO.BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(SpawnSeed);
	}

	public void LoadScene(System.IO.BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		SpawnSeed = reader.ReadInt32();
	}

	public void RerollSpawn()
	{
		SpawnSeed = new System.Random().Next();
	}
}
