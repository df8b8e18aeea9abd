using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A campfire: it burns while it has fuel.
/// </summary>
public class Campfire : ConstructionData, ICampfireConstruction
{
	// Seconds of burning left.
	public float FuelTime;

	public static List<Campfire> AllCampfires
	{
		get { return getAll<Campfire>(); }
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

	public static void GetCampfires(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list)
	{
		getConstructions<Campfire>(minSquareDistance, maxSquareDistance, ref list);
	}

	public static Campfire GetNearest(Vector3 position, bool bActiveOnly, out float squareDistance)
	{
		return getNearest<Campfire>(position, bActiveOnly, out squareDistance);
	}
}
