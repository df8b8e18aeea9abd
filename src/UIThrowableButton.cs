/// <summary>
/// A HUD button of a throwable (the current one and the list to choose from): its icon and how
/// many the player has.
/// </summary>
public class UIThrowableButton : UICustomButton
{
	private Item currentItem;

	public Item CurrentItem
	{
		get { return currentItem; }
		set
		{
			currentItem = value;
			Refresh();
		}
	}

	public void Refresh()
	{
		UITexture icon = GetTexture((int)UIThrowableButtonsTexturesIndex.FIRE_ICON);
		UILabel amount = GetLabel((int)UIThrowableButtonsLabelsIndex.BULLET_QUANTITY);
		icon.Visible = amount.Visible = currentItem != null;
		if (currentItem == null)
			return;
		DynamicIconSubFolder = "Items";
		DynamicIcon = currentItem.IconName;
		UI.LoadDynamicTexture(icon, "/Items/" + DynamicIcon);
		amount.text = GameClient.player.Inventory.GetTotalAmount(currentItem.ID).ToString();
	}
}
