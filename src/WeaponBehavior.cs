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

	// An attack, unless the weapons are held down or this one is broken: a weapon that shoots
	// spends a round (with none left the HUD changes the weapon), each attack wears the weapon
	// and hits the mob aimed at, and the HUD's fire button cools down.
	public void Attack()
	{
		if (HideWeapon || Weapon.IsBroken || HUD.Instance == null)
			return;
		bool bShoots = !WeaponItem.IsMeleeWeapon(Weapon.WeaponType);
		Item ammo = bShoots ? Ammo : null;
		if (bShoots && (ammo == null || ammo.Amount == 0))
		{
			HUD.Instance.WeaponIsOutOfAmmo();
			return;
		}
		if (ammo != null && --ammo.Amount == 0)
			GameClient.player.Inventory.RemoveItem(ammo);
		else if (ammo != null && GameClient.player.Inventory.onChange != null)
			GameClient.player.Inventory.onChange();
		Weapon.Durability = Mathf.Max(Weapon.Durability - Weapon.WearPerAttack, 0f);
		HUD.Instance.SetAttackButtonCooldown(Weapon.AttackCooldown);
		// The mob that the player's camera looks at within the weapon's reach is hit: it is told
		// so and loses the weapon's damage.
		Transform aim = FPSPlayer.Instance.mainCamTransform;
		RaycastHit hit;
		if (Physics.Raycast(new Ray(aim.position, aim.forward), out hit, Weapon.Reach))
		{
			AI ai = hit.collider.GetComponent<AI>();
			if (ai != null)
				ai.OnHitByPlayer();
			BetterAI mob = hit.collider.GetComponent<BetterAI>();
			if (mob != null)
				mob.ApplyDamage(Weapon.Damage);
		}
	}
}
