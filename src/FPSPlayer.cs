/// <summary>
/// The player's character in the scene.
/// </summary>
public class FPSPlayer : CachedMonoBehaviour
{
	public static FPSPlayer Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public FPSWalker FPSWalkerComponent;
	public UnityEngine.CharacterController Collision;
}
