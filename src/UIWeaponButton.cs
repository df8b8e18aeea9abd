/// <summary>
/// A HUD button of a weapon (the fire button, the weapon selector and its list): the weapon's icon
/// and name, whether it is broken, and the ammo the player has for it.
/// </summary>
public class UIWeaponButton : UICustomButton
{
	public enum SpriteIndexes
	{
		BACKGROUND,
		COOLDOWN
	}

	public bool IsBroken;
	public bool ShowBulletsCount = true;

	private WeaponItem currentWeapon;

	public WeaponItem CurrentWeapon
	{
		get { return currentWeapon; }
		set
		{
			currentWeapon = value;
			DynamicIconSubFolder = "Items";
			DynamicIcon = value != null ? value.IconName : "unarmed_weapon";
			UI.LoadDynamicTexture(GetTexture((int)UIWeaponButtonTexturesIndex.MAIN_ICON), "/Items/" + DynamicIcon);
		}
	}

	public string SecondaryOverlayText
	{
		get { return GetLabel((int)UIWeaponButtonLabelsIndex.WEAPON_NAME).text; }
		set { GetLabel((int)UIWeaponButtonLabelsIndex.WEAPON_NAME).text = value; }
	}

	// The bullets label shows the ammo the player has for a weapon that shoots.
	public void UpdateAmmo()
	{
		UILabel bullets = GetLabel((int)UIWeaponButtonLabelsIndex.BULLET_QUANTITY);
		bullets.Visible = ShowBulletsCount && currentWeapon != null && !WeaponItem.IsMeleeWeapon(currentWeapon.WeaponType);
		if (!bullets.Visible)
			return;
		int amount = 0;
		foreach (Item ammo in GameClient.player.Inventory.GetItems(Item.Types.AMMO, (int)currentWeapon.WeaponType))
			amount += ammo.Amount;
		bullets.text = amount.ToString();
	}
}
