using System;
using System.Collections.Generic;

/// <summary>
/// The slots (IDs from 1) the player's items are equipped in; an item keeps its slot's ID.
/// </summary>
public class InventorySlots
{
	private Dictionary<int, Item> slots = new Dictionary<int, Item>();

	// Slot ID, the item that was there and the item now there.
	public Action<int, Item, Item> onSlotChanged;
	// Called when another weapon slot is selected.
	public Action onWeaponIndexChanged;

	// The weapon slots in their selection order: melee, secondary, primary, tool.
	private static readonly int[] WeaponSlots = { 5, 3, 6, 7 };
	private int weaponIndex = 0;

	public int WeaponsCount
	{
		get { return WeaponSlots.Length; }
	}

	public int GetSlotID(Item.EquipmentTypes equipmentType)
	{
		switch (equipmentType)
		{
			case Item.EquipmentTypes.HELMET: return 1;
			case Item.EquipmentTypes.SECONDARY_WEAPON: return 3;
			case Item.EquipmentTypes.VEST: return 4;
			case Item.EquipmentTypes.MELEE_WEAPON: return 5;
			case Item.EquipmentTypes.PRIMARY_WEAPON: return 6;
			case Item.EquipmentTypes.TOOL: return 7;
			case Item.EquipmentTypes.BACKPACK: return 12;
		}
		return 0;
	}

	public Item GetItemForSlot(int slotID)
	{
		return getSlotItem(slotID);
	}

	public Item GetItemForSlot(Item.EquipmentTypes equipmentType)
	{
		return getSlotItem(GetSlotID(equipmentType));
	}

	public bool IsItemEquipped(int itemID)
	{
		foreach (Item item in slots.Values)
		{
			if (item.ID == itemID)
				return true;
		}
		return false;
	}

	public int GetWeaponIndex()
	{
		return weaponIndex;
	}

	// The weapon in the weapon slot of the index; null for an empty slot or an index past them.
	public WeaponItem GetWeapon(int index)
	{
		return index >= 0 && index < WeaponSlots.Length ? getSlotItem(WeaponSlots[index]) as WeaponItem : null;
	}

	// Selects the slot of an equipped weapon, or with null the first empty weapon slot (bare hands).
	public void SetWeapon(WeaponItem weapon)
	{
		int index = -1;
		for (int i = 0; i < WeaponSlots.Length && index < 0; i++)
		{
			if (weapon != null ? weapon.SlotID == WeaponSlots[i] && getSlotItem(WeaponSlots[i]) == weapon : getSlotItem(WeaponSlots[i]) == null)
				index = i;
		}
		if (index < 0 || index == weaponIndex)
			return;
		weaponIndex = index;
		if (onWeaponIndexChanged != null)
			onWeaponIndexChanged();
	}

	private Item getSlotItem(int slotID)
	{
		Item item = null;
		slots.TryGetValue(slotID, out item);
		return item;
	}

	public void InsertItem(Item item, int slotID, bool bNotify)
	{
		Item previous = getSlotItem(slotID);
		if (previous != null)
			previous.SlotID = 0;
		if (getSlotItem(item.SlotID) == item)
			slots.Remove(item.SlotID);
		slots[slotID] = item;
		item.SlotID = slotID;
		if (bNotify && onSlotChanged != null)
			onSlotChanged(slotID, previous, item);
	}

	public void RemoveItem(Item item)
	{
		int slotID = item.SlotID;
		if (getSlotItem(slotID) != item)
			return;
		slots.Remove(slotID);
		item.SlotID = 0;
		if (onSlotChanged != null)
			onSlotChanged(slotID, item, null);
	}
}
