/*
 * Handlers for HUD buttons and game events, plus the helpers they share. Taps use or swap items,
 * refill belt slots, point the player to the active quest task on the minimap or in the shop, and
 * fill or cancel construction placeholders. Inventory and slot-change events refresh the
 * throwable, weapon, belt and fuel controls. Press handlers only store a deadline (Time.time plus
 * a configured delay) on press and reset it to 0 on release. The throwable and quest list handlers
 * also read and clear the bWas/bIs flags that showThrowablesList and hideThrowablesList keep, so
 * release can tell a short tap from a hold.
 */
using UnityEngine;
using System.Collections.Generic;
using Puny_Internal_Types;

public partial class HUD : CachedMonoBehaviour
{
    #region Event Listeners

    /// <summary>
    /// Opens the item info window for the artifact the indicator button holds.
    /// ItemInfoWindow.CurrentItem is assigned before OpenWindow is called, and a button with no
    /// artifact does nothing.
    /// </summary>
    private void onArtifactIndicatorButtonClick(UICustomButton button)
    {
        UIArtifactIndicatorButton indicatorButton = (UIArtifactIndicatorButton)button;
        if (indicatorButton.Artifact != null)
        {
            ItemInfoWindow.CurrentItem = indicatorButton.Artifact;
            UIWindowsManager.OpenWindow<ItemInfoWindow>(UIWindow.AnimationTypes.FADE_AND_SCALE, null, false);
        }
    }

    /// <summary>
    /// Uses one unit of the item stored in the button's UserData. For an expiring item it first
    /// switches to the soonest-expiring stack with the same ID. If that stack runs out, it refills
    /// the same belt slot from another stack.
    /// </summary>
    private void onSlotButtonClick(UICustomButton button)
    {
        Item item = (Item)button.UserData;

        if (item == null)
            return;

        #region Find A Better Item

        // The loop keeps the minimum seen so far. For example, clicked stack expires at 80 and
        // stacks expire at 50, 30, 80: the item goes 80 → 50 → 30 and stays at 30. Strict < keeps
        // the earlier of two equal times.
        if (item.Expires)
        {
            List<Item> items = GameClient.player.Inventory.GetItemsByID(item.ID);
            if (items != null)
            {
                for (int i = 0; i < items.Count; ++i)
                {
                    Item candidateItem = items[i];
                    if (candidateItem.ExpirationTime < item.ExpirationTime)
                    {
                        item = candidateItem;
                    }
                }
            }
        }

        #endregion

        GameClient.player.UseItem(item, 1);

        // Amount reaching 0 means the used stack is empty. The refill happens only when
        // GetItemsByID still returns at least one stack of that ID.
        if (item.Amount == 0)
        {
            List<Item> items = GameClient.player.Inventory.GetItemsByID(item.ID);
            if (items != null && (items.Count > 0))
            {
                // If the clicked button is not found in slotButtons, the index stays 0 and the
                // refill goes to slot 20.
                int buttonIndex = 0;
                for (int i = 0; i < slotButtons.size; ++i)
                {
                    UICustomButton slotButton = slotButtons.buffer[i];
                    if (slotButton == button)
                    {
                        buttonIndex = i;
                        break;
                    }
                }

                // Belt button i maps to inventory slot 20 + i, the same 20..26 range that
                // onPlayerInventorySlotsChanged treats as belt slots. Button 2, for example,
                // refills slot 22.
                GameClient.player.AutoEquipItem(items[0], 20 + buttonIndex);
            }
        }
    }

