using Common;

/// <summary>
/// The items' identifiers by item ID, from the "ItemIdentifiers" data set.
/// </summary>
public class ItemIdentifiers : IdentifiersBase
{
	public static readonly ItemIdentifiers S = new ItemIdentifiers();

	private ItemIdentifiers() : base("ItemIdentifiers") { }
}
