using UnityEngine;

/// <summary>
/// A progress bar in the world over an object, turned to the player's camera, with the progress
/// and text its callback gives. A hidden one's object is inactive, and the HUD keeps it to show
/// again.
/// </summary>
public class ThreeDimensionalProgress : CachedMonoBehaviour
{
	public UILabel ProgressLabel;
	public UICustomProgressBar ProgressBar;

	public HUD.ProgressDataRequestDelegate ProgressRequestCallback;

	public bool Visible
	{
		get { return CachedGameObject.activeSelf; }
		set { CachedGameObject.SetActive(value); }
	}

	public void Initialize(Vector3 hostPosition, float yOffset)
	{
		CachedTransform.position = hostPosition + Vector3.up * yOffset;
	}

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

	private void LateUpdate()
	{
		if (FPSPlayer.Instance != null && FPSPlayer.Instance.mainCamera != null)
		{
			CachedTransform.rotation = FPSPlayer.Instance.mainCamera.transform.rotation;
		}
	}
}
