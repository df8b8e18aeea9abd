/// <summary>
/// The player's character in the scene.
/// </summary>
public class FPSPlayer : CachedMonoBehaviour
{
	public static FPSPlayer Instance { get; private set; }

	public float hitPoints = 100f;

	public bool IsDead { get { return hitPoints <= 0f; } }

	void Awake()
	{
		Instance = this;
	}

	public FPSWalker FPSWalkerComponent;
	public UnityEngine.CharacterController Collision;
	public UnityEngine.Camera mainCamera;

	public bool IsGrassVisible = true;

	public void Suicide()
	{
		hitPoints = 0f;
	}

	// What the start found with the saves and the purchases' recovery, for the HUD to tell the player.
	public static bool ReportCorruptedGlobalSave;
	public static bool ReportCorruptedSave;
	public static bool ReportCorruptedSaveCheckpointRecovery;
	public static bool ReportCorruptedSpawnerSave;
	public static bool ReportSaveVersionsMismatch;
	public static bool ReportSuccessfulIAPTransactionsRecovery;
	public static bool ReportFailedIAPTransactionsRecovery;

	// Saves the tutorial helper's state, which the player's next start in the mode or map loads.
	public void SaveHelperData()
	{
		Useful.SaveFile(helperDataPath, HelperSystem.S.Save);
	}

	// How deep the player stands in water, and whether the player has been brought back to life.
	public float WaterDepth;
	public bool IsRevived;

	// The helper's state is kept beside the account file of the game mode or map.
	private static string helperDataPath
	{
		get { return (GlobalPlayerData.S.CurrentGameMode == GameModes.ADVENTURE ? MapIdentifiers.S.GetValue(GlobalPlayerData.S.CurrentMapID) : GlobalPlayerData.S.CurrentGameMode.ToString()) + "/helper.bin"; }
	}

	void Start()
	{
		if (Useful.LoadFile(helperDataPath, (reader) => { HelperSystem.S.Load(reader); return true; }) != DeserializationResults.SUCCESS)
			HelperSystem.S.Reset();
	}

	void Update()
	{
		HelperSystem.S.Update();
	}
}
