using UnityEngine;

/// <summary>
/// Something the HUD can show as a target with its health bar above it.
/// </summary>
public interface IUITarget
{
	Transform GetTransform();

	// The bar's height above the target's position.
	float GetHeightOffset();

	// True when the target's time on the HUD runs in real time rather than game time.
	bool IsRealTime();

	HUD.ProgressData ProgressDataCallback();
}
