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

	// A weapon object for each weapon slot, holding the slot's weapon; the HUD's fire button
	// attacks with the weapon in hand.
	void Start()
	{
		InventorySlots slots = GameClient.player.InventorySlots;
		for (int i = 0; i < slots.WeaponsCount; i++)
			new GameObject("Weapon" + i).AddComponent<WeaponBehavior>().transform.parent = transform;
		slots.onSlotChanged += (slotID, oldItem, newItem) => refreshWeapons();
		refreshWeapons();
		if (HUD.Instance != null)
			HUD.Instance.FireButton.onPressAction = onFireButtonPress;
	}

	private void refreshWeapons()
	{
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).GetComponent<WeaponBehavior>().Weapon = GameClient.player.InventorySlots.GetWeapon(i);
	}

	private void onFireButtonPress(UICustomButton button, bool bPressed)
	{
		InventorySlots slots = GameClient.player.InventorySlots;
		WeaponItem weapon = slots.GetWeapon(slots.GetWeaponIndex());
		// The fishing rod fishes (FishingRod) instead.
		if (bPressed && weapon != null && weapon.WeaponType != WeaponItem.Types.FISHING_ROD)
			FPSPlayer.Instance.FindWeapon(weapon).Attack();
	}
}
