using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A campfire: it burns while it has fuel.
/// </summary>
public class Campfire : ConstructionData, ICampfireConstruction
{
	// Seconds of burning left.
	public float FuelTime;
	// How high over it the clock of its fuel time left stands while it burns.
	public float ClockHeight = 1.5f;

	private ThreeDimensionalClock clock;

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
		if (HUD.Instance != null)
			HUD.Instance.Show3DLabel(CachedTransform.position, ClockHeight, "+" + ThreeDimensionalLabel.TimeToString(seconds), UIColors.Instance.ItemPickupMessageColor);
	}

	protected override void Update()
	{
		base.Update();
		FuelTime = Mathf.Max(FuelTime - Time.deltaTime, 0f);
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
