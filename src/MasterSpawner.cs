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
	// Set when a save with its spawn has been loaded; nothing here reads it.
	public static bool RefreshQuests;

	private byte version = 0;

	// A random number kept with the spawn file: saved, loaded back and rolled again; nothing spawns by
	// it here.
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
