/*
 * Keeps counters of what a player did and moves them through a binary stream. Save writes a
 * version byte, the two totals as Int32s, and then each of the three ID-to-count tables as an
 * entry count followed by key and value pairs. Load reads the same layout back in the same order,
 * so the two must change together. The lookups answer zero for any ID never recorded.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// What the player has done in a game: counts of viral infections and teleportations, and of
/// picked and used items and picked weapons by ID.
/// </summary>
public class PlayerStatistics
{
	private byte version = 0;

	public int TotalViralInfectionsCount;
	public int TotalTeleportationsCount;
	public Dictionary<int, int> PickedItems = new Dictionary<int, int>();
	public Dictionary<int, int> UsedItems = new Dictionary<int, int>();
	public Dictionary<int, int> PickedWeapons = new Dictionary<int, int>();

	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(TotalViralInfectionsCount);
		writer.Write(TotalTeleportationsCount);
		saveCounts(writer, PickedItems);
		saveCounts(writer, UsedItems);
		saveCounts(writer, PickedWeapons);
	}

	public void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		TotalViralInfectionsCount = reader.ReadInt32();
		TotalTeleportationsCount = reader.ReadInt32();
		loadCounts(reader, PickedItems);
		loadCounts(reader, UsedItems);
		loadCounts(reader, PickedWeapons);
	}

	private static void saveCounts(BinaryWriter writer, Dictionary<int, int> counts)
	{
		writer.Write(counts.Count);
		foreach (KeyValuePair<int, int> pair in counts)
		{
			writer.Write(pair.Key);
			writer.Write(pair.Value);
		}
	}

	/// <summary>
	/// Clears the table first, so a load replaces what was there rather than merging with it. A
	/// count of zero or less leaves the table empty, and a repeated key keeps its last value.
	/// </summary>
	private static void loadCounts(BinaryReader reader, Dictionary<int, int> counts)
	{
		counts.Clear();
		for (int count = reader.ReadInt32(); count > 0; count--)
			counts[reader.ReadInt32()] = reader.ReadInt32();
	}

	public bool WasAnyItemPicked() { return PickedItems.Count > 0; }
	public bool WasAnyItemUsed() { return UsedItems.Count > 0; }
	public bool WasAnyWeaponPicked() { return PickedWeapons.Count > 0; }

	public int GetPickedItemsCount(int id) { return getCount(PickedItems, id); }
	public int GetUsedItemsCount(int id) { return getCount(UsedItems, id); }
	public int GetPickedWeaponsCount(int id) { return getCount(PickedWeapons, id); }

	/// <summary>
	/// TryGetValue leaves count at 0 for a missing ID, so an ID never seen gives 0 rather than an
	/// exception.
	/// </summary>
	private static int getCount(Dictionary<int, int> counts, int id)
	{
		int count;
		counts.TryGetValue(id, out count);
		return count;
	}
}
