using UnityEngine;

/// <summary>
/// A fire the player puts fuel into (a campfire or a fireplace): it burns while it has fuel.
/// </summary>
public abstract class CampfireConstruction : ConstructionData, ICampfireConstruction
{
	// Seconds of burning left.
	public float FuelTime;

	public override bool IsActive
	{
		get { return FuelTime > 0f; }
	}

	public virtual void AddFuel(float seconds)
	{
		FuelTime += seconds;
	}

	protected override void Update()
	{
		base.Update();
		FuelTime = Mathf.Max(FuelTime - Time.deltaTime, 0f);
	}
}
