/// <summary>
/// The player's inventory: the items carried, a line each with the amount.
/// </summary>
public class InventoryWindow : UIWindow
{
	public UILabel HeaderLabel;
	public UILabel ItemsLabel;
	public UICustomButton CloseButton;

	private void Start()
	{
		HeaderLabel.text = Locale.Instance.Get("UI/Inventory/Header");
		Inventory inventory = GameClient.player.Inventory;
		for (int i = 0; i < inventory.ItemsCount; i++)
			ItemsLabel.text += inventory[i].Title + " x" + inventory[i].Amount + "\n";
		CloseButton.onClickAction = delegate { Close(AnimationTypes.TOP); };
	}
}
