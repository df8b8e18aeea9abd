/// <summary>
/// The interface of the base (purgatory); while it is shown, saves keep the spawn and fog of war
/// files as they are.
/// </summary>
public class UIPurgatory : CachedMonoBehaviour
{
	public static UIPurgatory Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}
}
