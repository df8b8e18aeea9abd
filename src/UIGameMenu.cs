/// <summary>
/// The game's main menu; while it is open, the map's fog of war is not loaded.
/// </summary>
public class UIGameMenu : CachedMonoBehaviour
{
	public static UIGameMenu Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}
}
