using UnityEngine;

/// <summary>
/// A clock in the world over an object, turned to the player's camera, with the time its callback
/// gives. A hidden one's object is inactive, and the HUD keeps it to show again.
/// </summary>
public class ThreeDimensionalClock : CachedMonoBehaviour
{
	public UILabel TimeLabel;

	public HUD.TimeRequestDelegate TimeRequestCallback;

	public bool Visible
	{
		get { return CachedGameObject.activeSelf; }
		set { CachedGameObject.SetActive(value); }
	}

	public void Initialize(Vector3 hostPosition, float yOffset)
	{
		CachedTransform.position = hostPosition + Vector3.up * yOffset;
	}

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

	private void LateUpdate()
	{
		if (FPSPlayer.Instance != null && FPSPlayer.Instance.mainCamera != null)
		{
			CachedTransform.rotation = FPSPlayer.Instance.mainCamera.transform.rotation;
		}
	}
}
