using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A campfire: it burns while it has fuel, with the clock of its fuel time left over it.
/// </summary>
public class Campfire : CampfireConstruction
{
	// How high over it the clock of its fuel time left stands while it burns.
	public float ClockHeight = 1.5f;

	private ThreeDimensionalClock clock;

	public static List<Campfire> AllCampfires
	{
		get { return getAll<Campfire>(); }
	}

	public override void AddFuel(float seconds)
	{
		base.AddFuel(seconds);
		if (HUD.Instance != null)
			HUD.Instance.Show3DLabel(CachedTransform.position, ClockHeight, "+" + ThreeDimensionalLabel.TimeToString(seconds), UIColors.Instance.ItemPickupMessageColor);
	}

	protected override void Update()
	{
		base.Update();
		if (IsActive && clock == null && HUD.Instance != null)
			clock = HUD.Instance.Register3DClock(CachedTransform.position, ClockHeight, Color.white, () => FuelTime);
		else if (!IsActive && clock != null)
		{
			if (HUD.Instance != null)
				HUD.Instance.FreeStatic3DClock(clock);
			clock = null;
		}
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
