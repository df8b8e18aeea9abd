/*
 * Fumatory lookups that pass Fumatory as the type to the base's generic getConstructions and
 * getNearest, handing the caller's bActiveOnly flag straight through.
 */
using UnityEngine;

/// <summary>
/// A fumatory, for smoking food.
/// </summary>
public class Fumatory : ConstructionData
{
	public static void GetFumatories(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list)
	{
		getConstructions<Fumatory>(minSquareDistance, maxSquareDistance, ref list);
	}

	public static Fumatory GetNearest(Vector3 position, bool bActiveOnly, out float squareDistance)
	{
		return getNearest<Fumatory>(position, bActiveOnly, out squareDistance);
	}
}
