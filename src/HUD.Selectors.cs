/*
 * Drives the weapon selector, quest selector and debuff icons, answers clicks on the
 * characteristic icons, and routes global UI events, alongside the nested data types and enums the
 * HUD uses. The weapon list and the selector arrow come from the same walk: equipped slots first,
 * skipping the selected weapon that button 0 shows, then unequipped weapons from
 * gatherUnequippedWeapons, with at most one empty entry. Both walks share tempWeaponsList and
 * tempWeaponsMap. Debuffs fill the first hidden button or wait in a queue that is drained as
 * buttons free up. onGlobalUIEvent picks list entries on release, highlights them while dragging,
 * places the floating joystick and fires double-tap throws.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class HUD : CachedMonoBehaviour {

    #region WEAPON SELECTOR

    /// <summary>
    /// Fills WeaponButtons from index 1 and leaves button 0 holding the current weapon. Returns
    /// false when no button got an entry, and in that case sets no auto-close time. Example with
    /// WeaponsCount 3, selected index 1, two unequipped weapons and 6 buttons: slot 0 goes to
    /// button 1, index 1 is skipped so slot 2 goes to button 2, then unequipped[0] and
    /// unequipped[1] go to buttons 3 and 4.
    /// </summary>
    private bool showWeaponsList() {
        bWeaponsListIsBeingShown = true;

        // curInventoryIndex walks slot indices and then keeps counting past WeaponsCount.
        // curWeaponSelectorIndex is the next button to fill, and starts at 1 because button 0 is
        // the selector itself. extraInventoryIndex walks tempWeaponsList.
        int curInventoryIndex = 0;
        int curWeaponSelectorIndex = 1;
        int extraInventoryIndex = 0;

        bool canFishingHandBeShown = FishingRod.IsFishingAllowed();
        // If button 0 already shows no weapon, the empty entry counts as shown, so the list never
        // adds a second empty button.
        bool isEmptyEntryShown = (WeaponButtons[0].CurrentWeapon == null);
        // This turns false for good once the slot index passes WeaponsCount. It decides the
        // EQUIPPED phase and the bullet overlay.
        bool isCurrentWeaponEquipped = true;

        gatherUnequippedWeapons(ref tempWeaponsList);

        // i counts passes, not buttons. Passes that are undone with i-- don't count, and
        // curWeaponSelectorIndex tracks how many buttons were really filled.
        for (int i = 1; i < WeaponButtons.Length; i++) {
            // The selected weapon's slot is already on button 0, so its index is stepped over
            // before the read.
            if (curInventoryIndex == GameClient.player.InventorySlots.GetWeaponIndex()) {
                curInventoryIndex++;
            }

            // The slot weapon is read first. Past the equipped slots it is replaced by the next
            // unequipped weapon while any remain.
            WeaponItem weapon = GameClient.player.InventorySlots.GetWeapon(curInventoryIndex);
            if (curInventoryIndex >= GameClient.player.InventorySlots.WeaponsCount) {
                isCurrentWeaponEquipped = false;
                if (extraInventoryIndex < tempWeaponsList.size) {
                    weapon = tempWeaponsList.buffer[extraInventoryIndex];
                    extraInventoryIndex++;
                }
            }

            // In story mode, when the inventory is unavailable, a premium weapon gets no button and
            // its pass does not count toward the loop bound.
            if (GlobalPlayerData.S.CurrentGameMode == GameModes.STORY && weapon != null && weapon.IsPremium && !GameClient.player.PlayerData.IsInventoryAvailable) {
                // Undoing the pass keeps the loop from spending its count here. The index is
                // advanced explicitly because continue skips the increment at the end of the loop.
                i--;
                curInventoryIndex++;
                continue;
            }
            // When fishing isn't allowed, a fishing rod turns into a null entry, so it can only
            // appear as the empty entry.
            if (!canFishingHandBeShown && weapon != null && weapon.WeaponType == WeaponItem.Types.FISHING_ROD) {
                weapon = null;
            }

            // A real weapon always gets a button. A null entry gets one only if no empty entry has
            // been shown yet.
            bool doWeaponButtonExist = (weapon != null || !isEmptyEntryShown);
            if (doWeaponButtonExist) {
                UIWeaponButton weaponButton = WeaponButtons[curWeaponSelectorIndex];
                // Phase and overlay are rewritten on every showing, so buttons reused from an
                // earlier, different list don't keep stale marks.
                weaponButton.Phase = (int)(isCurrentWeaponEquipped ? WeaponButtonPhases.EQUIPPED : WeaponButtonPhases.DEFAULT);
                weaponButton.CurrentWeapon = weapon;
                weaponButton.IsBroken = (weapon != null && weapon.IsBroken);
                weaponButton.UpdateAmmo();
                weaponButton.Visible = true;
                weaponButton.OverlayText = isCurrentWeaponEquipped ? '•'.ToString() : string.Empty;
                weaponButton.SecondaryOverlayText = (weapon != null ? weapon.Title : string.Empty);
                UILabel secondaryLabel = weaponButton.GetLabel(2);
                // The colour is set in both cases so a premium colour from an earlier showing
                // doesn't stick to the label at index 2.
                secondaryLabel.color = weapon != null && weapon.IsPremium ? UIColors.Instance.PremiumItemColor : Color.white;

                // After the first null entry has a button, every later null entry is dropped.
                if (weapon == null) {
                    isEmptyEntryShown = true;
                }

                curWeaponSelectorIndex++;
            } else if (isCurrentWeaponEquipped) {
                i--;
            }

            curInventoryIndex++;
        }

        // No button was filled, so the caller gets false and the hide time is left alone.
        if (curWeaponSelectorIndex == 1) {
            return false;
        }

        // Hides the buttons left over from an earlier, longer list.
        for (int i = curWeaponSelectorIndex; i < WeaponButtons.Length; i++) {
            WeaponButtons[i].Visible = false;
        }

        // Sets the deadline after which the list closes on its own.
        weaponsListHideTime = Time.time + GameSettings.S.HUDWeaponsListAutoClosureTime;

        return true;
    }

    /// <summary>
    /// Button 0 stays visible. Only its forced-pressed look is cleared, along with hiding the list
    /// entries.
    /// </summary>
    private void hideWeaponsList() {
        bWeaponsListIsBeingShown = false;

        for (int i = 1; i < WeaponButtons.Length; i++) {
            WeaponButtons[i].Visible = false;
        }

        WeaponButtons[0].IsForcedPressedState = false;
    }
    #endregion

    #region QUEST SELECTOR

    /// <summary>
    /// Returns early on an empty quest list, before gestures are blocked. An open list keeps FPS
    /// gestures blocked until hideQuestsList.
    /// </summary>
    private void showQuestsList() {
        getQuests(ref tempQuestList, activeTask);
        if (tempQuestList.size == 0) {
            return;
        }

        FPSGestures.AreGesturesBlocked = true;

        // hideQuestsList copies the showing flag into bWasQuestsListShown, so it records whether a
        // list was open when it was last hidden.
        bWasQuestsListShown = false;
        bQuestsListIsBeingShown = true;

        // The first pass gives quests to the first buttons in order and reads each BackgroundWidth
        // after CurrentQuest is set. The second pass widens every shown button to the widest, so
        // widths 120, 180 and 150 all become 180.
        int maxBackgroundWidth = 0;
        for (int i = 0; i < QuestButtons.Length; i++) {
            UIQuestButton questButton = QuestButtons[i];
            QuestTaskData questTaskData = (i < tempQuestList.size) ? tempQuestList[i] : null;
            if (questTaskData != null) {
                questButton.CurrentQuest = questTaskData;
                int backgroundWidth = questButton.BackgroundWidth;
                if (backgroundWidth > maxBackgroundWidth) {
                    maxBackgroundWidth = backgroundWidth;
                }
            }
            questButton.Visible = (questTaskData != null);
        }
        for (int i = 0; i < QuestButtons.Length; i++) {
            UIQuestButton questButton = QuestButtons[i];
            // The first pass fills buttons from index 0 with no gaps, so the first hidden button
            // marks the end of the list.
            if (!questButton.Visible) {
                break;
            }
            questButton.BackgroundWidth = maxBackgroundWidth;
        }
    }

    private void hideQuestsList() {
        FPSGestures.AreGesturesBlocked = false;
        bWasQuestsListShown = bQuestsListIsBeingShown;
        bQuestsListIsBeingShown = false;

        // Clears the drag highlight that onGlobalUIEvent left on a quest button.
        if (hilightedQuestButton != null) {
            hilightedQuestButton.IsForcedPressedState = false;
            hilightedQuestButton = null;
        }
        for (int i = 0; i < QuestButtons.Length; i++) {
            QuestButtons[i].Visible = false;
        }
    }
    #endregion

    /// <summary>
    /// Collects unequipped inventory weapons and keeps one per item ID, the one with the highest
    /// Durability. Copies of ID 7 at 40 and 90 keep the 90 one, and on a tie the first found stays.
    /// If GetItemsByType returns null, the list is left empty.
    /// </summary>
    private void gatherUnequippedWeapons(ref BetterList<WeaponItem> weaponsList) {
        tempWeaponsMap.Clear();
        weaponsList.Clear();

        List<Item> inventoryWeapons = GameClient.player.Inventory.GetItemsByType(Item.Types.WEAPON);
        if (inventoryWeapons != null) {
            for (int i = 0; i < inventoryWeapons.Count; i++) {
                Item item = inventoryWeapons[i];
                if (GameClient.player.InventorySlots.IsItemEquipped(item.ID)) {
                    continue;
                }

                // The cast assumes every WEAPON-type item is a WeaponItem. Any other type throws
                // InvalidCastException.
                WeaponItem weaponItem = (WeaponItem)item;
                WeaponItem storedWeaponItem = null;
                if (tempWeaponsMap.TryGetValue(item.ID, out storedWeaponItem)) {
                    if (storedWeaponItem.Durability < weaponItem.Durability) {
                        tempWeaponsMap[item.ID] = weaponItem;
                    }
                } else {
                    tempWeaponsMap.Add(item.ID, weaponItem);
                }
            }

            // Dictionary enumeration order isn't guaranteed, so the sort that follows is what
            // fixes the display order.
            foreach (KeyValuePair<int, WeaponItem> pair in tempWeaponsMap) {
                weaponsList.Add(pair.Value);
            }

            weaponsList.Sort(WeaponItemsComparator);
        }
    }

    /// <summary>
    /// The arrow shows when a throwable exists beyond the one the main button holds. An empty
    /// button needs at least one in the inventory list and a filled button needs at least two, so
    /// holding one with two listed shows the arrow and holding one with one listed does not.
    /// </summary>
    private void updateThrowablesSelectorPhase() {
        UIThrowableButton throwableButton = ThrowableButtons[0];
        List<Item> inventoryThrowables = GameClient.player.Inventory.GetItemsByType(Item.Types.THROWABLE);
        bool areThereThrowables = ((throwableButton.CurrentItem == null && inventoryThrowables != null && inventoryThrowables.Count > 0) ||
            (throwableButton.CurrentItem != null && inventoryThrowables != null && inventoryThrowables.Count > 1));
        throwableButton.Phase = (int)(areThereThrowables ? ThrowableSelectorPhases.WITH_ARROW : ThrowableSelectorPhases.DEFAULT);
    }

    /// <summary>
    /// Repeats the walk in showWeaponsList without touching any buttons, and stops at the first
    /// entry that would get a button. Its rules must match showWeaponsList, or the arrow will
    /// promise a list that doesn't open.
    /// </summary>
    private void updateWeaponSelectorPhase() {
        UIWeaponButton weaponButton = WeaponButtons[0];
        bool isMorePresent = false;

        int curInventoryIndex = 0;
        int extraInventoryIndex = 0;

        bool canFishingHandBeShown = FishingRod.IsFishingAllowed();
        bool isEmptyEntryShown = (weaponButton.CurrentWeapon == null);
        bool isCurrentWeaponEquipped = true;

        gatherUnequippedWeapons(ref tempWeaponsList);

        for (int i = 1; i < WeaponButtons.Length; i++) {
            if (curInventoryIndex == GameClient.player.InventorySlots.GetWeaponIndex()) {
                curInventoryIndex++;
            }

            WeaponItem weapon = GameClient.player.InventorySlots.GetWeapon(curInventoryIndex);
            if (curInventoryIndex >= GameClient.player.InventorySlots.WeaponsCount) {
                isCurrentWeaponEquipped = false;
                if (extraInventoryIndex < tempWeaponsList.size) {
                    weapon = tempWeaponsList.buffer[extraInventoryIndex];
                    extraInventoryIndex++;
                }
            }

            if (GlobalPlayerData.S.CurrentGameMode == GameModes.STORY && weapon != null && weapon.IsPremium && !GameClient.player.PlayerData.IsInventoryAvailable) {
                i--;
                curInventoryIndex++;
                continue;
            }
            if (!canFishingHandBeShown && weapon != null && weapon.WeaponType == WeaponItem.Types.FISHING_ROD) {
                weapon = null;
            }

            // Any entry that showWeaponsList would give a button means the list has something, so
            // the walk can stop here.
            if (weapon != null || !isEmptyEntryShown) {
                isMorePresent = true;
                break;
            } else if (isCurrentWeaponEquipped) {
                i--;
            }

            curInventoryIndex++;
        }

        // With nothing to list, the selector drops its arrow.
        weaponButton.Phase = (int)(isMorePresent ? WeaponSelectorPhases.DEFAULT : WeaponSelectorPhases.WITHOUT_ARROW);
    }

    private void onHealthIconClick() {
        // Asks for exactly the missing amount, so MaxHealth 100 and HP 65 requests 35. At full
        // health nothing is used.
        float healthToRecover = GameClient.player.PlayerData.MaxHealth - GameClient.player.PlayerData.HP;
        if (healthToRecover > 0) {
            GameClient.player.UseOptimalItem(Player.OptimalItemTypes.HEALTH_RECOVERY, healthToRecover);
        }
    }

    private void onSatiationIconClick() {
        // Satiation is measured against a fixed 100, so a value of 72 asks for 28.
        float satiationToRecover = 100f - GameClient.player.PlayerData.Satiation;
        if (satiationToRecover > 0) {
            GameClient.player.UseOptimalItem(Player.OptimalItemTypes.SATIATION_RECOVERY, satiationToRecover);
        }
    }

    private void onMoraleIconClick() {
        // Morale uses the same fixed 100 ceiling as satiation.
        float moraleToRecover = 100f - GameClient.player.PlayerData.Morale;
        if (moraleToRecover > 0) {
            GameClient.player.UseOptimalItem(Player.OptimalItemTypes.MORALE_RECOVERY, moraleToRecover);
        }
    }

    private void onVirusIconClick() {
        // Acts only while the radiation state is positive, and passes the current RadiationLevel
        // as the amount to recover.
        if (Debuffs.RadiationDamage.curRadationState > 0) {
            GameClient.player.UseOptimalItem(Player.OptimalItemTypes.VIRUS_RECOVERY, GameClient.player.PlayerData.RadiationLevel);
        }
    }

    #region DEBUFFS/DE-DEBUFFS FUNCTIONS

    /// <summary>
    /// Hidden and unsupported debuffs are ignored here and on removal alike, so counts stay
    /// balanced. A type code that already has a button only raises its Count. Otherwise the first
    /// hidden button in debuffButtonsList takes the debuff, or it waits in queuedDebuffsList when
    /// all buttons are visible. Every button in debuffTypesMap is visible with a Count of at least
    /// 1.
    /// </summary>
    private void onAppliedPlayerDebuff(Debuffs.BaseDebuff debuff) {
        if (debuff.IsHidden || !UIDebuffButton.IsDebuffSupported(debuff)) {
            return;
        }

        UIDebuffButton debuffButton = null;
        if (debuffTypesMap.TryGetValue(debuff.GetTypeCode(), out debuffButton)) {
            debuffButton.Count++;
        } else {
            UIDebuffButton debuffButtonToShow = null;
            for (int i = 0; i < debuffButtonsList.size; i++) {
                UIDebuffButton currentDebuffButton = debuffButtonsList.buffer[i];
                if (!currentDebuffButton.Visible) {
                    debuffButtonToShow = currentDebuffButton;
                    break;
                }
            }

            if (debuffButtonToShow != null) {
                debuffButtonToShow.Debuff = debuff;
                debuffButtonToShow.Count = 1;
                debuffButtonToShow.Visible = true;
                debuffTypesMap.Add(debuff.GetTypeCode(), debuffButtonToShow);
                // Reposition lays out the group again now that a button has become visible.
                DebuffsGroup.Reposition(true);
            } else {
                // The queued instance is kept as it is, so removal can find it by reference.
                queuedDebuffsList.Add(debuff);
            }
        }
    }

    private void onRemovedPlayerDebuff(Debuffs.BaseDebuff debuff) {
        if (debuff.IsHidden || !UIDebuffButton.IsDebuffSupported(debuff)) {
            return;
        }

        int debuffTypeCode = debuff.GetTypeCode();
        // A type with a button loses one from its count. Otherwise the queued instance is removed
        // by reference, and at most one copy goes.
        if (!removeRegisteredDebuff(debuffTypeCode, true)) {
            for (int i = 0; i < queuedDebuffsList.size; i++) {
                if (queuedDebuffsList[i] == debuff) {
                    queuedDebuffsList.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns true only if the type code has a button. The button is cleared, hidden and
    /// unregistered when its Count reaches 0. The group is repositioned after any decrement.
    /// </summary>
    private bool removeRegisteredDebuff(int debuffTypeCode, bool bUpdateDebuffsList) {
        UIDebuffButton debuffButton = null;
        if (debuffTypesMap.TryGetValue(debuffTypeCode, out debuffButton)) {
            debuffButton.Count--;
            if (debuffButton.Count == 0) {
                debuffButton.Debuff = null;
                debuffButton.Visible = false;
                debuffTypesMap.Remove(debuffTypeCode);
            }

            DebuffsGroup.Reposition(true);
            // This runs even when the count didn't reach zero. In that case no button is free, so
            // the dequeued debuff goes back to the end of the queue unless its type already has a
            // button.
            if (bUpdateDebuffsList) {
                onDebuffControlBecameAvailable();
            }

            return true;
        }
        return false;
    }

    private void onDebuffControlBecameAvailable() {
        // Moves only the head of the queue, one entry per call.
        if (queuedDebuffsList.size > 0) {
            Debuffs.BaseDebuff debuff = queuedDebuffsList[0];
            queuedDebuffsList.RemoveAt(0);
            onAppliedPlayerDebuff(debuff);
        }
    }
    #endregion

    public bool IsPointInJoystickMovementArea(Vector2 pos) {
        // The screen position is converted to UI coordinates before the rectangle test, which uses
        // no margin.
        pos = UI.ConvertPositionToUIPosition(pos);
        return UI.IsPointInRect(pos, JoystickMovementArea, Vector2.zero);
    }

    #region UI LISTENERS

    private void OnTimeOfTheDayChanged(TimeOfTheDay timeOfTheDay) {
        // An interpolator that is already running isn't restarted, so quick changes in a row don't
        // reset the animation.
        if (!timeIndicatorInterpolator.IsActive) {
            timeIndicatorInterpolator.Start();
        }
    }

    private void onRadiationControllerActivated() {
        VirusIcon.Visible = true;
        VirusGradeIcon.Visible = true;
        PlayerVirusLabel.Visible = true;
        // Both adjustments are applied to the current values, so each call shrinks the background
        // and moves the group left again.
        CharacteristicsBackground.width -= PrimaryMapCharacteristicsBackgroundWidthDelta;
        Useful.RepositionX(DebuffsGroup.CachedTransform, DebuffsGroup.CachedTransform.localPosition.x - PrimaryMapDebuffsGroupXDelta, true);
    }

    private void onScreenResize() {
        BlackoutTexture.width = UIRoot.Root.activeWidth;
        BlackoutTexture.height = UIRoot.Root.activeHeight;
        // The UI areas are recalculated before the colliders are refreshed, so the colliders pick
        // up the new sizes.
        recalculateUIAreas();
        UI.ForceUpdateBoxColliders(CachedGameObject);
    }

    private void onGlobalUIEvent(UICamera.UIEventType eventType, GameObject go, object data) {
        // Any click outside the active task check button unchecks it.
        if (eventType == UICamera.UIEventType.ON_CLICK && go != ActiveTaskCheckButton.CachedGameObject && ActiveTaskCheckButton.IsChecked) {
            ActiveTaskCheckButton.IsChecked = false;
        }

        // A null target means the click hit no UI, so it may pick up an item.
        if (eventType == UICamera.UIEventType.ON_CLICK && go == null) {
            if (CanPickItem) {
                FPSPlayer.Instance.PickItem = true;
            }
        } else if (eventType == UICamera.UIEventType.ON_PRESS && !(bool)data) {
            if (UICamera.currentTouch != null && UICamera.currentTouch.current != null) {
                UIThrowableButton throwableButton = UICamera.currentTouch.current.GetComponent<UIThrowableButton>();
                UIWeaponButton weaponButton = (throwableButton == null) ? UICamera.currentTouch.current.GetComponent<UIWeaponButton>() : null;
                // Quest buttons are looked up only in second-map mode, and only when the touch
                // isn't on a throwable or weapon button.
                UIQuestButton questButton = (GlobalPlayerData.S.IsSecondMapMode() && throwableButton == null && weaponButton == null) ? UICamera.currentTouch.current.GetComponent<UIQuestButton>() : null;

                if (throwableButton != null) {
                    UIThrowableButton currentThrowableButton = ThrowableButtons[0];
                    // Releasing on the main throwable button changes nothing. Otherwise the list
                    // button's item moves to the main button and the list button is emptied. The
                    // stored ID is -1 when no item moved.
                    if (currentThrowableButton != throwableButton) {
                        currentThrowableButton.CurrentItem = throwableButton.CurrentItem;
                        throwableButton.CurrentItem = null;
                        GameClient.player.PlayerData.SelectedThrowableItemID = (currentThrowableButton.CurrentItem != null) ? currentThrowableButton.CurrentItem.ID : -1;
                    }
                } else if (questButton != null) {
                    selectQuest(questButton.CurrentQuest);
                } else if (weaponButton != null && weaponButton != FireButton && weaponButton != WeaponButtons[0]) {
                    WeaponItem selectedWeapon = weaponButton.CurrentWeapon;
                    // An unequipped weapon is first put into the slot for its equipment type,
                    // after removing whatever occupies that slot.
                    if (selectedWeapon != null && !GameClient.player.InventorySlots.IsItemEquipped(selectedWeapon.ID)) {
                        int slotID = GameClient.player.InventorySlots.GetSlotID(selectedWeapon.EquipmentType);
                        Item slotItem = GameClient.player.InventorySlots.GetItemForSlot(slotID);
                        if (slotItem != null) {
                            GameClient.player.InventorySlots.RemoveItem(slotItem);
                        }
                        GameClient.player.InventorySlots.InsertItem(selectedWeapon, slotID, true);
                    }
                    // This also runs for the empty entry and passes null.
                    GameClient.player.InventorySlots.SetWeapon(selectedWeapon);

                    if (selectedWeapon != null) {
                        string message = string.Empty;
                        // A localized message per weapon is looked up by its identifier. Without
                        // one, the generic message is formatted with the weapon's title and shown
                        // for 2 seconds.
                        string customMessageKey = "UI/HUD/CustomWeaponMessages/" + ItemIdentifiers.S.GetValue(selectedWeapon.ID);
                        if (Locale.Instance.ContainsKey(customMessageKey)) {
                            message = Locale.Instance.Get(customMessageKey, null);
                        } else {
                            message = string.Format(Locale.Instance.Get("UI/HUD/EquippedWeaponMessage", null), selectedWeapon.Title);
                        }
                        Instance.ShowPopupMessage(message, 2f, UIColors.Instance.PlaceholderPopupMessageColor, string.Empty, string.Empty, string.Empty, string.Empty, UIPopupLabel.IconAlignTypes.LEFT, true);
                    }
                }
            }

            // Every release closes open lists. The weapon list stays open only when the release
            // lands on its own selector button.
            if (bThrowablesListIsBeingShown) {
                hideThrowablesList();
            }
            if (bWeaponsListIsBeingShown && go != WeaponButtons[0].CachedGameObject) {
                hideWeaponsList();
            }
            if (bQuestsListIsBeingShown) {
                hideQuestsList();
            }
        } else if (eventType == UICamera.UIEventType.ON_DRAG) {
            if (bThrowablesListIsBeingShown) {
                Vector2 cursorPos = getCursorPos();
                UIThrowableButton underlyingButton = getUnderlyingButton<UIThrowableButton>(cursorPos, 1, ref ThrowableButtons);
                if (hilightedThrowableButton != null) {
                    hilightedThrowableButton.IsForcedPressedState = false;
                    hilightedThrowableButton = null;
                }
                if (underlyingButton != null) {
                    underlyingButton.IsForcedPressedState = true;
                    hilightedThrowableButton = underlyingButton;
                }
            } else if (bQuestsListIsBeingShown) {
                Vector2 cursorPos = getCursorPos();
                UIQuestButton underlyingButton = getUnderlyingButton<UIQuestButton>(cursorPos, 0, ref QuestButtons);
                if (hilightedQuestButton != null) {
                    hilightedQuestButton.IsForcedPressedState = false;
                    hilightedQuestButton = null;
                }
                if (underlyingButton != null) {
                    underlyingButton.IsForcedPressedState = true;
                    hilightedQuestButton = underlyingButton;
                }
            }
        }

        // The joystick appears where a touch lands on empty space or on the craft controller, if
        // that point is in the movement area. Only the touch that placed it can hide it, matched
        // by joystickTouchID.
        if (eventType == UICamera.UIEventType.ON_PRESS &&
            (go == null || (CraftController.Instance != null && go == CraftController.Instance.CachedGameObject))) {
            bool bPressed = (bool)data;
            Vector2 cursorPos = getCursorPos();
            if (bPressed && !bWasPressed && UI.IsPointInRect(cursorPos, JoystickMovementArea, Vector2.zero)) {
                // This undoes the shift made by getCursorPos and adds half the active size. At
                // width 1280, getCursorPos took away 128 and this adds 768, a net of +640 on x,
                // with half the height added to y.
                int widthDelta = UIRoot.Root.activeWidth - 1024;
                cursorPos.x += (UIRoot.Root.activeWidth + widthDelta) / 2f;
                cursorPos.y += UIRoot.Root.activeHeight / 2f;
                UI.RepositionXY(JoystickBackground, cursorPos.x, cursorPos.y, true);
                bWasPressed = bPressed;
                joystickTouchID = UICamera.currentTouchID;
                JoystickBackground.Visible = true;
                Joystick.Visible = true;
            } else if (!bPressed && joystickTouchID == UICamera.currentTouchID) {
                bWasPressed = false;
                joystickTouchID = -1;
                JoystickBackground.Visible = false;
                Joystick.Visible = false;
            }
        } else if (eventType == UICamera.UIEventType.ON_DOUBLE_CLICK && go == null && GlobalPlayerData.S.Settings.ThrowViaDoubleTap) {
            Vector2 cursorPos = getCursorPos();
            if (UI.IsPointInRect(cursorPos, ThrowablesActiveArea, Vector2.zero)) {
                onCurrentThrowablePress(ThrowableButtons[0], false);
            }
        }
    }

    /// <summary>
    /// Casts a ray up to 100 units from the main camera through the cursor. It looks for an
    /// interactiveObjectType component on the hit object, then on its direct parent only, and
    /// returns null when nothing is hit.
    /// </summary>
    private IInteractiveObject getInteractiveObjectUnderCursor(Vector3 cursorPos) {
        RaycastHit hitInfo;
        Ray ray = FPSPlayer.Instance.mainCamera.ScreenPointToRay(cursorPos);
        if (Physics.Raycast(ray, out hitInfo, 100f) && hitInfo.collider.gameObject != null) {
            GameObject hitObject = hitInfo.collider.gameObject;
            IInteractiveObject interactiveObject = (IInteractiveObject)hitObject.GetComponent(interactiveObjectType);
            if (interactiveObject == null && hitObject != null && hitObject.transform.parent != null) {
                interactiveObject = (IInteractiveObject)hitObject.transform.parent.GetComponent(interactiveObjectType);
            }
            return interactiveObject;
        }
        return null;
    }

    private void processInteractiveObjectClick(IInteractiveObject interactiveObject) {
        if (interactiveObject == null) {
            return;
        }

        Transform objectTransform = interactiveObject.GetTransform();
        Vector3 objectPosition = objectTransform.position;
        // If the object is within half the player collider's height above or below, its height is
        // flattened to the player's, so only horizontal distance counts.
        if (Mathf.Abs(FPSPlayer.Instance.CachedTransform.position.y - objectPosition.y) <= FPSPlayer.Instance.Collision.bounds.size.y * 0.5f) {
            objectPosition.y = FPSPlayer.Instance.CachedTransform.position.y;
        }

        // Squared lengths are compared, so a max distance of 3 gives a limit of 9. An object at a
        // horizontal offset of (2, 2) gives 8 and is activated.
        float squareDistance = (objectPosition - FPSPlayer.Instance.CachedTransform.position).sqrMagnitude;
        if (squareDistance <= GameSettings.S.InteractiveObjectMaxDistance * GameSettings.S.InteractiveObjectMaxDistance) {
            interactiveObject.Activate();
        }
    }

    /// <summary>
    /// Hit-tests in HUD-local coordinates by adding up the parents' localPosition up to
    /// CachedTransform. Parent scale and rotation aren't applied, and every button is assumed to be
    /// the size of the first button's collider. The chain must reach CachedTransform, or the walk
    /// hits a null parent. Returns the first match from firstButtonIndex onward.
    /// </summary>
    private T getUnderlyingButton<T>(Vector2 cursorPos, int firstButtonIndex, ref T[] buttonsArray) where T : UICustomButton {
        Transform parentTransform = buttonsArray[firstButtonIndex].CachedTransform.parent;
        Vector2 halfButtonSize = buttonsArray[firstButtonIndex].BoxCollision.size / 2f;
        Vector2 parentOffset = Vector2.zero;
        while (parentTransform != CachedTransform) {
            parentOffset.x += parentTransform.localPosition.x;
            parentOffset.y += parentTransform.localPosition.y;
            parentTransform = parentTransform.parent;
        }
        // Applies the same centring shift as getCursorPos, so the cursor and the button centres
        // share one frame.
        parentOffset.x -= (UIRoot.Root.activeWidth - 1024) / 2;

        for (int i = firstButtonIndex; i < buttonsArray.Length; i++) {
            T button = buttonsArray[i];
            Vector2 buttonCenter = parentOffset;
            buttonCenter.x += button.CachedTransform.localPosition.x;
            buttonCenter.y += button.CachedTransform.localPosition.y;
            if (cursorPos.x >= buttonCenter.x - halfButtonSize.x && cursorPos.x <= buttonCenter.x + halfButtonSize.x &&
                cursorPos.y >= buttonCenter.y - halfButtonSize.y && cursorPos.y <= buttonCenter.y + halfButtonSize.y) {
                return button;
            }
        }
        return null;
    }

    private Vector2 getCursorPos() {
        // Shifts x by half the width beyond 1024 using integer division, so width 1280 subtracts
        // 128 and width 1024 subtracts nothing.
        Vector2 cursorPos = UI.GetCursorPosition();
        cursorPos.x -= (UIRoot.Root.activeWidth - 1024) / 2;
        return cursorPos;
    }
    #endregion

    public class UITargetData {
        public IUITarget Target;
        public float VanishingTime;
    }

    public struct MessageData {
        public object MessageSource;
        public float MessageDuration;
        public bool bAlreadyLocalized;

        /// <summary>
        /// By default the duration is 0 and bAlreadyLocalized is false.
        /// </summary>
        public MessageData(object MessageSource, float MessageDuration = 0f, bool bAlreadyLocalized = false) {
            this.MessageSource = MessageSource;
            this.MessageDuration = MessageDuration;
            this.bAlreadyLocalized = bAlreadyLocalized;
        }
    }

    internal struct PopupMessageData {
        public PopupMessageAnimationTypes AnimationType;
        public UIPopupLabel PopupLabel;
        public CustomInterpolator factorInterpolator;
        public float ActivationTime;

        /// <summary>
        /// Building this value starts the animation at once. The curve depends on the animation
        /// type, the interpolator starts right away and ActivationTime is stamped with the current
        /// time.
        /// </summary>
        public PopupMessageData(PopupMessageAnimationTypes animationType, UIPopupLabel popupLabel, float animationDuration) {
            AnimationType = animationType;
            PopupLabel = popupLabel;
            factorInterpolator = new CustomInterpolator(animationType == PopupMessageAnimationTypes.FROM_CENTER_TO_PLACEHOLDER_MENU ? UIAnimationCurves.Instance.HUDConstructionPopupMessageCurve : UIAnimationCurves.Instance.HUDPopupMessageCurve, false);
            factorInterpolator.Duration = animationDuration;
            factorInterpolator.Start();
            ActivationTime = Time.time;
        }
    }

    internal struct DelayedPopupMessageData {
        public PopupMessageAnimationTypes animationType;
        public string message;
        public string iconFolder;
        public string iconName;
        public string backgroundSpriteName;
        public string overlaySpriteName;
        public UIPopupLabel.IconAlignTypes AlignType;
        public float TTL;
        public Color color;
        public float activationTime;

        /// <summary>
        /// Copies every popup argument unchanged, including the activationTime chosen by the
        /// caller.
        /// </summary>
        public DelayedPopupMessageData(
            PopupMessageAnimationTypes AnimationType,
            string message,
            string iconFolder,
            string iconName,
            string backgroundSpriteName,
            string overlaySpriteName,
            UIPopupLabel.IconAlignTypes alignType,
            float TTL,
            Color color,
            float activationTime) {

            animationType = AnimationType;
            this.message = message;
            this.iconFolder = iconFolder;
            this.iconName = iconName;
            this.backgroundSpriteName = backgroundSpriteName;
            this.overlaySpriteName = overlaySpriteName;
            AlignType = alignType;
            this.TTL = TTL;
            this.color = color;
            this.activationTime = activationTime;
        }
    }

    internal struct Delayed3DLabel {
        public Vector3 hostPosition;
        public float hostHeight;
        public string text;
        public Color color;
        public float activationTime;
        public bool bTopMost;

        /// <summary>
        /// Holds the label's text, colour and host placement together with the activationTime given
        /// by the caller.
        /// </summary>
        public Delayed3DLabel(Vector3 hostPosition, float hostHeight, string text, Color color, float activationTime, bool bTopMost) {
            this.hostPosition = hostPosition;
            this.hostHeight = hostHeight;
            this.text = text;
            this.color = color;
            this.activationTime = activationTime;
            this.bTopMost = bTopMost;
        }
    }

    internal struct RangedMobData {
        public Transform Mob;
        public UISprite Indicator;
        public CustomInterpolator Interpolator;

        /// <summary>
        /// The fade interpolator starts on construction with the configured duration.
        /// </summary>
        public RangedMobData(UISprite indicator, Transform mob) {
            Indicator = indicator;
            Mob = mob;
            Interpolator = new CustomInterpolator(UIAnimationCurves.Instance.HUDRangedMobIndicatorFadeCurve, true);
            Interpolator.Duration = GameSettings.S.HUDRangedMobIndicatorFadeDuration;
            Interpolator.Start();
        }
    }

    internal struct QuestMessageData {
        public string Message;
        public bool bUseInfoBox;

        public QuestMessageData(string message, bool bUseInfoBox) {
            Message = message;
            this.bUseInfoBox = bUseInfoBox;
        }
    }

    internal struct IngredientData {
        public int ItemID;
        public RecipeData Recipe;

        public IngredientData(int itemID, RecipeData recipe) {
            ItemID = itemID;
            Recipe = recipe;
        }
    }

    internal struct NearestConstructionData {
        public float SquareDistance;
        public RecipeData.Types Type;

        public NearestConstructionData(float squareDistance, RecipeData.Types type) {
            SquareDistance = squareDistance;
            Type = type;
        }
    }

    internal struct NightMessageObject {
        public BlueprintData blueprint;
        public Item item;
        public QuestTaskData quest;
        public QuestTaskDescriptor secondaryQuestDescriptor;

        /// <summary>
        /// Each constructor sets exactly one of the four references and nulls the rest, so the
        /// non-null one shows which kind of object the message is about.
        /// </summary>
        public NightMessageObject(BlueprintData blueprint) {
            this.blueprint = blueprint;
            item = null;
            quest = null;
            secondaryQuestDescriptor = null;
        }

        public NightMessageObject(Item item) {
            this.blueprint = null;
            this.item = item;
            quest = null;
            secondaryQuestDescriptor = null;
        }

        public NightMessageObject(QuestTaskData quest) {
            blueprint = null;
            item = null;
            this.quest = quest;
            secondaryQuestDescriptor = null;
        }

        public NightMessageObject(QuestTaskDescriptor secondaryQuestDescriptor) {
            blueprint = null;
            item = null;
            quest = null;
            this.secondaryQuestDescriptor = secondaryQuestDescriptor;
        }
    }

    private enum CampfireFuelButtonStates {
        DEFAULT,
        INGREDIENTS_ADDED,
        NO_INGREDIENTS,
        INGREDIENTS_CAN_BE_ADDED,
    }

    public enum CrosshairTypes {
        DEFAULT,
        OUT_OF_RANGE,
        AUTO_AIM,
    }

    private enum HealthIconStates {
        DEFAULT,
        VIRUS,
    }

    public delegate HUD.ProgressData ProgressDataRequestDelegate();

    private enum NightArrowPhases {
        CONSTRUCTION,
        PLACEHOLDER,
    }

    private enum NightMessageModes {
        NONE,
        CAMPFIRE,
        OUTBURST,
    }

    private enum NightMessageStates {
        NONE,
        VISIBLE,
        HIDDEN,
    }

    public enum PopupMessageAnimationTypes {
        FROM_CENTER_TO_TOP,
        FROM_CENTER_TO_INVENTORY,
        FROM_CENTER_TO_CHARACTERISTICS,
        FROM_CENTER_TO_MENU,
        FROM_CENTER_TO_WEAPON_SELECTOR,
        FROM_CENTER_TO_PLACEHOLDER_MENU,
        LEARNED_RECIPE,
    }

    public struct ProgressData {
        public float ProgressFactor;
        public string ProgressString;
    }

    private enum QuestSelectorPhases {
        DEFAULT,
        WITH_ARROW,
    }

    private enum RangedMobIndicatorStates {
        DEFAULT,
        VISIBLE,
    }

    private enum SlotButtonPhases {
        DEFAULT,
        EMPTY,
    }

    public enum ThreeDimensionalButtonTypes {
        DEFAULT,
        CRAFT,
        TOP_MOST,
    }

    public delegate float TimeRequestDelegate();

    private enum ThrowableSelectorPhases {
        DEFAULT,
        WITH_ARROW,
    }

    private enum VirusGradeStates {
        DEFAULT,
        CONTAMINATION
    }

    /// <summary>
    /// These values are cast to int and assigned to UIWeaponButton.Phase.
    /// </summary>
    private enum WeaponButtonPhases {
        DEFAULT,
        EQUIPPED,
    }

    private enum WeaponProgressBarStates {
        DEFAULT,
        BROKEN,
    }

    /// <summary>
    /// Cast to int for the selector button's Phase. WITHOUT_ARROW means the list would be empty.
    /// </summary>
    private enum WeaponSelectorPhases {
        DEFAULT,
        WITHOUT_ARROW,
    }
}
