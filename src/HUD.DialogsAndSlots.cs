/*
 * Builds speaker-tagged quest dialog lines from locale entries, and keeps the inventory button
 * icon and artifact slots in step with the player's worn helmet, vest and backpack. getDialogPart
 * resolves a locale key, prefixes the text with a colored speaker title and passes back an icon
 * path through its ref parameter. updateArtifactSlots adds up the extra slots granted by the worn
 * gear and empties any artifact slot beyond that count. OnDestroy detaches the handlers this HUD
 * holds on the player, day, radiation and UI camera, unloads its textures and clears the static
 * Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Debuffs;

/// <summary>
/// This clas prepares data to be represented on an in game HUD canvas
/// </summary>
public partial class HUD : CachedMonoBehaviour
{
	#region private
	private string getDialogPart(int questID, DialogTypes dialogType, int partIndex, int dialogNPC, ref string iconPostfix, bool bVerifyOnly = false)
	{
		// The key is "<task id>/<dialog type>/<part index>". A bare key or one with "/N" is an NPC line; if
		// neither exists, "/P" is tried as a player line.
		string key = QuestTaskIdentifiers.S.GetValue(questID) + "/" + dialogType + "/" + partIndex;
		// Stays true unless the lookup falls through to the "/P" key.
		bool isNPCMessage = true;
		// Choose dialog according to locale.
		if (!Locale.Instance.ContainsKey(key))
		{
			if (Locale.Instance.ContainsKey(key + "/N"))
				key += "/N";
			else
			{
				key += "/P";
				isNPCMessage = false; // This is player message
			}
		}
		// An empty result means no entry exists for any of the keys tried. With bVerifyOnly the
		// text comes back unprefixed, so a caller can check its length to learn whether the part
		// exists.
		string dialogText = Locale.Instance.Get(key, string.Empty);
		if (!bVerifyOnly && dialogText.Length > 0)
		{
			NPCData npc = isNPCMessage ? NPCsManager.S[dialogNPC] : null;
			// An NPC line needs an NPC record for its title and icon. Without one the part is
			// returned empty, the same as a missing part.
			if (isNPCMessage && npc == null)
			{
				Debug.LogError("Can't show dialog part, because dialog NPC is not specified for quest " + QuestTaskIdentifiers.S.GetValue(questID) + "!");
				return string.Empty;
			}
			string encodedSpeakerColor = isNPCMessage ? encodedNPCColor : encodedPlayerColor;
			string speakerTitle = isNPCMessage ? npc.Title : Locale.Instance.Get("UI/Dialogs/Player", null);
			// "[-]" closes the encoded color, so only the speaker title is tinted.
			dialogText = encodedSpeakerColor + speakerTitle + "[-]: " + dialogText;
			// For an NPC whose IconName is "trader", this gives "/NPCs/trader"; player lines get
			// "/NPCs/player".
			iconPostfix = "/NPCs/" + (isNPCMessage ? npc.IconName : "player");
		}
		return dialogText;
	}

	private void updateInventoryButtonTexture()
	{
		Item backpackItem = GameClient.player.InventorySlots.GetItemForSlot(Item.EquipmentTypes.BACKPACK);
		// With no backpack equipped, the default backpack's shop entry still supplies an icon.
		if (backpackItem == null)
			backpackItem = ShopsManager.S.GetAnyShopItem(GameClient.player.PlayerData.DefaultBackpackID);
		if (backpackItem != null)
		{
			InventoryButton.DynamicIconSubFolder = "Items";
			InventoryButton.DynamicIcon = backpackItem.IconName;
		}
	}

	private void updateArtifactSlots()
	{
		ArmorItem helmetItem = (ArmorItem)GameClient.player.InventorySlots.GetItemForSlot(Item.EquipmentTypes.HELMET);
		ArmorItem vestItem = (ArmorItem)GameClient.player.InventorySlots.GetItemForSlot(Item.EquipmentTypes.VEST);
		BackpackItem backpackItem = (BackpackItem)GameClient.player.InventorySlots.GetItemForSlot(Item.EquipmentTypes.BACKPACK);
		int additionalArtifactSlots = 0;
		if (helmetItem != null)
			additionalArtifactSlots += helmetItem.AdditionalArtifactSlots;
		if (vestItem != null)
			additionalArtifactSlots += vestItem.AdditionalArtifactSlots;
		if (backpackItem != null)
			additionalArtifactSlots += backpackItem.AdditionalArtifactSlots;
		// Slots 40 to 46 are artifact slots, and slot 40 is always active. For example, a helmet
		// granting 1 plus a backpack granting 2 gives 3, so slots 40 to 43 stay active and 44 to
		// 46 are inactive.
		for (int i = 40; i < 47; ++i)
		{
			bool inactiveSlot = i - 40 >= 1 + additionalArtifactSlots;
			if (inactiveSlot)
			{
				Item artifact = GameClient.player.InventorySlots.GetItemForSlot(i);
				if (artifact != null)
				{
					// An artifact in an inactive slot is removed. If it was a backpack, the first
					// default backpack found in the inventory is inserted at that slot.
					GameClient.player.InventorySlots.RemoveItem(artifact);
					if (artifact.EquipmentType == Item.EquipmentTypes.BACKPACK)
					{
						List<Item> defaultBackpacks = GameClient.player.Inventory.GetItemsByID(GameClient.player.PlayerData.DefaultBackpackID);
						if (defaultBackpacks != null && defaultBackpacks.Count > 0)
						{
							GameClient.player.InventorySlots.InsertItem(defaultBackpacks[0], i, true);
						}

					}
				}
			}
		}
	}
	#endregion
	#region Unity_messages
	void OnDestroy()
	{
		// Without a player the unsubscriptions are skipped and an error is logged, but textures
		// and the remaining handlers are still released.
		if (GameClient.HasPlayer)
		{
			GameClient.player.Inventory.onChange -= onPlayerInventoryChanged;
			GameClient.player.Inventory.onItemAdded -= onItemAddedToPlayerInventory;
			GameClient.player.InventorySlots.onSlotChanged -= onPlayerInventorySlotsChanged;
			GameClient.player.InventorySlots.onWeaponIndexChanged -= onPlayerInventoryWeaponIndexChanged;
			GameClient.player.tasksManager.OnQuestTaskCompletion -= onQuestTaskCompletion;
			GameClient.player.tasksManager.OnQuestTaskDeliveryStart -= onQuestTaskDeliveryStart;
			GameClient.player.PlayerData.myDebuffsController.OnAppliedDebuff -= onAppliedPlayerDebuff;
			GameClient.player.PlayerData.myDebuffsController.OnClearedDebuff -= onRemovedPlayerDebuff;
		}
		else
			Debug.LogError("HUD.OnDestroy() has failed!");
		UITexturesManager.Unload(FishCatchingTexture);
		UITexturesManager.Unload(BlackoutTexture);
		UITexturesManager.Unload(SaveIndicatorTexture);
		UITexturesManager.Unload(SaveIndicatorOverlayTexture);
		if (DayController.S != null)
			DayController.S.OnTimeOfTheDayChanged -= OnTimeOfTheDayChanged;
		// The radiation handler is detached only on secondary maps, and only when a controller
		// exists.
		if (Useful.GetCurrentMapType() == MapTypes.SECONDARY && RadiationController.Contoroller != null)
			RadiationController.Contoroller.OnActivated -= onRadiationControllerActivated;
		if (activeTask != null)
			activeTask.onProgressChanged -= updateTaskProgress;
		UICamera.RemoveGlobalEventCallback(onGlobalUIEvent);
		UICamera.onScreenResize -= onScreenResize;
		Instance = null;
	}
	#endregion
}
