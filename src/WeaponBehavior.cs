using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A weapon of the player. HideWeapon holds the player's weapons down while it is set.
/// </summary>
public class WeaponBehavior : MonoBehaviour
{
	public static bool HideWeapon;

	// The weapon item this is, and the stack of ammo it takes (null: none).
	public WeaponItem Weapon;

	public Item Ammo
	{
		get
		{
			List<Item> stacks = GameClient.player.Inventory.GetItems(Item.Types.AMMO, (int)Weapon.WeaponType);
			return stacks.Find((stack) => stack.Amount > 0) ?? (stacks.Count > 0 ? stacks[0] : null);
		}
	}
}
