/*
 * Workbench lookups that pass Workbench as the type to the base's generic getConstructions and
 * getNearest; GetNearest always passes false for the active-only flag.
 */
using UnityEngine;

/// <summary>
/// A workbench.
/// </summary>
public class Workbench : ConstructionData
{
	public static void GetWorkbenches(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list)
	{
		getConstructions<Workbench>(minSquareDistance, maxSquareDistance, ref list);
	}

	public static Workbench GetNearest(Vector3 position, out float squareDistance)
	{
		return getNearest<Workbench>(position, false, out squareDistance);
	}
}
