using System.Collections.Generic;

/// <summary>
/// A sanctuary, built from the item of ItemID; an improved one also shelters from outbursts.
/// </summary>
public class Sanctuary : ConstructionData
{
	public int ItemID;
	public bool OffersSurgeProtection;

	public static List<Sanctuary> AllSanctuaries
	{
		get { return getAll<Sanctuary>(); }
	}

	public bool IsPlayerInside
	{
		get { return HasPlayerInside; }
	}

	public static void GetSanctuaries(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list)
	{
		getConstructions<Sanctuary>(minSquareDistance, maxSquareDistance, ref list);
	}
}
