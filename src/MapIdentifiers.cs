using System.Collections.Generic;

/// <summary>
/// The names of the adventure maps by map ID; a map's save folder is named after it.
/// </summary>
public class MapIdentifiers
{
	public static readonly MapIdentifiers S = new MapIdentifiers();

	private Dictionary<int, string> names = new Dictionary<int, string>
	{
		{ 0, "DEFAULT_MAP" },
		{ 1, "PRIMARY_MAP" },
		{ 2, "SECONDARY_MAP" },
	};

	public string GetValue(int id)
	{
		return names[id];
	}
}
