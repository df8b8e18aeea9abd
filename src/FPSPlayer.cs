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
	public void SaveHelperData()
	{
	}
}
