using UnityEngine;

/// <summary>
/// What the HUD shows in the world over an object (a label, clock, progress bar or button): it
/// stands over its host, turned to the player's camera unless AllowLookAt is off. A hidden one's
/// object is inactive, and the HUD keeps it to show again.
/// </summary>
public class ThreeDimensionalObject : CachedMonoBehaviour
{
	public bool AllowLookAt = true;

	public bool Visible
	{
		get { return CachedGameObject.activeSelf; }
		set { CachedGameObject.SetActive(value); }
	}

	public virtual void Initialize(Vector3 hostPosition, float yOffset)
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
