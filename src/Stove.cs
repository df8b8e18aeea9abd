/*
 * Stove lookups that pass Stove as the type to the base's generic getConstructions and getNearest,
 * with the caller's bActiveOnly flag.
 */
using UnityEngine;

/// <summary>
/// A stove.
/// </summary>
public class Stove : ConstructionData
{
	public static void GetStoves(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list)
	{
		getConstructions<Stove>(minSquareDistance, maxSquareDistance, ref list);
	}

	public static Stove GetNearest(Vector3 position, bool bActiveOnly, out float squareDistance)
	{
		return getNearest<Stove>(position, bActiveOnly, out squareDistance);
	}
}
