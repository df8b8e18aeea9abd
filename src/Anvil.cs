/*
 * Anvil lookups passing Anvil as the type to the base's generic getConstructions and getNearest;
 * GetNearest always passes false for the active-only flag.
 */
using UnityEngine;

/// <summary>
/// An anvil.
/// </summary>
public class Anvil : ConstructionData
{
	public static void GetAnvils(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list)
	{
		getConstructions<Anvil>(minSquareDistance, maxSquareDistance, ref list);
	}

	public static Anvil GetNearest(Vector3 position, out float squareDistance)
	{
		return getNearest<Anvil>(position, false, out squareDistance);
	}
}
