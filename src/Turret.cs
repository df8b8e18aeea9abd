/// <summary>
/// A turret.
/// </summary>
public class Turret : ConstructionData
{
	/// <summary>
	/// Hands the bounds and the caller's list to the base's getConstructions, typed Turret.
	/// </summary>
	public static void GetTurrets(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list)
	{
		getConstructions<Turret>(minSquareDistance, maxSquareDistance, ref list);
	}
}
