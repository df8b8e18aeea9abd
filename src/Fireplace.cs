using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fireplace: it burns while it has fuel.
/// </summary>
public class Fireplace : ConstructionData, ICampfireConstruction
{
	// Seconds of burning left.
	public float FuelTime;

	public static List<Fireplace> AllFireplaces
	{
		get { return getAll<Fireplace>(); }
	}

	public override bool IsActive
	{
		get { return FuelTime > 0f; }
	}

	public void AddFuel(float seconds)
	{
		FuelTime += seconds;
	}

	protected override void Update()
	{
		base.Update();
		FuelTime = Mathf.Max(FuelTime - Time.deltaTime, 0f);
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
