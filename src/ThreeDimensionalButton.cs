using UnityEngine;

/// <summary>
/// A button in the world over an object, turned to the player's camera unless AllowLookAt is off.
/// A hidden one's object is inactive, and the HUD keeps it by its type to show again.
/// </summary>
public class ThreeDimensionalButton : CachedMonoBehaviour
{
	public UICustomButton Button;

	public HUD.ThreeDimensionalButtonTypes Type;
	public bool AllowLookAt = true;

	public bool Visible
	{
		get { return CachedGameObject.activeSelf; }
		set { CachedGameObject.SetActive(value); }
	}

	public void Initialize(Vector3 hostPosition, float yOffset)
	{
		CachedTransform.position = hostPosition + Vector3.up * yOffset;
	}

	private void LateUpdate()
	{
		if (AllowLookAt && FPSPlayer.Instance != null && FPSPlayer.Instance.mainCamera != null)
		{
			CachedTransform.rotation = FPSPlayer.Instance.mainCamera.transform.rotation;
		}
	}
}
