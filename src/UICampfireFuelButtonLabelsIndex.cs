/// <summary>
/// The labels of a campfire fuel button, by index.
/// </summary>
public enum UICampfireFuelButtonLabelsIndex
{
	ITEM_NAME,
	ITEM_QUANTITY
}
