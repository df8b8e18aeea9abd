/// <summary>
/// A progress bar in the world over an object, turned to the player's camera, with the progress
/// and text its callback gives. A hidden one's object is inactive, and the HUD keeps it to show
/// again.
/// </summary>
public class ThreeDimensionalProgress : ThreeDimensionalObject
{
	public UILabel ProgressLabel;
	public UICustomProgressBar ProgressBar;

	public HUD.ProgressDataRequestDelegate ProgressRequestCallback;

	public void UpdateProgress()
	{
		HUD.ProgressData data = ProgressRequestCallback();
		ProgressLabel.text = data.ProgressString;
		ProgressBar.SetProgress(data.ProgressFactor);
	}

	private void Update()
	{
		if (ProgressRequestCallback != null)
		{
			UpdateProgress();
		}
	}
}
