using System.Collections.Generic;

/// <summary>
/// A blueprint of the "Blueprints" static data set: the recipe it tells of and the items (its
/// components) that lead the player to it.
/// </summary>
public class BlueprintData
{
	public int ID;
	public string Title;
	public string IconName;
	public int RecipeID;
	public List<int> ComponentIDs = new List<int>();
}
