/// <summary>
/// A zone of a map; each zone has its own fog of war.
/// </summary>
public class MapData
{
	public int MapID;
	public string Name;
	// The ground the zone covers: X and Z of its corner, its width along X and depth along Z.
	public float X;
	public float Z;
	public float Width;
	public float Depth;
}
