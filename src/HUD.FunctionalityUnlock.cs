/*
 * Reveals HUD controls when a quest unlocks a feature: inventory access shows the inventory button
 * and weight label, and throwable access preselects the first available throwable before showing
 * its button.
 */
using UnityEngine;

public partial class HUD : CachedMonoBehaviour
{
	public void OnFunctionalityUnlock(QuestTaskDescriptor.UnlockedActionTypes unlockedActionType)
	{
		switch (unlockedActionType)
		{
		case QuestTaskDescriptor.UnlockedActionTypes.ALLOW_INVENTORY_ACCESS:
			this.InventoryButton.Visible = true;
			this.InventoryWeightLabel.Visible = true;
			this.UpdateBelt(false);
			break;
		case QuestTaskDescriptor.UnlockedActionTypes.ALLOW_THROWABLE_WEAPONS:
		{
			// The shared temporary list is refilled here; its first entry becomes both the
			// button's item and the player's stored selection.
			this.getAvailableThrowableItems(ref this.tempThrowableItemsList, null);
			if (this.tempThrowableItemsList.size > 0)
			{
				ThrowableItem throwableItem = this.tempThrowableItemsList[0];
				this.ThrowableButtons[0].CurrentItem = throwableItem;
				GameClient.player.PlayerData.SelectedThrowableItemID = throwableItem.ID;
			}
			else
			{
				// With nothing available, -1 is stored in place of an item ID.
				GameClient.player.PlayerData.SelectedThrowableItemID = -1;
			}
			// The button is shown even when the list is empty.
			this.ThrowableButtons[0].Visible = true;
			this.updateThrowablesSelectorPhase();
			break;
		}
		}
	}
}
