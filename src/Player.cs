using System;
using System.Collections.Generic;
using System.IO;
using Shared;

/// <summary>
/// The player's state in one game: data, statistics, inventory and slots, warehouse, tasks and
/// crafted items. GameClient holds the current one and saves it.
/// </summary>
public class Player
{
	public PlayerData PlayerData = new PlayerData();
	public AccountData Account = new AccountData();
	public PlayerStatistics PlayerStatistics = new PlayerStatistics();
	public Inventory Inventory = new Inventory();
	public InventorySlots InventorySlots = new InventorySlots();
	public Warehouse Warehouse = new Warehouse();
	public TasksManager tasksManager = new TasksManager();
	// The items being crafted, by recipe.
	public Dictionary<int, BetterList<CraftedItemData>> CraftedItemsMap = new Dictionary<int, BetterList<CraftedItemData>>();

	// Items the player holds apart from the inventory, dropped when the player is discarded.
	public List<Item> SpecialObjects = new List<Item>();

	// The location the player was last loaded in.
	public int LoadedLocationID = -1;

	public void SaveSpecialObjects(BinaryWriter writer)
	{
		Item.SaveItems(writer, SpecialObjects);
	}

	public void LoadSpecialObjects(BinaryReader reader)
	{
		Item.LoadItems(reader, SpecialObjects);
	}

	public void DropSpecialObjects()
	{
		SpecialObjects.Clear();
	}

	/// <summary>
	/// Called on each load: the player is in the given location, and a player without the default
	/// backpack gets it.
	/// </summary>
	public void GivePlayerDefaultItems(int locationID)
	{
		LoadedLocationID = locationID;
		foreach (Item item in Inventory.GetItemsByType(Item.Types.BACKPACK))
		{
			if (((BackpackItem)item).IsDefault)
				return;
		}
		BackpackItem backpack = (BackpackItem)Item.Create(Item.Types.BACKPACK, PlayerData.DefaultBackpackID, 1);
		backpack.IsDefault = true;
		Inventory.AddItem(backpack);
	}

	public void RemoveExpiredItems()
	{
		DateTime now = ServerTime.S.DateTime;
		for (int i = Inventory.ItemsCount - 1; i >= 0; i--)
		{
			Item item = Inventory[i];
			if (item.Expires && item.ExpirationTime <= now)
				Inventory.RemoveItem(item);
		}
	}

	/// <summary>
	/// Brings a dead player back with full health, counting the death in the story modes; with
	/// bDropItems the player also loses what it carries.
	/// </summary>
	public void RestartGame(bool bDropItems)
	{
		PlayerData.SavedHitPoints = PlayerData.MaxHealth;
		if (GlobalPlayerData.S.CurrentGameMode == GameModes.STORY)
			GlobalPlayerData.S.Story1ModeCurrentDeathsCount++;
		else if (GlobalPlayerData.S.CurrentGameMode == GameModes.STORY2)
			GlobalPlayerData.S.Story2ModeCurrentDeathsCount++;
		if (bDropItems)
		{
			DropSpecialObjects();
			while (Inventory.ItemsCount > 0)
				Inventory.RemoveItem(Inventory[0]);
		}
	}
}
