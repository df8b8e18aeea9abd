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
	// How high over it the button that activates it stands while the player is at it.
	public float ButtonHeight = 1.5f;

	private ThreeDimensionalButton button;

	public static List<SimpleConstruction> AllSimpleConstructions
	{
		get { return getAll<SimpleConstruction>(); }
	}

	protected override void Update()
	{
		base.Update();
		bool bButton = ActivationTime > 0 && !IsActivated && HasPlayerInside && HUD.Instance != null;
		if (bButton && button == null)
		{
			button = HUD.Instance.Register3DButton(HUD.ThreeDimensionalButtonTypes.DEFAULT, CachedTransform.position, ButtonHeight);
			button.Button.onClickAction = delegate { IsActivated = true; };
		}
		else if (!bButton && button != null)
		{
			if (HUD.Instance != null)
				HUD.Instance.Free3DButton(button);
			button = null;
		}
	}
}
