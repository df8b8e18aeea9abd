/// <summary>
/// The textures of a weapon button, by index.
/// </summary>
public enum UIWeaponButtonTexturesIndex
{
	MAIN_ICON
}
