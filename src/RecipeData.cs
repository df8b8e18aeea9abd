using System.Collections.Generic;

/// <summary>
/// A recipe of the "Recipes" static data set: the item it makes, from which ingredients (item ID
/// to amount), where (its type: the construction it needs, or a construction it builds) and in
/// how many seconds.
/// </summary>
public class RecipeData
{
	public enum Types
	{
		UNSET,
		NONE,
		DEFAULT,
		CONSTRUCTION,
		CAMPFIRE,
		FIREPLACE,
		STOVE,
		FUMATORY,
		POT_STILL,
		ANVIL,
		WORKBENCH,
		METAL_WORKBENCH,
		PUDDLE
	}

	public int ID;
	public Types Type;
	public int ResultingItemID;
	public Dictionary<int, int> RequiredIngredientsMap = new Dictionary<int, int>();
	public float ActualCraftTime;
	public bool IsQTESupported;
	public bool IsBonusRecipe;
	public bool IsResearch;
	// The quests that open the recipe (none: always open).
	public List<int> LinkedQuestIDs = new List<int>();

	// The player waits for a blocking craft; the stations that cook or distil work on their own.
	public static bool IsBlockingCraftType(Types type)
	{
		return type != Types.CAMPFIRE && type != Types.FIREPLACE && type != Types.STOVE && type != Types.FUMATORY && type != Types.POT_STILL;
	}

	public bool IsBlockingCraft
	{
		get { return IsBlockingCraftType(Type); }
	}
}
