/// <summary>
/// A location of the game: the level that holds it.
/// </summary>
public class LocationData
{
	public int ID;
	public string LevelName;
}
