/// <summary>
/// Streams the world's grid cells in and out around the player.
/// </summary>
public class GridStreaming : CachedMonoBehaviour
{
	public static GridStreaming S { get; private set; }

	void Awake()
	{
		S = this;
	}

	public bool IsGrassVisible = true;
	// Forgets the grid of the session that ended; the next level's grid sets S again.
	public static void Reset()
	{
		S = null;
	}
}
