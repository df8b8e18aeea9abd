using UnityEngine;

/// <summary>
/// A weapon of the player. HideWeapon holds the player's weapons down while it is set.
/// </summary>
public class WeaponBehavior : MonoBehaviour
{
	public static bool HideWeapon;
}
