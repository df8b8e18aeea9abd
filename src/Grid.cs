/// <summary>
/// The world's grid of a map that is not streamed (GridStreaming is the streamed one).
/// </summary>
public class Grid : CachedMonoBehaviour
{
	public static Grid grid;

	void Awake()
	{
		grid = this;
	}
}
