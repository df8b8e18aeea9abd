/*
 * Fireplace lookups that pass Fireplace as the type to the base's generic getAll, getConstructions
 * and getNearest. AllFireplaces calls getAll on every read, and GetNearest hands the caller's
 * bActiveOnly flag straight through.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fireplace: it burns while it has fuel.
/// </summary>
public class Fireplace : CampfireConstruction
{
	public static List<Fireplace> AllFireplaces
	{
		get { return getAll<Fireplace>(); }
	}

	public static void GetFireplaces(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list)
	{
		getConstructions<Fireplace>(minSquareDistance, maxSquareDistance, ref list);
	}

	public static Fireplace GetNearest(Vector3 position, bool bActiveOnly, out float squareDistance)
	{
		return getNearest<Fireplace>(position, bActiveOnly, out squareDistance);
	}
}
