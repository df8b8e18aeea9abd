using System.Collections.Generic;

/// <summary>
/// The mobs' names by ID, from the "Mobs" static data set; the locale's "ID/" keys use them.
/// </summary>
public class MobIdentifiers
{
	public static readonly MobIdentifiers S = new MobIdentifiers();

	private Dictionary<int, string> names = new Dictionary<int, string>();

	// Columns: ID, name.
	public void Load()
	{
		names.Clear();
		foreach (string[] row in StorageNames.ReadRows("Mobs"))
			names.Add(int.Parse(row[0]), row[1]);
	}

	public string GetValue(int id)
	{
		return names[id];
	}
}
