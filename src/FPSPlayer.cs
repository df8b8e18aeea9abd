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

	/// <summary>
	/// Saves the tutorial helper's progress; the helper system keeps it and joins later.
	/// </summary>
	// What the start found with the saves and the purchases' recovery, for the HUD to tell the player.
	public static bool ReportCorruptedGlobalSave;
	public static bool ReportCorruptedSave;
	public static bool ReportCorruptedSaveCheckpointRecovery;
	public static bool ReportCorruptedSpawnerSave;
	public static bool ReportSaveVersionsMismatch;
	public static bool ReportSuccessfulIAPTransactionsRecovery;
	public static bool ReportFailedIAPTransactionsRecovery;

	// Saves the tutorial helper's data; the helper system fills it.
	public void SaveHelperData()
	{
	}
}
