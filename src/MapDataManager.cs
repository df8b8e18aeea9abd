using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The zones of each map, from the "Maps" static data set.
/// </summary>
public class MapDataManager
{
	public static readonly MapDataManager S = new MapDataManager();

	private Dictionary<int, List<MapData>> maps = new Dictionary<int, List<MapData>>();

	// Columns: map ID, zone name, and the zone's ground: X, Z, width, depth; a map's zones come in
	// their order.
	public void Load()
	{
		maps.Clear();
		foreach (string[] row in StorageNames.ReadRows("Maps"))
		{
			MapData zone = new MapData();
			zone.MapID = int.Parse(row[0]);
			zone.Name = row[1];
			zone.X = float.Parse(row[2], CultureInfo.InvariantCulture);
			zone.Z = float.Parse(row[3], CultureInfo.InvariantCulture);
			zone.Width = float.Parse(row[4], CultureInfo.InvariantCulture);
			zone.Depth = float.Parse(row[5], CultureInfo.InvariantCulture);
			List<MapData> zones;
			if (!maps.TryGetValue(zone.MapID, out zones))
			{
				zones = new List<MapData>();
				maps.Add(zone.MapID, zones);
			}
			zones.Add(zone);
		}
	}

	// The zones of the map, or null for a map without data.
	public List<MapData> GetData(int mapID)
	{
		List<MapData> zones;
		return maps.TryGetValue(mapID, out zones) ? zones : null;
	}
}
