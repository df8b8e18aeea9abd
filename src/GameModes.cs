/// <summary>
/// The game's modes; each story and survival mode keeps its own save folder, adventure keeps one
/// per map.
/// </summary>
public enum GameModes : byte
{
	NONE,
	STORY,
	STORY2,
	SURVIVAL,
	SURVIVAL2,
	ADVENTURE
}
