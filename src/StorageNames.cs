using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The static data sets by storage name, each with the loader that parses its stream from
/// StaticDataManager.S.DataStreams. Load and Parse go through them in this order.
/// </summary>
public static class StorageNames
{
	public static readonly List<KeyValuePair<string, Action>> AllLoaders = new List<KeyValuePair<string, Action>>
	{
		new KeyValuePair<string, Action>("Skills", PlayerSkills.Reload),
		new KeyValuePair<string, Action>("MobIdentifiers", MobIdentifiers.S.Load),
		new KeyValuePair<string, Action>("Artifacts", ArtifactsDescriptions.S.Load),
		new KeyValuePair<string, Action>("Items", ShopsManager.S.LoadItems),
		new KeyValuePair<string, Action>("Recipes", RecipesManager.S.Load),
		new KeyValuePair<string, Action>("Blueprints", BlueprintsManager.S.Load),
		new KeyValuePair<string, Action>("Shops", ShopsManager.S.LoadShops),
		new KeyValuePair<string, Action>("Quests", QuestTasksSettings.S.Load),
		new KeyValuePair<string, Action>("Locations", LocationsManager.S.Load),
		new KeyValuePair<string, Action>("Maps", MapDataManager.S.Load),
		new KeyValuePair<string, Action>("NPCs", NPCsManager.S.Load),
		new KeyValuePair<string, Action>("ItemIdentifiers", ItemIdentifiers.S.Load),
		new KeyValuePair<string, Action>("NPCIdentifiers", NPCIdentifiers.S.Load),
		new KeyValuePair<string, Action>("Helper", HelperSystem.S.Load),
	};

	/// <summary>
	/// The records of a parsed text data set: one a line, fields separated by tabs; empty lines and
	/// lines starting with # are skipped.
	/// </summary>
	public static List<string[]> ReadRows(string storage)
	{
		List<string[]> rows = new List<string[]>();
		MemoryStream stream;
		if (!StaticDataManager.S.DataStreams.TryGetValue(storage, out stream))
			return rows;
		StreamReader reader = new StreamReader(stream);
		for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
		{
			if (line.Trim().Length > 0 && !line.StartsWith("#"))
				rows.Add(line.Split('\t'));
		}
		return rows;
	}
}
