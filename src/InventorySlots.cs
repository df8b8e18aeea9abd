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
