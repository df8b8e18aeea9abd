/// <summary>
/// The labels of a weapon button, by index.
/// </summary>
public enum UIWeaponButtonLabelsIndex
{
	BULLET_QUANTITY,
	IS_EQUIPPED_UI_TEXT,
	WEAPON_NAME
}
