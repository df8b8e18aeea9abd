/// <summary>
/// A construction that brings out creatures.
/// </summary>
public class SpawnerConstruct : ConstructionData
{
	public static void GetSpawnerConstructs(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list)
	{
		getConstructions<SpawnerConstruct>(minSquareDistance, maxSquareDistance, ref list);
	}
}
