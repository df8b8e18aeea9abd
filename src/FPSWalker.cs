using UnityEngine;

/// <summary>
/// The player's walking component; crouched while the player crouches.
/// </summary>
public class FPSWalker : MonoBehaviour
{
	public bool crouched;
}
