/// <summary>
/// A clock in the world over an object, turned to the player's camera, with the time its callback
/// gives. A hidden one's object is inactive, and the HUD keeps it to show again.
/// </summary>
public class ThreeDimensionalClock : ThreeDimensionalObject
{
	public UILabel TimeLabel;

	public HUD.TimeRequestDelegate TimeRequestCallback;

	public void UpdateTime()
	{
		TimeLabel.text = ThreeDimensionalLabel.TimeToString(TimeRequestCallback());
	}

	private void Update()
	{
		if (TimeRequestCallback != null)
		{
			UpdateTime();
		}
	}
}
