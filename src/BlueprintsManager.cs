using System.Collections.Generic;

/// <summary>
/// The blueprints catalogue, from the "Blueprints" static data set.
/// </summary>
public class BlueprintsManager
{
	public static readonly BlueprintsManager S = new BlueprintsManager();

	public Dictionary<int, BlueprintData> Blueprints = new Dictionary<int, BlueprintData>();

	// Columns: ID, title, icon, recipe ID, component item IDs (comma separated).
	public void Load()
	{
		Blueprints.Clear();
		foreach (string[] row in StorageNames.ReadRows("Blueprints"))
		{
			BlueprintData blueprint = new BlueprintData();
			blueprint.ID = int.Parse(row[0]);
			blueprint.Title = row[1];
			blueprint.IconName = row[2];
			blueprint.RecipeID = int.Parse(row[3]);
			blueprint.ComponentIDs = new List<string>(row[4].Split(',')).ConvertAll(int.Parse);
			Blueprints.Add(blueprint.ID, blueprint);
		}
	}

	// Of the blueprints with the item among their components, the one the player lacks the fewest
	// components of, counting amount more of the item; null when none has it.
	public BlueprintData FindOptimalBlueprintByComponent(int itemID, int amount)
	{
		BlueprintData optimal = null;
		int fewestMissing = int.MaxValue;
		foreach (BlueprintData blueprint in Blueprints.Values)
		{
			if (!blueprint.ComponentIDs.Contains(itemID))
				continue;
			int missing = 0;
			foreach (int componentID in blueprint.ComponentIDs)
			{
				if (componentID != itemID || amount <= 0)
					missing += GameClient.player.Inventory.GetTotalAmount(componentID) > 0 ? 0 : 1;
			}
			if (missing < fewestMissing)
			{
				optimal = blueprint;
				fewestMissing = missing;
			}
		}
		return optimal;
	}
}
