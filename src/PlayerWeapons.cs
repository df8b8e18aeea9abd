using System.Collections;
using UnityEngine;

/// <summary>
/// The weapons the player's character holds: the one in hand (its index, 0: none) and the
/// switching to another, which takes SwitchTime seconds.
/// </summary>
public class PlayerWeapons : MonoBehaviour
{
	public int currentWeapon;
	public float SwitchTime = 0.3f;

	public IEnumerator SelectWeapon(int index)
	{
		yield return new WaitForSeconds(SwitchTime);
		currentWeapon = index;
	}
}
