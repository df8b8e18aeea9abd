/// <summary>
/// A trap.
/// </summary>
public class TrapTrigger : ConstructionData
{
	/// <summary>
	/// Hands the bounds and the caller's list to the base's getConstructions, typed TrapTrigger.
	/// </summary>
	public static void GetTraps(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list)
	{
		getConstructions<TrapTrigger>(minSquareDistance, maxSquareDistance, ref list);
	}
}
