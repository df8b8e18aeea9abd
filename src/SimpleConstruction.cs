using System.Collections.Generic;

/// <summary>
/// A construction built from the item of ItemID; one with an ActivationTime is activated by the
/// player's use of it.
/// </summary>
public class SimpleConstruction : ConstructionData
{
	public int ItemID;
	public double ActivationTime;
	public bool IsActivated;

	public static List<SimpleConstruction> AllSimpleConstructions
	{
		get { return getAll<SimpleConstruction>(); }
	}
}