    /// <summary>
    /// Tries to show where the active task can be done, in a fixed order. A quest waypoint comes
    /// first, then a completed but undelivered task with a completion zone, then a per-type search.
    /// Whichever branch opened a window sets hilightIsDone, which closes the task details at the
    /// end.
    /// </summary>
    private void onTaskDetailsFocusButtonClick(UICustomButton button)
    {
        if (activeTask == null)
            return;

        bool hilightIsDone = false;
        if ((activeTask != null) && MapIconObject.DoesQuestHaveAWaypoint(activeTask.ID))
        {
            openMiniMapWindow();
            hilightIsDone = true;
        }
        else if ((activeTask != null) && (activeTask.CompletionZoneID >= 0) && activeTask.State == BaseTaskData.States.COMPLETED && !activeTask.IsDelivered)
        {
            openMiniMapWindow();
            hilightIsDone = true;
        }
        else
        {
            switch (activeTask.Type)
            {
                case TaskTypes.USE_ITEM:
                case TaskTypes.BLOW_ITEM:
                case TaskTypes.LEARN_RECIPE:
                case TaskTypes.SLEEP:
                case TaskTypes.FIND_ITEM:
                    {
                        // USE_ITEM, BLOW_ITEM and SLEEP look for a world object tied to the target
                        // item ID. That is a sanctuary for SLEEP on a sanctuary item, or an
                        // activatable, not-yet-activated simple construction. Failing those, they
                        // look for a construction placeholder whose recipe produces the target.
                        if (activeTask.Type == TaskTypes.BLOW_ITEM || activeTask.Type == TaskTypes.USE_ITEM || activeTask.Type == TaskTypes.SLEEP)
                        {
                            int targetID = activeTask.TargetID;
                            Item targetItem = ShopsManager.S.GetAnyShopItem(targetID);
                            if ((activeTask.Type == TaskTypes.SLEEP) && (targetItem != null) && (targetItem.Type == Item.Types.SANCTUARY))
                            {
                                foreach (Sanctuary sanctuary in Sanctuary.AllSanctuaries)
                                {
                                    if (sanctuary.ItemID == targetID)
                                    {
                                        openMiniMapWindow();
                                        hilightIsDone = true;
                                        break;
                                    }
                                }
                            }
                            else if (targetItem != null && targetItem.Type == Item.Types.SIMPLE_CONSTRUCTION)
                            {
                                foreach (SimpleConstruction construction in SimpleConstruction.AllSimpleConstructions)
                                {
                                    if (construction.ActivationTime > 0f && !construction.IsActivated && construction.ItemID == targetID)
                                    {
                                        openMiniMapWindow();
                                        hilightIsDone = true;
                                        break;
                                    }
                                }
                            }

                            // Reached when the sanctuary or construction search found nothing or
                            // was skipped because the target item was not found. Every
                            // placeholder's recipe is looked up through RecipesManager.S by its
                            // RecipeID.
                            if (!hilightIsDone)
                            {
                                for (int i = 0; i < ConstructionPlaceholderTrigger.AllPlaceholders.Count; ++i)
                                {
                                    ConstructionPlaceholder placeholder = ConstructionPlaceholderTrigger.AllPlaceholders[i].Placeholder;
                                    RecipeData recipe = RecipesManager.S[placeholder.RecipeID];
                                    if (recipe.ResultingItemID == targetID)
                                    {
                                        openMiniMapWindow();
                                        hilightIsDone = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (activeTask.Type == TaskTypes.FIND_ITEM && !activeTask.IsIndicationForbidden)
                        {
                            // FIND_ITEM points to the minimap only when some items are markered
                            // and the target has no recipe. Indication can be forbidden per task.
                            if (SpawnRandomizerServer.MarkeredItems.size > 0)
                            {
                                if (RecipesManager.S.FindRecipe(activeTask.TargetID) == null)
                                {
									openMiniMapWindow();
                                    hilightIsDone = true;
                                }
                            }
                        }

                        // Fallback for all five types: if the target can be crafted, the shop
                        // opens on that recipe instead of the minimap.
                        if (!hilightIsDone)
                        {
                            RecipeData recipe = RecipesManager.S.FindRecipe(activeTask.TargetID);
                            if (recipe != null)
                            {
                                // Временно выключаем кнопку, чтобы при открытии окна и поиске нужного рецепта не сработал бы callback события нажатия кнопки
                                System.Action<UICheckButton> storeButtonCheckCallback = StoreButton.onCheckAction;
                                StoreButton.onCheckAction = null;
                                StoreButton.IsChecked = true;
                                StoreButton.onCheckAction = storeButtonCheckCallback;

                                // RequestedRecipe is set before the shop window is opened.
                                ShopWindow.RequestedRecipe = recipe;
                                UIWindowsManager.OpenWindow<ShopWindow>(UIWindow.AnimationTypes.TOP, null, false);
                                hilightIsDone = true;
                            }
                        }

                        break;
                    }
					
				// REACH_ZONE always opens the minimap. Task types not listed in the switch leave
				// hilightIsDone false.
				case TaskTypes.REACH_ZONE:
					{
						openMiniMapWindow();
						hilightIsDone = true;
						break;
					}
            }
        }

        // Unchecking the button runs onActiveTaskCheckButtonCheck, which hides the details and
        // clears taskDetailsClosureTime.
        if (hilightIsDone)
        {
            ActiveTaskCheckButton.IsChecked = false;
        }
    }

    /// <summary>
    /// Asks for confirmation before abandoning the active optional quest. Only the right (Yes)
    /// button runs the abandon. No active task means no box.
    /// </summary>
    private void onTaskRefuseButtonClick(UICustomButton button)
    {
        if (activeTask != null)
        {
            UIMessageBoxSettings messageBoxSettings = new UIMessageBoxSettings();
            messageBoxSettings.Mode = UIMessageBox.Modes.YES_NO;
            messageBoxSettings.Message = Locale.Instance.Get("UI/Messages/OptionalQuestRefusalConfirmation");
            messageBoxSettings.LeftButtonText = Locale.Instance.Get("UI/Global/No");
            messageBoxSettings.RightButtonText = Locale.Instance.Get("UI/Global/Yes");
            // The task shown when the box opens is the one abandoned, even if the active task
            // changes while the box is showing.
            QuestTaskData refusedTask = activeTask;
            messageBoxSettings.OnRightButtonClick = () =>
            {
                GameClient.player.tasksManager.AbandonOptionalQuest(refusedTask);
                OnPlayerAbandonedSecondaryQuestTask(refusedTask);
            };
            UIMessageBox.Show(messageBoxSettings);
        }
    }

    /// <summary>
    /// Dispatches on the shortcut's SpecialType: fill or cancel the nearest placeholder, craft or
    /// place the button's recipe, or exchange an item at a puddle.
    /// </summary>
    private void onCraftShortcutButtonClick(UICustomButton button)
    {
        UICraftShortcutButton craftButton = (UICraftShortcutButton)button;

        switch (craftButton.SpecialType)
        {
            // Fills the nearest placeholder with whatever the player can supply and reports the
            // rest. Bonus recipes skip ingredients and start building at once.
            case UICraftShortcutButton.SpecialTypes.BUILD_BUTTON:
                {
                    bool bNotEnough = false;
                    // tempRequirementsMap is shared scratch state, emptied on each click so it
                    // lists only this click's shortfall.
                    tempRequirementsMap.Clear();

                    // Для "бонусных построек" сразу же ставим в очередь на создание (без дополнительных проверок)
                    if(nearestPlaceholderTrigger.Placeholder.Recipe.IsBonusRecipe)
                    {
                        // The static NearestPlaceholder is cleared, while the
                        // nearestPlaceholderTrigger field still supplies the placeholder and
                        // recipe for the build call.
                        ConstructionPlaceholderTrigger.NearestPlaceholder = null;
                        Item resultingItem = ShopsManager.S.GetAnyShopItem(nearestPlaceholderTrigger.Placeholder.Recipe.ResultingItemID);
                        GameClient.player.StartBuildingConstruction(nearestPlaceholderTrigger.Placeholder, resultingItem, nearestPlaceholderTrigger.Placeholder.Recipe);
                    }
                    else
                    {
                        foreach (KeyValuePair<int, int> pair in nearestPlaceholderTrigger.Placeholder.Recipe.RequiredIngredientsMap)
                        {
                            int addedAmount = nearestPlaceholderTrigger.Placeholder.GetTotalAmount(pair.Key);
                            // Only the part not already in the placeholder is requested. Example:
                            // recipe needs 5, placeholder holds 2, so missing is 3.
                            int missingAmount = pair.Value - addedAmount;
                            if (missingAmount <= 0)
                                continue;

                            GameClient.player.TakePlayerItems(pair.Key, ref tempItemsList, ref missingAmount);
                            // The code treats what TakePlayerItems leaves in missingAmount as
                            // still missing. Continuing the example, the player has 1, so
                            // missingAmount becomes 2 and addedCount is 5 - 2 - 2 = 1.
                            int addedCount = pair.Value - addedAmount - missingAmount;

                            // Ingredient definitions come from the shop catalogue first, then from
                            // the artifact descriptions.
                            Item ingredientItem = ShopsManager.S.GetAnyShopItem(pair.Key);
                            if (ingredientItem == null)
                            {
                                ingredientItem = ArtifactsDescriptions.S.GetItemByID(pair.Key);
                            }

                            if (ShopWindow.NoCraftLimits)
                            {
                                // When NoCraftLimits is set, the placeholder is also filled with
                                // the amount that is still missing, and nothing is reported as
                                // missing below.
                                addedCount += missingAmount;
                                missingAmount = 0;
                            }

                            // Each unit becomes its own placeholder entry with Amount 1, so
                            // addedCount 3 adds three entries.
                            for (int i = 0; i < addedCount; ++i)
                            {
                                Item ingredientItemClone = ingredientItem.Clone();
                                ingredientItemClone.Amount = 1;
                                nearestPlaceholderTrigger.Placeholder.AddItem(ingredientItemClone);
                            }

                            // In the example, 2 is recorded for the message box and bNotEnough is
                            // set.
                            if (missingAmount > 0)
                            {
                                tempRequirementsMap.Add(pair.Key, missingAmount);
                                bNotEnough = true;
                            }
                        }
                    }

                    // Runs for both bonus and normal recipes, so the fuel buttons reflect the
                    // placeholder's new contents.
                    updateCampfireFuelButtons();

                    if (bNotEnough)
                    {
                        UI.ShowNotEnoughIngredientsMessageBox(tempRequirementsMap, nearestPlaceholderTrigger.Placeholder.Recipe.ResultingItemID, null);
                    }

                    break;
                }

            case UICraftShortcutButton.SpecialTypes.BUILD_CANCEL_BUTTON:
                {
                    // Cancel returns every item in the placeholder to the inventory, then destroys
                    // the placeholder object. Reading entry 0 takes it out of the placeholder, so
                    // ItemsCount falls to 0.
                    while (nearestPlaceholderTrigger.Placeholder.ItemsCount > 0)
                    {
                        GameClient.player.Inventory.AddItem(nearestPlaceholderTrigger.Placeholder[0]);
                    }

                    // Only the trigger's game object is destroyed, and only after the loop has
                    // moved its items to the inventory.
                    Object.Destroy(nearestPlaceholderTrigger.CachedGameObject);

                    break;
                }

            // Crafts, buys or places the recipe shown on an ordinary shortcut. Any blocking
            // condition sends the player to the store instead.
            case UICraftShortcutButton.SpecialTypes.NONE:
                {
                    RecipeData recipe = craftButton.CurrentRecipe;
                    Item item = craftButton.CurrentItem;

                    #region Check for crafting/building/purchasing blockages

                    GameClient.player.PlayerData.MarkRecipeAsViewed(recipe.ID);

                    // Construction recipes are placed as placeholders. All other types go through
                    // BuyItem.
                    bool bShouldBeBought = recipe.Type != RecipeData.Types.CONSTRUCTION;
                    bool bRequiredCollectibles = false;
                    bool bIsBeingCrafted = recipe.Type != RecipeData.Types.CONSTRUCTION && GameClient.player.CraftedItemsMap.ContainsKey(recipe.ID);
                    // The store opens when: the item has shop info and the player lacks
                    // collectibles for it; or the recipe is already being crafted; or the recipe
                    // cannot be crafted; or the player is not near its required construction. The
                    // collectibles check only applies to items with ShopInfo that must be bought.
                    if (((item.ShopInfo != null) && bShouldBeBought && !GameClient.player.DoesPlayerHaveEnoughCollectiblesForPurchase(item, recipe, out bRequiredCollectibles)) ||
                        (bIsBeingCrafted || !GameClient.player.CanRecipeBeCrafted(recipe) || !GameClient.player.IsPlayerNearRequiredConstruction(recipe)))
                    {
                        // Вызови окно магазина, где можно посмотреть, какие еще нужны сущности
                        StoreButton.IsChecked = true;
                        return;
                    }

                    #endregion

                    int shopID = ShopsManager.S.GetItemShopDataID(item.ID);
                    ShopData shopData = ShopsManager.S.GetShopData(shopID);

                    if (bShouldBeBought)
                    {
                        bool bClearIngredients = false;
                        // The flag is raised only for the duration of BuyItem and lowered straight
                        // after. The shortcut refresh then runs explicitly below.
                        bBlockNearbyConstructionShortcutsUpdate = true;
                        GameClient.player.BuyItem(shopData, item, recipe, 1, ref bClearIngredients, false);
                        bBlockNearbyConstructionShortcutsUpdate = false;
                        // A false bClearIngredients after BuyItem is the path that starts a
                        // blocking craft, shows the used-ingredient messages and refreshes nearby
                        // shortcuts.
                        if (!bClearIngredients)
                        {
                            if (recipe.IsBlockingCraft)
                            {
                                StartCrafting(recipe, null);
                            }

                            ShowUsedIngredientsMessages(recipe);

                            if (nearbyConstructionType != RecipeData.Types.NONE)
                            {
                                updateNearbyConstructionShortcuts(nearbyConstructionType, true);
                            }
                        }
                    }
                    else if(!bShouldBeBought)
                    {
                        // The button's data is cleared only when a placeholder was actually
                        // placed.
                        if(GameClient.player.BuildConstructionPlaceholder(item, recipe, true))
                        {
                            craftButton.SetData(null, null);
                        }
                    }

                    break;
                }

            case UICraftShortcutButton.SpecialTypes.PUDDLE_SHORTCUT:
                {
                    Dictionary<int, int> exchangeMap = null;
                    // The exchange table depends on the puddle zone the player stands in: acid or
                    // water.
                    switch (FPSPlayer.Instance.PuddleZoneType)
                    {
                        case WaterFreeZoneTrigger.ZoneTypes.ACID:
                            {
                                exchangeMap = GameSettings.S.AcidPuddleExchangeMap;
                                break;
                            }

                        case WaterFreeZoneTrigger.ZoneTypes.WATER:
                            {
                                exchangeMap = GameSettings.S.WaterPuddleExhchangeMap;
                                break;
                            }
                    }

                    int convertedItemID = -1;
                    if (exchangeMap.TryGetValue(craftButton.CurrentItem.ID, out convertedItemID))
                    {
                        Item convertedItemSource = ShopsManager.S.GetAnyShopItem(convertedItemID);
                        if (convertedItemSource != null)
                        {
                            // Title and icon are read from the button's current item before the
                            // unit is taken from the inventory.
                            string oldItemIconName = craftButton.CurrentItem.IconName;
                            string oldItemTitle = craftButton.CurrentItem.Title;

                            int neededAmount = 1;
                            GameClient.player.TakePlayerItems(craftButton.CurrentItem.ID, ref tempItemsList, ref neededAmount);
                            // The conversion happens only when the whole single unit was taken,
                            // which leaves neededAmount at 0.
                            if (neededAmount == 0)
                            {
                                // A clone is added so the shop catalogue entry itself is never put
                                // in the inventory. It gets Amount 1 to match the one unit taken.
                                convertedItemSource = convertedItemSource.Clone();
                                convertedItemSource.Amount = 1;

                                Instance.ShowPopupMessage(oldItemTitle + " -1", 1f, UIColors.Instance.ExpiredItemMessageColor, "Items", oldItemIconName, string.Empty, string.Empty, UIPopupLabel.IconAlignTypes.LEFT);
                                Instance.ShowPopupMessage(PopupMessageAnimationTypes.FROM_CENTER_TO_INVENTORY, convertedItemSource.Title, 1f, UIColors.Instance.ItemPickupMessageColor, "Items", convertedItemSource.IconName, string.Empty, string.Empty, UIPopupLabel.IconAlignTypes.LEFT);

                                GameClient.player.Inventory.AddItem(convertedItemSource);
                                GameClient.player.AutoEquipItem(convertedItemSource);
                            }
                        }
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Has two modes. Next to a placeholder, UserData is an IngredientData and the tap feeds the
    /// placeholder or explains how to get the ingredient. With no placeholder, UserData is a boxed
    /// item ID and the tap uses that item.
    /// </summary>
    private void onCampfireFuelButtonClick(UICustomButton button)
    {
        if (ConstructionPlaceholderTrigger.NearestPlaceholder != null)
        {
            // With a placeholder there are three outcomes: the player owns the item, only a recipe
            // is available, or neither.
            IngredientData data = (IngredientData)button.UserData;

            List<Item> items = GameClient.player.Inventory.GetItemsByID(data.ItemID);
            if (items != null && items.Count > 0)
            {
                // One unit is moved into the placeholder as an Amount 1 clone, and taken from the
                // inventory, which drops the stack it empties.
                Item clonedItem = items[0].Clone();
                clonedItem.Amount = 1;
                ConstructionPlaceholderTrigger.NearestPlaceholder.Placeholder.AddItem(clonedItem);
                int takenAmount = 1;
                GameClient.player.TakePlayerItems(data.ItemID, ref tempItemsList, ref takenAmount);

                updateCampfireFuelButtons();
            }
            else if (data.Recipe != null)
            {
                Item item = ShopsManager.S.GetAnyShopItem(data.ItemID);
                if (item == null)
                {
                    item = ArtifactsDescriptions.S.GetItemByID(data.ItemID);
                }

                bool bHasRequirements;
                bool bHasBuiltRequiredConstruction = GameClient.player.HasPlayerBuiltRequiredConstruction(data.Recipe, false);
                // Proximity is only checked once the required construction is built. Otherwise it
                // stays false through short-circuiting.
                bool IsPlayerNearRequiredConstruction = bHasBuiltRequiredConstruction && GameClient.player.IsPlayerNearRequiredConstruction(data.Recipe);
                bool bHasCollectibles = GameClient.player.DoesPlayerHaveEnoughCollectiblesForPurchase(item, data.Recipe, out bHasRequirements);
                // Any failed requirement shows the recipe's full ingredient map, not just the
                // missing part.
                if (!bHasBuiltRequiredConstruction || !IsPlayerNearRequiredConstruction || !bHasCollectibles)
                {
                    UI.ShowNotEnoughIngredientsMessageBox(data.Recipe.RequiredIngredientsMap, data.ItemID, data.Recipe);
                }
                else
                {
                    // ForceRecipe and CurrentItemRecipe are set before the info window is shown.
                    // The no-recipe branch below sets CurrentItemRecipe to null so an earlier
                    // recipe is not reused.
                    ItemInfoWindow.ForceRecipe = true;
                    ItemInfoWindow.CurrentItemRecipe = data.Recipe;
                    UI.ShowItemInformationWindow(item);
                }
            }
            else
            {
                Item item = ShopsManager.S.GetAnyShopItem(data.ItemID);
                if (item == null)
                {
                    item = ArtifactsDescriptions.S.GetItemByID(data.ItemID);
                }

                ItemInfoWindow.ForceRecipe = true;
                ItemInfoWindow.CurrentItemRecipe = null;
                UI.ShowItemInformationWindow(item);
            }
        }
        else
        {
            int itemID = ((int)button.UserData);
            List<Item> items = GameClient.player.Inventory.GetItemsByID(itemID);
            if (items != null && items.Count > 0)
            {
                Item item = items[0];
                // Prefers a stack whose SlotID is 0 when the first one sits in a slot. Example:
                // stacks with SlotID 21 and 0 use the second. If every stack is slotted, the first
                // is used.
                if (item.SlotID > 0)
                {
                    for (int i = 1; i < items.Count; ++i)
                    {
                        Item candidate = items[i];
                        if (candidate.SlotID == 0)
                        {
                            item = candidate;
                            break;
                        }
                    }
                }

                GameClient.player.UseItem(item, 1);
            }
            // Refreshes the fuel buttons even when the player had none of the item.
            updateCampfireFuelButtons();
        }
    }

    /// <summary>
    /// Runs every registered kick callback, then empties the map and hides the button. A single tap
    /// pushes off all mobs currently in range.
    /// </summary>
    private void onPushOffButtonClick(UICustomButton button)
    {
        foreach (System.Action callback in pushOffCallbacksMap.Values)
        {
            callback();
        }
        pushOffCallbacksMap.Clear();
        PushOffButton.Visible = false;
    }

    /// <summary>
    /// Keeps one kick callback per mob Transform and shows the button while any are registered.
    /// Dictionary.Add throws on a key already present, so a mob must be reported impossible before
    /// being reported possible again. Removing an absent mob does nothing.
    /// </summary>
    public void OnMobKickStateChange(Transform mob, bool bKickIsPossible, System.Action kickCallback)
    {
        if (bKickIsPossible)
        {
            pushOffCallbacksMap.Add(mob, kickCallback);
        }
        else
        {
            pushOffCallbacksMap.Remove(mob);
        }
        PushOffButton.Visible = pushOffCallbacksMap.Count > 0;
    }

    #endregion

    #region Logic

    #region Anomalies indication

    // Возвращает кнопку-индикатор - либо новую кнопку, либо существующую (если индикатор уже отображается для указанного артефакта)
    private UIArtifactIndicatorButton indicateAnomaly(ArtifactItem artifact)
    {
        // An artifact already mapped reuses its button. Otherwise the first hidden button in the
        // artifactIndicators pool is shown and mapped. When every pool button is visible, null is
        // returned and nothing is configured.
        UIArtifactIndicatorButton indicatorButton = null;
        if (!artifactIndicatorsMap.TryGetValue(artifact, out indicatorButton))
        {
            for (int i = 0; i < artifactIndicators.size; ++i)
            {
                UIArtifactIndicatorButton candidate = artifactIndicators.buffer[i];
                if (!candidate.Visible)
                {
                    indicatorButton = candidate;
                    indicatorButton.Visible = true;
                    ArtifactIndicatorsGroup.Reposition(true);

                    artifactIndicatorsMap.Add(artifact, indicatorButton);

                    break;
                }
            }
        }
        // Configure runs on every call, for reused and newly taken buttons alike.
        if (indicatorButton != null)
        {
            indicatorButton.Configure(artifact);
        }
        return indicatorButton;
    }

    /// <summary>
    /// Stops, hides and unmaps the artifact's indicator and repositions the group, returning the
    /// button to the pool. Unknown artifacts are ignored.
    /// </summary>
    private void stopAnomalyIndication(Item artifactItem)
    {
        UIArtifactIndicatorButton indicatorButton;
        if (artifactIndicatorsMap.TryGetValue(artifactItem, out indicatorButton))
        {
            indicatorButton.StopAnimation();
            indicatorButton.Visible = false;
            ArtifactIndicatorsGroup.Reposition(true);

            artifactIndicatorsMap.Remove(artifactItem);
        }
    }

    #endregion

    #region Throwables

    /// <summary>
    /// Throws the item on the main throwable button, with a cooldown. The weapon is hidden for one
    /// second, and the throwable, weapon and fire buttons are disabled until onWeaponsUnblocked
    /// runs.
    /// </summary>
    public void ThrowThrowable()
    {
        // Example: cooldown 2 and a throw at 10 set nextThrowTime to 12, so a call at 11.5 returns
        // without doing anything.
        if (Time.time < nextThrowTime)
            return;

        Item item = ThrowableButtons[0].CurrentItem;
        if (item == null)
            return;

        GameClient.player.UseItem(item, 1);

        PlayerWeapons playerWeapons = FPSPlayer.Instance.weaponObj.GetComponent<PlayerWeapons>();
        // The previous weapon is recorded only when the weapon is not already hidden, so a second
        // throw during the block does not overwrite it with 0. Weapon index 0 is selected for the
        // throw.
        if (!WeaponBehavior.HideWeapon)
        {
            previouslySelectedWeaponIndex = playerWeapons.currentWeapon;
            WeaponBehavior.HideWeapon = true;
            if (previouslySelectedWeaponIndex != 0)
            {
                playerWeapons.StartCoroutine(playerWeapons.SelectWeapon(0));
            }
        }

        ThrowableButtons[0].IsClickable = false;
        WeaponButtons[0].IsClickable = false;
        FireButton.IsClickable = false;
        // BlockWeapons receives onWeaponsUnblocked as its callback, which undoes the hiding and
        // the button locks set above.
        FPSPlayer.Instance.BlockWeapons(1f, () => onWeaponsUnblocked());

        nextThrowTime = Time.time + GameSettings.S.HUDThrowablesCooldownPeriod;
    }

    /// <summary>
    /// Reverses ThrowThrowable. Index 0 is not reselected because it is the index the throw
    /// switched to.
    /// </summary>
    private void onWeaponsUnblocked()
    {
        WeaponBehavior.HideWeapon = false;
        if (previouslySelectedWeaponIndex != 0)
        {
            PlayerWeapons playerWeapons = FPSPlayer.Instance.weaponObj.GetComponent<PlayerWeapons>();
            playerWeapons.StartCoroutine(playerWeapons.SelectWeapon(previouslySelectedWeaponIndex));
        }

        WeaponButtons[0].IsClickable = true;
        FireButton.IsClickable = true;
        ThrowableButtons[0].IsClickable = true;
    }

    #endregion

    #region Items/Weapons

    /// <summary>
    /// Each addition is checked for a blueprint that the item and amount fit, and a message is
    /// registered when one is found.
    /// </summary>
    private void onItemAddedToPlayerInventory(int itemID, int amount)
    {
        BlueprintData foundBlueprint = bluePrintsManager.FindOptimalBlueprintByComponent(itemID, amount);
        if (foundBlueprint != null)
        {
            RegisterBlueprintMessage(foundBlueprint);
        }
    }

    /// <summary>
    /// Rebuilds every bottom-right control after any inventory change. Order matters: empty
    /// throwables are cleared before the selection check, so a used-up throwable is replaced in the
    /// same pass.
    /// </summary>
    private void onPlayerInventoryChanged()
    {
        // This flag is true only when no throwable button holds an item. In that case a new
        // throwable is picked automatically.
        bool noThrowableSelected = true;
        for (int i = 0; i < ThrowableButtons.Length; ++i)
        {
            UIThrowableButton throwableButton = ThrowableButtons[i];
            // A throwable whose Amount is 0 or less has been used up and is dropped from its
            // button.
            if ((throwableButton.CurrentItem != null) && (throwableButton.CurrentItem.Amount <= 0))
            {
                throwableButton.CurrentItem = null;
            }

            if(throwableButton.Visible)
            {
                throwableButton.Refresh();
            }
            if (throwableButton.CurrentItem != null)
            {
                noThrowableSelected = false;
            }
        }
        if (noThrowableSelected || ThrowableButtons[0].CurrentItem == null)
        {
            // The best available throwable, first after sorting, becomes the main one and its ID
            // is stored. -1 is stored when there is none.
            getAvailableThrowableItems(ref tempThrowableItemsList);
            if (tempThrowableItemsList.size > 0)
            {
                Item candidate = tempThrowableItemsList[0];
                ThrowableButtons[0].CurrentItem = candidate;
                GameClient.player.PlayerData.SelectedThrowableItemID = candidate.ID;
            }
            else
            {
                GameClient.player.PlayerData.SelectedThrowableItemID = -1;
            }
        }

        for (int i = 0; i < WeaponButtons.Length; ++i)
        {
            UIWeaponButton weaponButton = WeaponButtons[i];
            if (weaponButton.Visible)
            {
                weaponButton.UpdateAmmo();
            }
        }

        FireButton.UpdateAmmo();
        UpdateBelt();
        updateThrowablesSelectorPhase();
        updateWeaponSelectorPhase();

        // Fuel buttons are only refreshed next to the four construction types that use them.
        // Shortcuts are refreshed for any nearby type.
        if (nearbyConstructionType == RecipeData.Types.CAMPFIRE || nearbyConstructionType == RecipeData.Types.FIREPLACE ||
            nearbyConstructionType == RecipeData.Types.STOVE || nearbyConstructionType == RecipeData.Types.CONSTRUCTION)
        {
            updateCampfireFuelButtons();
        }
        if (nearbyConstructionType != RecipeData.Types.NONE)
        {
            updateNearbyConstructionShortcuts(nearbyConstructionType, true);
        }
    }

    /// <summary>
    /// Routes a slot change by slot ID. Slot 12 refreshes the inventory button texture; 3, 6 and 7
    /// refresh the weapon controls; 20..26 refresh the belt. Slots 1, 4 and 12 also update the
    /// artifact slots, so slot 12 triggers two updates.
    /// </summary>
    private void onPlayerInventorySlotsChanged(int slotID, Item oldSlotItem, Item newSlotItem)
    {
        if (slotID == 12)
        {
            updateInventoryButtonTexture();
        }
        // Проверки, затрагивает ли изменение барахла в инвентаре то, что у нас отображается справа снизу
        else if(slotID == 3 || 
            slotID == 6 ||
            slotID == 7)
        {
            onWeaponsChange();
        }
        else if (slotID >= 20 && 
            slotID < 27)
        {
            UpdateBelt();
        }

        if (slotID == 1 || slotID == 4 || slotID == 12)
        {
            updateArtifactSlots();
        }
    }

    #endregion

    #region General Bottom Elements

    private void onActiveTaskCheckButtonCheck(UICheckButton button)
    {
        if (button.IsChecked && activeTask != null)
        {
            // Base depth for keyword controls is panel depth × 1000 plus label depth plus 1.
            // Example: panel 2, label 5 gives 2006.
            int keywordBaseDepth = MainPanel.depth * 1000 + TaskDetailsDescriptionLabel.depth + 1;
            // offsetsList is filled by GetEnhancedDescription and then consumed by
            // SynchronizeKeywordCollisions, so the two calls must stay in this order.
            TaskDetailsDescriptionLabel.text = activeTask.GetEnhancedDescription(TaskDetailsDescriptionLabel, GameClient.player.LoadedLocationID, ref offsetsList);
            UI.SynchronizeKeywordCollisions(TaskDetailsDescriptionLabel.cachedTransform.parent.gameObject, MobKeywordPrefab, keywordBaseDepth, ref offsetsList, ref keywordControlsList);
        }

        AreTaskDetailsVisible = button.IsChecked;

        // A duration of 0 stores 0 as the closure time, the same value unchecking stores.
        if (button.IsChecked && (GameSettings.S.HUDTaskDetailsDisplayDuration != 0))
        {
            taskDetailsClosureTime = Time.time + GameSettings.S.HUDTaskDetailsDisplayDuration;
        }
        else
        {
            taskDetailsClosureTime = 0f;
        }
    }

    private void onStoreButtonCheck(UICheckButton button)
    {
        if (button.IsChecked && !bForbidWindowsOpening)
        {
            // The favourites filter opens when the player has any favourite recipes, otherwise the
            // bargains filter. bForbidWindowsOpening suppresses this and the other check-button
            // windows.
            ShopWindow.RequestedFilter = GameClient.player.PlayerData.FavouriteRecipeIDs.Count > 0 ? ShopWindow.Filters.FAVOURITE_RECIPES : ShopWindow.Filters.BARGAIN_RECIPES;
            UIWindowsManager.OpenWindow<ShopWindow>(UIWindow.AnimationTypes.TOP, null, false);
        }
    }

    private void onSettingsButtonCheck(UICheckButton button)
    {
        if (button.IsChecked && !bForbidWindowsOpening)
        {
            UIWindowsManager.OpenWindow<SettingsWindow>(UIWindow.AnimationTypes.FADE_AND_SCALE, null, false);
        }
    }

    private void onGlobalTasksButtonCheck(UICheckButton button)
    {
        if (button.IsChecked && !bForbidWindowsOpening)
        {
            // Survival mode opens daily global tasks. Every other mode opens weekly ones.
            GlobalTasksWindow.RequestedFilter = GlobalPlayerData.S.IsSurvivalMode() ? GlobalTasksWindow.Filters.DAILY : GlobalTasksWindow.Filters.WEEKLY;
            UIWindowsManager.OpenWindow<GlobalTasksWindow>(UIWindow.AnimationTypes.TOP, null, false);
        }
    }

    private void onPlayerInventoryWeaponIndexChanged()
    {
        onWeaponsChange();
    }

    #endregion

    #region Menu Items

    /// <summary>
    /// Primary quest tasks, and every task in second-map mode, are queued for reporting. Optional
    /// tasks are queued for completion, and a non-empty localized completion message is logged and
    /// shown.
    /// </summary>
    private void onQuestTaskCompletion(QuestTaskData questTask)
    {
        if (questTask.IsPrimaryQuest || GlobalPlayerData.S.IsSecondMapMode())
        {
            completedQuestTasksWhichNeedReporting.Add(questTask);
        }
        else
        {
            optionalQuestsWhichNeedCompletion.Add(questTask);

            // The locale key is built from the task's identifier string, as
            // QuestTasks/<identifier>/CompletionMessage.
            string conclusionKey = "QuestTasks/" + QuestTaskIdentifiers.S.GetValue(questTask.ID) + "/CompletionMessage";
            if (Locale.Instance.ContainsKey(conclusionKey) && (Locale.Instance.Get(conclusionKey).Length > 0))
            {
                // Добавляем запись в журнал
                GameClient.player.PlayerData.RegisterLogEntry(Helper.MessageTypes.QUEST, LogEntry.EntryTypes.QUEST_TASK_DESCRIPTION, questTask.ID);
                GameClient.player.PlayerData.RegisterLogEntry(Helper.MessageTypes.QUEST, LogEntry.EntryTypes.QUEST_TASK_CONCLUSION, questTask.ID);

                string headerString = string.Empty;
                if (questTask.HilightedTitle.Length > 0)
                {
                    headerString = questTask.HilightedTitle + "\n\n";
                }

                // Turns a literal backslash-n in the localized text into a real line break. The
                // highlighted title, when present, is put above the message with a blank line.
                showQuestMessage(headerString + Locale.Instance.Get(conclusionKey).Replace("\\n", "\n"), false, true);
            }
        }

        // In STORY2, completing either configured quest schedules its report at Time.time plus
        // that quest's timeout.
        if (GlobalPlayerData.S.CurrentGameMode == GameModes.STORY2)
        {
            if (questTask.ID == GameSettings.S.STORY2OptionalQuestsHouseRequiredQuest)
            {
                GameClient.player.PlayerData.STORY2HouseQuestsReportTime = Time.time + GameSettings.S.STORY2OptionalQuestsHouseMessageTimeout;
            }
            if (questTask.ID == GameSettings.S.STORY2OptionalQuestsSparksRequiredQuest)
            {
                GameClient.player.PlayerData.STORY2SparksQuestsReportTime = Time.time + GameSettings.S.STORY2OptionalQuestsSparksMessageTimeout;
            }
        }
    }

    /// <summary>
    /// Only primary tasks, or any task in second-map mode, get a delivery-start report. Optional
    /// tasks get none.
    /// </summary>
    private void onQuestTaskDeliveryStart(QuestTaskData questTask)
    {
        if (questTask.IsPrimaryQuest || GlobalPlayerData.S.IsSecondMapMode())
        {
            questTasksWhichNeedDeliveryStartReporting.Add(questTask);
        }
    }

    #endregion

    #region Top

    // For the top bar all the items need manual press to show the information
    private void onSlotButtonPress(UICustomButton button, bool bPressed)
    {
        if (bPressed)
        {
            Item item = (Item)button.UserData;
            if (item != null)
            {
                // The pressed button is kept for the info popup. Release resets only the time to 0
                // and leaves pressedBeltButton set.
                pressedBeltButton = button;
                beltItemInfoShowTime = Time.time + GameSettings.S.HUDBeltInfoShowDelay;
            }
        }
        else
        {
            beltItemInfoShowTime = 0f;
        }
    }

    /// <summary>
    /// Like the other characteristic press handlers below, it uses the belt info delay, so every
    /// hold-to-inspect control waits the same time.
    /// </summary>
    private void onTimeIndicatorButtonPress(UICustomButton button, bool bPressed)
    {
        if (bPressed)
        {
            timeIndicatorShowTime = Time.time + GameSettings.S.HUDBeltInfoShowDelay;
        }
        else
        {
            timeIndicatorShowTime = 0f;
        }
    }

    private void onHealthInteractiveAreaPress(bool bPressed)
    {
        if (bPressed)
        {
            healthCharacteristicInfoShowTime = Time.time + GameSettings.S.HUDBeltInfoShowDelay;
        }
        else
        {
            healthCharacteristicInfoShowTime = 0f;
        }
    }

    private void onSatiationInteractiveAreaPress(bool bPressed)
    {
        if (bPressed)
        {
            satiationCharacteristicInfoShowTime = Time.time + GameSettings.S.HUDBeltInfoShowDelay;
        }
        else
        {
            satiationCharacteristicInfoShowTime = 0f;
        }
    }

    private void onMoraleInteractiveAreaPress(bool bPressed)
    {
        if (bPressed)
        {
            moraleCharacteristicInfoShowTime = Time.time + GameSettings.S.HUDBeltInfoShowDelay;
        }
        else
        {
            moraleCharacteristicInfoShowTime = 0f;
        }
    }

    private void onStaminaInteractiveAreaPress(bool bPressed)
    {
        if (bPressed)
        {
            staminaCharacteristicInfoShowTime = Time.time + GameSettings.S.HUDBeltInfoShowDelay;
        }
        else
        {
            staminaCharacteristicInfoShowTime = 0f;
        }
    }

    private void onVirusInteractiveAreaPress(bool bPressed)
    {
        if (bPressed)
        {
            virusCharacteristicInfoShowTime = Time.time + GameSettings.S.HUDBeltInfoShowDelay;
        }
        else
        {
            virusCharacteristicInfoShowTime = 0f;
        }
    }

    #endregion

    #region Right

    /// <summary>
    /// Tells a tap from a hold. Press starts the list timer and clears bWasThrowablesListShown. On
    /// release, if the list never opened during this press, the throwable is thrown. Otherwise the
    /// list is hidden without throwing.
    /// </summary>
    private void onCurrentThrowablePress(UICustomButton button, bool bPressed)
    {
        if (bPressed)
        {
            bWasThrowablesListShown = false;
            throwablesListShowTime = Time.time + GameSettings.S.HUDThrowablesListShowDelay;
        }
        else
        {
            throwablesListShowTime = 0;
            // hideThrowablesList sets bWasThrowablesListShown when the list was open. A list that
            // opened and closed during one hold still blocks the throw.
            if (!bThrowablesListIsBeingShown && !bWasThrowablesListShown)
            {
                ThrowThrowable();
            }
            else
            {
                hideThrowablesList();
            }
        }
    }

    /// <summary>
    /// A short tap on the weapon button reloads a ranged weapon. A hold opens the weapons list, and
    /// releasing it hides the list instead of reloading.
    /// </summary>
    private void onCurrentWeaponPress(UICustomButton button, bool bPressed)
    {
        if (bPressed)
        {
            weaponsListShowTime = Time.time + GameSettings.S.HUDWeaponsListShowDelay;
        }
        else
        {
            weaponsListShowTime = 0;
            if (!bWeaponsListIsBeingShown)
            {
                WeaponItem currentWeapon = WeaponButtons[0].CurrentWeapon;
                if ((currentWeapon != null) && !WeaponItem.IsMeleeWeapon(currentWeapon.WeaponType))
                {
                    FPSPlayer.Instance.Reload = true;
                }
            }
            else
            {
                hideWeaponsList();
            }
        }
    }

    /// <summary>
    /// Uses the throwables delay for the quest list timer. Release only hides the list, with no tap
    /// action.
    /// </summary>
    private void onActiveTaskPress(UICustomButton button, bool bPressed)
    {
        if (bPressed)
        {
            bWasQuestsListShown = false;
            questsListShowTime = Time.time + GameSettings.S.HUDThrowablesListShowDelay;
        }
        else
        {
            questsListShowTime = 0;
            if (bQuestsListIsBeingShown || bWasQuestsListShown)
            {
                hideQuestsList();
            }
        }
    }

    /// <summary>
    /// Toggles the weapons list. The button is held in its pressed look only when showWeaponsList
    /// reports that it opened.
    /// </summary>
    private void onWeaponSelectorButtonClick(UICustomButton button)
    {
        if (bWeaponsListIsBeingShown)
        {
            hideWeaponsList();
        }
        else if (showWeaponsList())
        {
            button.IsForcedPressedState = true;
        }
    }

    #endregion

    #region Supporting Functions

    /// <summary>
    /// Points the main weapon button and the fire button at the weapon in the current weapon slot.
    /// Both get the same broken state, and a missing weapon counts as not broken.
    /// </summary>
    private void onWeaponsChange()
    {
        UIWeaponButton hudWeaponButton = WeaponButtons[0];
        hudWeaponButton.CurrentWeapon = GameClient.player.InventorySlots.GetWeapon(GameClient.player.InventorySlots.GetWeaponIndex());
        hudWeaponButton.IsBroken = (hudWeaponButton.CurrentWeapon != null) && hudWeaponButton.CurrentWeapon.IsBroken;
        hudWeaponButton.UpdateAmmo();

        FireButton.CurrentWeapon = hudWeaponButton.CurrentWeapon;
        FireButton.IsBroken = hudWeaponButton.IsBroken;
        FireButton.UpdateAmmo();

        updateWeaponSelectorPhase();

        if (bWeaponsListIsBeingShown)
        {
            // Обновляем отображаемый список, потому что появились новые стволы (внутренняя функция повторяет действия, которые выполняются
            // в showWeaponsList, без перерасчета списка видимых кнопок из-за того, что bWeaponsListIsBeingShown == true)
            showWeaponsList();
        }
    }

    /// <summary>
    /// Reselects the stored throwable ID if the player still has it, otherwise the best available
    /// throwable. -1 is stored when neither exists.
    /// </summary>
    private void restoreSelectedThrowable()
    {
        List<Item> items = GameClient.player.Inventory.GetItemsByID(GameClient.player.PlayerData.SelectedThrowableItemID);
        Item selected = null;
        if ((items == null) || (items.Count == 0))
        {
            getAvailableThrowableItems(ref tempThrowableItemsList);
            if (tempThrowableItemsList.size > 0)
            {
                selected = tempThrowableItemsList[0];
            }
        }
        else
        {
            selected = items[0];
        }
        if (selected != null)
        {
            ThrowableButtons[0].CurrentItem = selected;
            GameClient.player.PlayerData.SelectedThrowableItemID = selected.ID;
        }
        else
        {
            GameClient.player.PlayerData.SelectedThrowableItemID = -1;
        }
    }

    #endregion

    #region Throwables

    /// <summary>
    /// Fills the given list with every inventory throwable except ignoredItem, compared by
    /// reference, and sorts it with ThrowableItemsComparator. The list is left empty when the
    /// player has no throwables.
    /// </summary>
    private void getAvailableThrowableItems(ref BetterList<ThrowableItem> sortedThrowablesList, Item ignoredItem = null)
    {
        sortedThrowablesList.Clear();

        List<Item> throwableItems = GameClient.player.Inventory.GetItemsByType(Item.Types.THROWABLE);
        if (throwableItems != null)
        {
            for (int i = 0; i < throwableItems.Count; ++i)
            {
                Item throwableItem = throwableItems[i];
                if (throwableItem == ignoredItem)
                    continue;

                sortedThrowablesList.Add((ThrowableItem)throwableItem);
            }

            sortedThrowablesList.Sort(ThrowableItemsComparator);
        }
    }

    /// <summary>
    /// Opens the selection list: gestures are blocked, and buttons from index 1 on show the other
    /// throwables in sorted order. The main item is excluded. Example: 4 buttons and 2 other
    /// throwables show buttons 1 and 2 and hide button 3.
    /// </summary>
    private void showThrowablesList()
    {
        FPSGestures.AreGesturesBlocked = true;
        bWasThrowablesListShown = false;
        bThrowablesListIsBeingShown = true;

        Item currentItem = ThrowableButtons[0].CurrentItem;
        getAvailableThrowableItems(ref tempThrowableItemsList, currentItem);

        int sortedIndex = 0;

        for (int i = 1; i < ThrowableButtons.Length; ++i)
        {
            UIThrowableButton throwableButton = ThrowableButtons[i];
            Item candidate = sortedIndex < tempThrowableItemsList.size ? tempThrowableItemsList[sortedIndex] : null;
            throwableButton.CurrentItem = candidate;
            throwableButton.Refresh();
            throwableButton.Visible = (candidate != null);

            ++sortedIndex;
        }
    }

    private void hideThrowablesList()
    {
        FPSGestures.AreGesturesBlocked = false;
        // Records whether the list was actually open, which onCurrentThrowablePress reads to skip
        // the throw on release.
        bWasThrowablesListShown = bThrowablesListIsBeingShown;
        bThrowablesListIsBeingShown = false;

        if (hilightedThrowableButton != null)
        {
            hilightedThrowableButton.IsForcedPressedState = false;
            hilightedThrowableButton = null;
        }

        // Button 0 is the main throwable and stays visible. Only the list buttons are hidden.
        for (int i = 1; i < ThrowableButtons.Length; ++i)
        {
            ThrowableButtons[i].Visible = false;
        }
    }

    #endregion

    #endregion
}
