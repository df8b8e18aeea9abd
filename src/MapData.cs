/// <summary>
/// A zone of a map; each zone has its own fog of war.
/// </summary>
public class MapData
{
	public int MapID;
	public string Name;
}
