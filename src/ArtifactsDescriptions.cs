using System.Collections.Generic;

/// <summary>
/// The artifacts, which no shop sells, by item ID, from the "Artifacts" static data set.
/// </summary>
public class ArtifactsDescriptions
{
	public static readonly ArtifactsDescriptions S = new ArtifactsDescriptions();

	private Dictionary<int, Item> items = new Dictionary<int, Item>();

	// Columns: item ID.
	public void Load()
	{
		items.Clear();
		foreach (string[] row in StorageNames.ReadRows("Artifacts"))
		{
			int id = int.Parse(row[0]);
			items.Add(id, Item.Create(Item.Types.ARTIFACT, id, 1));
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
