/*
 * Pot still lookups that pass PotStill as the type to the base's generic getConstructions and
 * getNearest, handing the caller's bActiveOnly flag straight through.
 */
using UnityEngine;

/// <summary>
/// A pot still, for distilling.
/// </summary>
public class PotStill : ConstructionData
{
	public static void GetPotStills(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list)
	{
		getConstructions<PotStill>(minSquareDistance, maxSquareDistance, ref list);
	}

	public static PotStill GetNearest(Vector3 position, bool bActiveOnly, out float squareDistance)
	{
		return getNearest<PotStill>(position, bActiveOnly, out squareDistance);
	}
}
