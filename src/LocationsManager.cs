using System.Collections.Generic;

/// <summary>
/// The game's locations by ID, from the "Locations" static data set; a location is a level.
/// </summary>
public class LocationsManager
{
	public static readonly LocationsManager S = new LocationsManager();

	public Dictionary<int, LocationData> LocationsMap = new Dictionary<int, LocationData>();

	// Columns: ID, level name.
	public void Load()
	{
		LocationsMap.Clear();
		foreach (string[] row in StorageNames.ReadRows("Locations"))
		{
			LocationData location = new LocationData();
			location.ID = int.Parse(row[0]);
			location.LevelName = row[1];
			LocationsMap.Add(location.ID, location);
		}
	}

	public LocationData FindLocationData(string levelName)
	{
		foreach (LocationData location in LocationsMap.Values)
		{
			if (location.LevelName == levelName)
				return location;
		}
		return null;
	}
}
