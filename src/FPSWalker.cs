using UnityEngine;

/// <summary>
/// The player's walking component; crouched while the player crouches.
/// </summary>
public class FPSWalker : MonoBehaviour
{
	public bool crouched;

	// The HUD's crouch button crouches the player while it is checked.
	void Start()
	{
		if (HUD.Instance != null)
			HUD.Instance.CrouchButton.onCheckAction = (button) => crouched = button.IsChecked;
	}
}
