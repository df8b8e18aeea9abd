using System.Collections.Generic;

/// <summary>
/// The artifacts, which no shop sells, by item ID, from the "Artifacts" static data set.
/// </summary>
public class ArtifactsDescriptions
{
	public static readonly ArtifactsDescriptions S = new ArtifactsDescriptions();

	private Dictionary<int, Item> items = new Dictionary<int, Item>();

	// Columns: item ID, title, icon.
	public void Load()
	{
		items.Clear();
		foreach (string[] row in StorageNames.ReadRows("Artifacts"))
		{
			Item item = Item.Create(Item.Types.ARTIFACT, int.Parse(row[0]), 1);
			item.Title = row[1];
			item.IconName = row[2];
			items.Add(item.ID, item);
		}
	}

	// Null for an ID that is no artifact's.
	public Item GetItemByID(int id)
	{
		Item item;
		items.TryGetValue(id, out item);
		return item;
	}
}
