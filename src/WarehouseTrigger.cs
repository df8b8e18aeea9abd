/// <summary>
/// A warehouse, where the player keeps items.
/// </summary>
public class WarehouseTrigger : ConstructionData
{
	public static void GetWarehouses(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list)
	{
		getConstructions<WarehouseTrigger>(minSquareDistance, maxSquareDistance, ref list);
	}
}
