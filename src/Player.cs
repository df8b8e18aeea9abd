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
			{
				// The HUD puts another stack of the item in its belt slot first.
				if (HUD.Instance != null)
					HUD.Instance.OnBeforeItemExpiration(item);
				Inventory.RemoveItem(item);
			}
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

	public enum OptimalItemTypes
	{
		HEALTH_RECOVERY,
		SATIATION_RECOVERY,
		MORALE_RECOVERY,
		VIRUS_RECOVERY
	}

	private static readonly int[] BeltSlots = { 20, 21, 22, 23, 24, 25, 26 };

	/// <summary>
	/// Uses amount of the item: a remedy out of its cooldown recovers what it recovers, fuel near a
	/// campfire burns in it (firewood is kept elsewhere), a book is read, an artifact or a piece of
	/// equipment is equipped; what is used up leaves the inventory.
	/// </summary>
	public void UseItem(Item item, int amount)
	{
		RemedyItem remedy = item as RemedyItem;
		float thermalPower = item is FirewoodItem ? ((FirewoodItem)item).RealThermalPower : item is WeaponItem ? ((WeaponItem)item).RealThermalPower : 0f;
		float distance;
		if (remedy != null)
		{
			if (PlayerData.GetItemCooldownEndTime(item.ID) >= 0f)
				return;
			float value = remedy.EffectValue * amount;
			if (remedy.Effect == OptimalItemTypes.HEALTH_RECOVERY && FPSPlayer.Instance != null)
				FPSPlayer.Instance.hitPoints = Math.Min(FPSPlayer.Instance.hitPoints + value, PlayerData.MaxHealth);
			else if (remedy.Effect == OptimalItemTypes.SATIATION_RECOVERY)
				PlayerData.Satiation = Math.Min(PlayerData.Satiation + value, 100f);
			else if (remedy.Effect == OptimalItemTypes.MORALE_RECOVERY)
				PlayerData.Morale = Math.Min(PlayerData.Morale + value, 100f);
			else if (remedy.Effect == OptimalItemTypes.VIRUS_RECOVERY)
				PlayerData.RadiationLevel = Math.Max(PlayerData.RadiationLevel - value, 0f);
			PlayerData.ItemCooldownEndTimes[item.ID] = UnityEngine.Time.time + remedy.CooldownTime;
			// The HUD's icon of what the remedy recovers pops.
			if (HUD.Instance != null && remedy.Effect == OptimalItemTypes.HEALTH_RECOVERY)
				HUD.Instance.PlayCriticalHealthChangeAnimation();
			else if (HUD.Instance != null && remedy.Effect == OptimalItemTypes.SATIATION_RECOVERY)
				HUD.Instance.PlayCriticalSatiationChangeAnimation();
			else if (HUD.Instance != null && remedy.Effect == OptimalItemTypes.MORALE_RECOVERY)
				HUD.Instance.PlayCriticalMoraleChangeAnimation();
		}
		else if (thermalPower > 0f && PlayerData.IsAroundCamp)
			PlayerData.GetClosestCampfire(FPSPlayer.Instance.CachedTransform.position, false, out distance).AddFuel(thermalPower * amount);
		else if (item.Type == Item.Types.FIREWOOD)
			return;
		else if (item.Type == Item.Types.BOOK)
		{
			((BookItem)item).IsRead = true;
			amount = 0;
		}
		else if (item.Type == Item.Types.ARTIFACT)
		{
			AutoEquipArtifact(item.ID, false);
			return;
		}
		else if (item.EquipmentType != Item.EquipmentTypes.NONE)
		{
			AutoEquipItem(item);
			return;
		}
		int used;
		PlayerStatistics.UsedItems.TryGetValue(item.ID, out used);
		PlayerStatistics.UsedItems[item.ID] = used + amount;
		item.Amount = Math.Max(item.Amount - amount, 0);
		if (item.Amount == 0)
			Inventory.RemoveItem(item);
		else if (Inventory.onChange != null)
			Inventory.onChange();
	}

	// Uses the remedy of the kind that recovers the least of those recovering at least
	// valueToRecover, else the one recovering the most.
	public void UseOptimalItem(OptimalItemTypes type, float valueToRecover)
	{
		RemedyItem optimal = null;
		foreach (Item item in Inventory.GetItemsByType(Item.Types.REMEDY))
		{
			RemedyItem remedy = (RemedyItem)item;
			if (remedy.Effect != type || PlayerData.GetItemCooldownEndTime(remedy.ID) >= 0f)
				continue;
			if (optimal == null || (optimal.EffectValue < valueToRecover ? remedy.EffectValue > optimal.EffectValue : remedy.EffectValue >= valueToRecover && remedy.EffectValue < optimal.EffectValue))
				optimal = remedy;
		}
		if (optimal != null)
			UseItem(optimal, 1);
	}

	// Equips the item in the slot, else in the slot of its equipment, else (a remedy or a
	// throwable) in the first free belt slot. Returns whether it was equipped.
	public bool AutoEquipItem(Item item, int slotID = 0)
	{
		if (slotID <= 0)
			slotID = InventorySlots.GetSlotID(item.EquipmentType);
		if (slotID <= 0 && (item.Type == Item.Types.REMEDY || item.Type == Item.Types.THROWABLE))
			slotID = Array.Find(BeltSlots, (slot) => InventorySlots.GetItemForSlot(slot) == null);
		if (slotID <= 0)
			return false;
		InventorySlots.InsertItem(item, slotID, true);
		return true;
	}

	// Puts an unequipped artifact of the ID into the first free open artifact slot (40 and up: one,
	// and one more for each that the worn helmet, vest and backpack open); with bReplace into the
	// first one when none is free. Returns whether it was equipped.
	public bool AutoEquipArtifact(int itemID, bool bReplace)
	{
		List<Item> artifacts = Inventory.GetItemsByID(itemID);
		Item artifact = artifacts != null ? artifacts.Find((item) => item.SlotID <= 0) : null;
		if (artifact == null)
			return false;
		int openSlots = 1;
		foreach (Item.EquipmentTypes equipment in new[] { Item.EquipmentTypes.HELMET, Item.EquipmentTypes.VEST, Item.EquipmentTypes.BACKPACK })
		{
			Item worn = InventorySlots.GetItemForSlot(equipment);
			openSlots += worn is ArmorItem ? ((ArmorItem)worn).AdditionalArtifactSlots : worn is BackpackItem ? ((BackpackItem)worn).AdditionalArtifactSlots : 0;
		}
		for (int slotID = 40; slotID < 40 + openSlots; slotID++)
		{
			if (InventorySlots.GetItemForSlot(slotID) == null)
				return AutoEquipItem(artifact, slotID);
		}
		return bReplace && AutoEquipItem(artifact, 40);
	}

	// A recipe opened by quests is open once the player has taken one of them.
	public bool CanPlayerAccessRecipe(RecipeData recipe)
	{
		return recipe != null && (recipe.LinkedQuestIDs.Count == 0 || tasksManager.QuestTasks.Exists((quest) => recipe.LinkedQuestIDs.Contains(quest.ID)));
	}

	// Open to the player, of the player's level, and, when blocking, while no other craft blocks.
	public bool CanRecipeBeCrafted(RecipeData recipe)
	{
		Item item = ShopsManager.S.GetAnyShopItem(recipe.ResultingItemID);
		return CanPlayerAccessRecipe(recipe) && (item == null || item.ShopInfo == null || item.ShopInfo.RequiredLevel <= PlayerData.Level) &&
			(!recipe.IsBlockingCraft || recipe.Type == RecipeData.Types.CONSTRUCTION || (CraftController.Instance == null && QTEController.Instance == null));
	}

	// Whether the player has the recipe's ingredients and, for an item, its price;
	// bRequiresCollectibles tells whether the recipe needs any ingredient.
	public bool DoesPlayerHaveEnoughCollectiblesForPurchase(Item item, RecipeData recipe, out bool bRequiresCollectibles)
	{
		bRequiresCollectibles = recipe != null && recipe.RequiredIngredientsMap.Count > 0;
		if (item != null && item.ShopInfo != null && Account.SoftCurrency < item.ShopInfo.Price)
			return false;
		if (recipe != null)
		{
			foreach (KeyValuePair<int, int> ingredient in recipe.RequiredIngredientsMap)
			{
				if (Inventory.GetTotalAmount(ingredient.Key) < ingredient.Value)
					return false;
			}
		}
		return true;
	}

	// The station a recipe of the type needs, or null.
	private static Type getRequiredConstruction(RecipeData.Types type)
	{
		switch (type)
		{
			case RecipeData.Types.CAMPFIRE: return typeof(Campfire);
			case RecipeData.Types.FIREPLACE: return typeof(Fireplace);
			case RecipeData.Types.STOVE: return typeof(Stove);
			case RecipeData.Types.FUMATORY: return typeof(Fumatory);
			case RecipeData.Types.POT_STILL: return typeof(PotStill);
			case RecipeData.Types.ANVIL: return typeof(Anvil);
			case RecipeData.Types.WORKBENCH: return typeof(Workbench);
			case RecipeData.Types.METAL_WORKBENCH: return typeof(MetalWorkbench);
		}
		return null;
	}

	public bool HasPlayerBuiltRequiredConstruction(RecipeData recipe, bool bActiveOnly)
	{
		Type construction = getRequiredConstruction(recipe.Type);
		float distance;
		return construction == null || ConstructionData.GetNearest(construction, UnityEngine.Vector3.zero, bActiveOnly, out distance) != null;
	}

	public bool IsPlayerNearRequiredConstruction(RecipeData recipe)
	{
		Type construction = getRequiredConstruction(recipe.Type);
		return construction == null || ConstructionData.IsPlayerNear(construction);
	}

	// Takes up to amount of the item from the inventory, lowering amount by what was taken, and
	// adds the taken stacks to takenItems.
	public void TakePlayerItems(int itemID, ref BetterList<Item> takenItems, ref int amount)
	{
		List<Item> stacks = Inventory.GetItemsByID(itemID);
		for (int i = 0; stacks != null && i < stacks.Count && amount > 0; i++)
		{
			Item taken = stacks[i].Clone();
			taken.Amount = Math.Min(stacks[i].Amount, amount);
			taken.SlotID = 0;
			takenItems.Add(taken);
			amount -= taken.Amount;
			stacks[i].Amount -= taken.Amount;
			if (stacks[i].Amount == 0)
				Inventory.RemoveItem(stacks[i]);
		}
		if (Inventory.onChange != null)
			Inventory.onChange();
	}

	/// <summary>
	/// Buys amount of the item: for each, pays its price and gives the recipe's ingredients (both
	/// skipped with bNoCraftLimits); a recipe with a craft time starts crafting it (at the nearest
	/// station the recipe needs), else the item is given at once. When the player can't, nothing
	/// more is bought and bClearIngredients is set.
	/// </summary>
	public void BuyItem(ShopData shop, Item item, RecipeData recipe, int amount, ref bool bClearIngredients, bool bNoCraftLimits)
	{
		BetterList<Item> taken = new BetterList<Item>();
		for (int i = 0; i < amount; i++)
		{
			bool bRequiresCollectibles;
			if (!bNoCraftLimits && ((recipe != null && !CanRecipeBeCrafted(recipe)) || !DoesPlayerHaveEnoughCollectiblesForPurchase(item, recipe, out bRequiresCollectibles)))
			{
				bClearIngredients = true;
				return;
			}
			if (!bNoCraftLimits && item.ShopInfo != null)
				Account.SoftCurrency -= item.ShopInfo.Price;
			if (!bNoCraftLimits && recipe != null)
			{
				foreach (KeyValuePair<int, int> ingredient in recipe.RequiredIngredientsMap)
				{
					int needed = ingredient.Value;
					TakePlayerItems(ingredient.Key, ref taken, ref needed);
				}
			}
			if (recipe == null || recipe.ActualCraftTime <= 0f)
			{
				Inventory.AddItem(Item.Create(item.Type, item.ID, 1));
				continue;
			}
			BetterList<CraftedItemData> crafts;
			if (!CraftedItemsMap.TryGetValue(recipe.ID, out crafts))
				CraftedItemsMap.Add(recipe.ID, crafts = new BetterList<CraftedItemData>());
			CraftedItemData craft = new CraftedItemData { RecipeID = recipe.ID, ItemID = item.ID, CraftStartTime = UnityEngine.Time.time };
			Type station = getRequiredConstruction(recipe.Type);
			float distance;
			if (station != null && !recipe.IsBlockingCraft && FPSPlayer.Instance != null)
				craft.NearestLinkedEntityPosition = ConstructionData.GetNearest(station, FPSPlayer.Instance.CachedTransform.position, false, out distance).CachedTransform.position;
			crafts.Add(craft);
		}
	}

	// Gives the items of the finished crafts that match, and drops those crafts.
	public void CompleteCrafts(Predicate<CraftedItemData> match)
	{
		foreach (int recipeID in new List<int>(CraftedItemsMap.Keys))
		{
			BetterList<CraftedItemData> crafts = CraftedItemsMap[recipeID];
			RecipeData recipe = RecipesManager.S[recipeID];
			for (int i = crafts.size - 1; i >= 0; i--)
			{
				CraftedItemData craft = crafts[i];
				if (!match(craft) || UnityEngine.Time.time < craft.CraftStartTime + recipe.ActualCraftTime)
					continue;
				crafts.RemoveAt(i);
				Inventory.AddItem(Item.Create(ShopsManager.S.GetAnyShopItem(craft.ItemID).Type, craft.ItemID, 1));
			}
			if (crafts.size == 0)
				CraftedItemsMap.Remove(recipeID);
		}
	}

	// Drops the recipe's crafts and gives their ingredients back.
	public void CancelItemCraft(int recipeID)
	{
		BetterList<CraftedItemData> crafts;
		if (!CraftedItemsMap.TryGetValue(recipeID, out crafts))
			return;
		CraftedItemsMap.Remove(recipeID);
		foreach (KeyValuePair<int, int> ingredient in RecipesManager.S[recipeID].RequiredIngredientsMap)
		{
			Item item = ShopsManager.S.GetAnyShopItem(ingredient.Key);
			Inventory.AddItem(Item.Create(item.Type, item.ID, ingredient.Value * crafts.size));
		}
	}

	// Starts placing a site for the construction recipe; with bCheckRequirements only when the
	// player may build it there. Returns whether the placing started.
	public bool BuildConstructionPlaceholder(Item item, RecipeData recipe, bool bCheckRequirements = false)
	{
		if (CraftController.Instance != null || (bCheckRequirements && (!CanPlayerAccessRecipe(recipe) || !IsPlayerNearRequiredConstruction(recipe))))
			return false;
		PlaceholderPlacementController.AddToScene(recipe);
		return true;
	}

	// Starts (or resumes) building the site, which has its ingredients.
	public void StartBuildingConstruction(ConstructionPlaceholder placeholder, Item item, RecipeData recipe)
	{
		placeholder.BuildProgress = Math.Max(placeholder.BuildProgress, 0f);
		placeholder.IsCraftPaused = false;
		CraftController.AddToScene(recipe, placeholder);
	}
}
