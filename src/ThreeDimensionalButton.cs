/// <summary>
/// A button in the world over an object, turned to the player's camera unless AllowLookAt is off.
/// A hidden one's object is inactive, and the HUD keeps it by its type to show again.
/// </summary>
public class ThreeDimensionalButton : ThreeDimensionalObject
{
	public UICustomButton Button;

	public HUD.ThreeDimensionalButtonTypes Type;
}
