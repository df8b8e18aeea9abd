using System.Collections.Generic;

/// <summary>
/// A construction site: the recipe of the construction and the ingredients put into it so far
/// (one unit an item), taken out one by one when the site is cancelled. Building takes the
/// recipe's craft time once started, and can be paused.
/// </summary>
public class ConstructionPlaceholder
{
	public RecipeData Recipe;
	public bool IsCraftPaused;
	// Seconds built so far; below 0 before building starts.
	public float BuildProgress = -1f;

	private List<Item> items = new List<Item>();

	public ConstructionPlaceholder(RecipeData recipe)
	{
		Recipe = recipe;
	}

	public int RecipeID
	{
		get { return Recipe.ID; }
	}

	public int ItemID
	{
		get { return Recipe.ResultingItemID; }
	}

	public int ItemsCount
	{
		get { return items.Count; }
	}

	// Reading an item takes it out of the site: its one reader, the cancel of a site, hands each
	// item back to the inventory until the site is empty.
	public Item this[int index]
	{
		get
		{
			Item item = items[index];
			items.RemoveAt(index);
			return item;
		}
	}

	public void AddItem(Item item)
	{
		items.Add(item);
	}

	public int GetTotalAmount(int itemID)
	{
		int amount = 0;
		foreach (Item item in items)
		{
			if (item.ID == itemID)
				amount += item.Amount;
		}
		return amount;
	}

	public bool IsConstructionInProgress()
	{
		return BuildProgress >= 0f;
	}
}
