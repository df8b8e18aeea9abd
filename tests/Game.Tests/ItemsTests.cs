/*
 * Exercises items and inventory slots on a Player built without a scene, with static item data
 * loaded from the Data folder next to the test binaries. Using items, cooldowns, choosing the
 * optimal remedy and selecting weapons are all called on the player directly. An inventory save is
 * read back into a new Inventory.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Items as the HUD's belt, weapon selector and status icons use them.
public class ItemsTests : EngineTest
{
	readonly Player player = new Player();

	public ItemsTests()
	{
		StaticDataManager.S.Load(Path.Combine(System.AppContext.BaseDirectory, "Data"));
		StaticDataManager.S.Parse();
		// Wired so that an equipped stack that is used up also leaves its slot, as checked below.
		player.Inventory.onEquippedItemRemoved = player.InventorySlots.RemoveItem;
	}

	[Fact]
	public void RemediesRecoverOnceTheirCooldownEndsAndTheOptimalOneIsUsed()
	{
		player.PlayerData.Satiation = 50f;
		player.Inventory.AddItem(Item.Create(Item.Types.REMEDY, 31, 2));
		Item food = player.Inventory.GetItemsByID(31)[0];
		Assert.True(player.AutoEquipItem(food));
		Assert.Same(food, player.InventorySlots.GetItemForSlot(20));
		player.UseItem(food, 1);
		// Satiation goes from 50 to 80 on the first use; the second call falls inside the cooldown
		// and uses nothing, so one food remains.
		player.UseItem(food, 1);    // in its cooldown
		Assert.Equal(80f, player.PlayerData.Satiation);
		Assert.Equal(1, food.Amount);
		// 101 frames of 0.02 seconds (about 2 s) end the cooldown, and after UpdateCooldowns item
		// 31 has no end time (-1).
		Engine.RunFrames(101, 0.02f);
		player.PlayerData.UpdateCooldowns();
		Assert.Equal(-1f, player.PlayerData.GetItemCooldownEndTime(31));
		player.UseItem(food, 1);
		Assert.Null(player.Inventory.GetItemsByID(31));
		Assert.Null(player.InventorySlots.GetItemForSlot(20));

		GameObject go = new GameObject("Player");
		go.AddComponent<FPSPlayer>().hitPoints = 50f;
		player.Inventory.AddItem(Item.Create(Item.Types.REMEDY, 30, 1));
		player.Inventory.AddItem(Item.Create(Item.Types.REMEDY, 32, 1));
		// From 50, a need of 20 ends at 75, so the item chosen gives 25. A need of 25 then uses
		// item 30 and health reaches 100.
		player.UseOptimalItem(Player.OptimalItemTypes.HEALTH_RECOVERY, 20f);
		Assert.Equal(75f, FPSPlayer.Instance.hitPoints);
		player.UseOptimalItem(Player.OptimalItemTypes.HEALTH_RECOVERY, 25f);
		Assert.Equal(100f, FPSPlayer.Instance.hitPoints);
		Assert.Null(player.Inventory.GetItemsByID(30));
	}

	[Fact]
	public void WeaponsAreSelectedByTheirSlotsAndKeepTheirStateThroughASave()
	{
		int changes = 0;
		player.InventorySlots.onWeaponIndexChanged += () => changes++;
		WeaponItem pistol = (WeaponItem)Item.Create(Item.Types.WEAPON, 1, 1);
		WeaponItem club = (WeaponItem)Item.Create(Item.Types.WEAPON, 10, 1);
		player.Inventory.AddItem(pistol);
		player.Inventory.AddItem(club);
		player.UseItem(pistol, 1);
		player.UseItem(club, 1);
		Assert.Equal(0, player.InventorySlots.GetWeaponIndex());
		Assert.Same(club, player.InventorySlots.GetWeapon(0));
		player.InventorySlots.SetWeapon(pistol);
		Assert.Same(pistol, player.InventorySlots.GetWeapon(player.InventorySlots.GetWeaponIndex()));
		player.InventorySlots.SetWeapon(null);
		Assert.Null(player.InventorySlots.GetWeapon(player.InventorySlots.GetWeaponIndex()));
		// The two SetWeapon calls bring the count of index changes to two, and selecting null
		// leaves the pistol equipped.
		Assert.Equal(2, changes);
		Assert.True(player.InventorySlots.IsItemEquipped(1));

		// With durability 0 the saved pistol loads as broken, and its type, title and slot 3 come
		// back.
		pistol.Durability = 0f;
		MemoryStream stream = new MemoryStream();
		player.Inventory.Save(new BinaryWriter(stream));
		stream.Position = 0;
		Inventory copy = new Inventory();
		copy.Load(new BinaryReader(stream));
		WeaponItem loaded = (WeaponItem)copy.GetItemsByID(1)[0];
		Assert.True(loaded.IsBroken);
		Assert.Equal(WeaponItem.Types.PISTOL, loaded.WeaponType);
		Assert.Equal("Pistol", loaded.Title);
		Assert.Equal(3, loaded.SlotID);
	}
}
