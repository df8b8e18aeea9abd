/*
 * Builds the HUD once when the component wakes. It spawns the music player and records the
 * starting sizes of a few widgets. It then creates fixed pools of hidden buttons under their
 * groups (artifact indicators, craft shortcuts, campfire fuel, debuffs, slots) and binds their
 * click handlers. When Useful.IsIPhoneResolution reports a phone screen, a long block enlarges and
 * moves many widgets, carrying running offsets such as xPosDelta from one widget to the next so
 * that neighbours do not overlap. After that block it stores layout defaults, recalculates the UI
 * areas, squares distance thresholds, creates interpolators, replays the player's current debuffs
 * and subscribes to debuff and screen-resize events.
 */
using UnityEngine;
using Debuffs;
using Useful_class;

public partial class HUD : CachedMonoBehaviour
{
    private void Awake() {
        // A copy of the music player prefab is spawned each time this runs, and no reference to it
        // is kept here.
        Instantiate(MusicPlayerPrefab);

        // Init local variables.
        BlackoutTexture.width = UIRoot.Root.activeWidth;
        BlackoutTexture.height = UIRoot.Root.activeHeight;

        // These are read before the phone block runs. That block changes only the crosshair's
        // localScale, not its widget size, so these values stay the unscaled width and height.
        defaultCrosshairSize.x = Crosshair.width;
        defaultCrosshairSize.y = Crosshair.height;

        // Stores the quest indicator texture's starting shader in a field, before anything else in
        // this method touches the indicator.
        defaultQuestIndicatorTextureShader = QuestIndicator.DynamicTexture.shader;

        // Both indicators start hidden, and either one opens the mini map window through the same
        // handler when clicked.
        QuestIndicator.Visible = false;
        PlaceholderIndicator.Visible = false;
        QuestIndicator.CollisionControl.onClickAction = openMiniMapWindow;
        PlaceholderIndicator.CollisionControl.onClickAction = openMiniMapWindow;

        // The left and right damage marks start hidden. damageMarksInterpolator is created further
        // down, so it does not exist yet at this point.
        LeftDamageMark.Visible = false;
        RightDamageMark.Visible = false;

        // Sets the fishing state through its property at startup, so whatever that setter does
        // also runs here.
        IsFishing = false;

        // Each interpolator gets its own instance built on a curve taken from the shared
        // UIAnimationCurves asset. Instances that share one curve still advance independently.
        inventoryButtonInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.HUDInventoryButtonCurve);
        recipesButtonInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.HUDRecipesButtonCurve);
        tasksButtonInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.HUDTasksButtonCurve);
        crosshairInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.UICrosshairAnimationCurve);
        timeIndicatorInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.HUDTimeIndicatorCurve);

        // Unity's GetComponent looks only on this GameObject and returns null if no AudioManager
        // is attached.
        audioManager = GetComponent<AudioManager>();
        // Reads the static BlueprintsManager instance, which must already be set when this Awake
        // runs.
        bluePrintsManager = BlueprintsManager.S;

        // Computed once and used twice: for the fuel button font sizes and for the whole adaptive
        // layout block below.
        bool areMobileScreenParametersActive = Useful.IsIPhoneResolution();

        // Creates a fixed pool of six artifact indicator buttons under their group, each hidden
        // and sharing one click handler. Other code reaches them through artifactIndicators by
        // index.
        for (int i = 0; i < 6; ++i) {
            UIArtifactIndicatorButton artifactIndicator = UI.AddUIObject<UIArtifactIndicatorButton>(ArtifactIndicatorsGroup.CachedGameObject, ArtifactIndicatorPrefab);
            artifactIndicators.Add(artifactIndicator);

            artifactIndicator.onClickAction = onArtifactIndicatorButtonClick;
            artifactIndicator.Visible = false;
        }

        // Creates ten craft shortcut buttons in the same way: added to craftShortcutButtons,
        // sharing one click handler, and hidden.
        for (int i = 0; i < 10; ++i) {
            UICraftShortcutButton craftShortcutButton = UI.AddUIObject<UICraftShortcutButton>(CraftShortcutsGroup.CachedGameObject, CraftShortcutPrefab);
            craftShortcutButtons.Add(craftShortcutButton);

            craftShortcutButton.onClickAction = onCraftShortcutButtonClick;
            craftShortcutButton.Visible = false;
        }

        // Creates ten campfire fuel buttons. On a phone their item name and quantity labels are
        // set to a fixed font size of 20 rather than scaled by a multiplier.
        for (int i = 0; i < 10; ++i)
        {
            UICustomButton fuelButton = UI.AddUIObject<UICustomButton>(CampfireFuelGroup.CachedGameObject, CampfireFuelButtonPrefab);
            campfireFuelButtons.Add(fuelButton);

            if (areMobileScreenParametersActive) {
                fuelButton.GetLabel((int) UICampfireFuelButtonLabelsIndex.ITEM_NAME).fontSize = 20;
                fuelButton.GetLabel((int) UICampfireFuelButtonLabelsIndex.ITEM_QUANTITY).fontSize = 20;
            }

            fuelButton.onClickAction = onCampfireFuelButtonClick;
            // Fuel button icons are loaded from the "Items" icon subfolder, the same one the
            // push-off button uses.
            fuelButton.DynamicIconSubFolder = "Items";
            fuelButton.Visible = false;
        }

        // The debuff button count depends on the map: 7 on a PRIMARY map and 5 on any other type.
        // The same number of hidden buttons goes into debuffButtonsList.
        int maxDebuffsCount = (Useful.GetCurrentMapType() == MapTypes.PRIMARY)
            ? 7
            : 5;
        for (int i = 0; i < maxDebuffsCount; ++i) {
            UIDebuffButton debuffButton = UI.AddUIObject<UIDebuffButton>(DebuffsGroup.CachedGameObject, DebuffButtonPrefab);
            debuffButtonsList.Add(debuffButton);
            debuffButton.Visible = false;
        }

        // Init slots bar buttons.
        for (int i = 0; i < 7; ++i) {
            // Seven slot buttons. The press handler is bound to both the normal and the disabled
            // press, so a slot still reacts to a press while it is disabled.
            UICustomButton buttonToAdd = UI.AddUIObject<UICustomButton>(SlotsGroup.CachedGameObject, SlotButtonPrefab);
            buttonToAdd.onClickAction = onSlotButtonClick;
            buttonToAdd.onPressAction = onSlotButtonPress;
            buttonToAdd.onDisabledPressAction = onSlotButtonPress;
            slotButtons.Add(buttonToAdd);
        }

        // NGUIText.EncodeColor returns a hex colour, and the brackets turn it into NGUI's inline
        // colour tag (for example "[ff0000]"). These prefixes can then be put in front of label
        // text. The all-ingredients tag takes its colour from RadarPlayerColor.
        encodedInsufficientAmountColor = "[" + NGUIText.EncodeColor (UIColors.Instance.InsufficientCollectiblesColor) + "]";
        encodedAllIngredientsAddedColor =  "[" + NGUIText.EncodeColor (UIColors.Instance.RadarPlayerColor) + "]";
        encodedNPCColor  = "[" + NGUIText.EncodeColor (UIColors.Instance.NPCDialogColor) + "]";
        encodedPlayerColor  = "[" + NGUIText.EncodeColor (UIColors.Instance.PlayerDialogColor) + "]";

        // Lays out the newly created slot buttons in their group before UpdateBelt(true) runs.
        SlotsGroup.Reposition();

        // Update rows of buttons.
        UpdateBelt(true);

        // Clicking the task details area unchecks the active task button and sets
        // taskDetailsClosureTime to zero.
        TaskDetailsCollisionControl.onClickAction = delegate {
            ActiveTaskCheckButton.IsChecked = false;

            taskDetailsClosureTime = 0.0f;
        };
        // The push-off button shows the "unarmed_weapon" icon from the Items subfolder and starts
        // hidden.
        PushOffButton.onClickAction = onPushOffButtonClick;
        PushOffButton.DynamicIconSubFolder = "Items";
        PushOffButton.DynamicIcon = "unarmed_weapon";
        PushOffButton.Visible = false;

        // The checkpoint-save indicator gets its localized text and its two textures once here,
        // and all three parts start hidden.
        SaveIndicatorLabel.text = Locale.Instance.Get("UI/HUD/CheckpointSave");
        UI.LoadDynamicTexture(SaveIndicatorTexture, "/HUD/loading_circle_small");
        UI.LoadDynamicTexture(SaveIndicatorOverlayTexture, "/HUD/skull_red_small");

        SaveIndicatorLabel.Visible = false;
        SaveIndicatorTexture.Visible = false;
        SaveIndicatorOverlayTexture.Visible = false;

        TargetHealthBarLabel.Visible = false;
        TargetHealthBar.Visible = false;

        JoystickBackground.Visible = false;
        Joystick.Visible = false;

        // Multiplies the inspector radius by the root's logical multiplier. The line runs once per
        // instance, so the radius is scaled exactly once.
        MoveStickRadius *= UIRoot.LogicalMultiplier;

        VirusIcon.Visible = false;
        VirusGradeIcon.Visible = false;
        PlayerVirusLabel.Visible = false;

        // These widen the characteristics background and move the debuffs group by the primary-map
        // deltas for every map type. On phones the debuffs group is shifted again after the weapon
        // buttons are rescaled.
        CharacteristicsBackground.width += PrimaryMapCharacteristicsBackgroundWidthDelta;
        Useful.RepositionX(DebuffsGroup.CachedTransform, DebuffsGroup.CachedTransform.localPosition.x + PrimaryMapDebuffsGroupXDelta);

        // The night message indicator starts with the shared arrow indicator radius. The phone
        // block multiplies this value by 1.5.
        NightMessageIndicatorRadius = ArrowIndicatorsRadius;

        // Resolution adaptive measures.
        if (areMobileScreenParametersActive) {
            // On phones the crosshair transform is doubled on all three axes, while its widget
            // width and height keep the values stored above.
            float targetCrosshairScaleMultiplier = 2.0f;
            Crosshair.cachedTransform.localScale = new Vector3(targetCrosshairScaleMultiplier, targetCrosshairScaleMultiplier, targetCrosshairScaleMultiplier);

            // Label fonts grow by 1.5 with rounding: for example, 24 becomes 36 and 25 becomes 38.
            float labelsFontScaleMultiplier = 1.5f;

            // Change pivot point for 'CampfireFuelHeaderLabel', 'ConstructionHeaderLabel' and 'ConstructionActionsLabel' and increase their sizes.
            float ConstructionAndCampfireBaseLabelsXPos = CampfireFuelHeaderLabel.cachedTransform.localPosition.x;

            // Both header labels are moved under TopLeftAnchor with a left pivot and placed at the
            // negated X that the campfire label had beforehand. For example, an original x of 120
            // becomes -120. The base value is read before either label changes parent.
            CampfireFuelHeaderLabel.cachedTransform.parent = TopLeftAnchor;
            CampfireFuelHeaderLabel.pivot = UIWidget.Pivot.Left;
            UI.RepositionX(CampfireFuelHeaderLabel, -ConstructionAndCampfireBaseLabelsXPos);

            ConstructionHeaderLabel.cachedTransform.parent = TopLeftAnchor;
            ConstructionHeaderLabel.pivot = UIWidget.Pivot.Left;
            UI.RepositionX(ConstructionHeaderLabel, -ConstructionAndCampfireBaseLabelsXPos);

            // The fuel group is left-aligned and moved under TopLeftAnchor, then placed at the
            // fixed X taken from iPhoneCampfireFuelGroupXPosition.
            CampfireFuelGroup.alignment = UIControlsGroup.Alignment.LEFT;
            CampfireFuelGroup.CachedTransform.parent = TopLeftAnchor;
            Useful.RepositionX(CampfireFuelGroup.CachedTransform, iPhoneCampfireFuelGroupXPosition);

            CraftHeaderLabel.fontSize = Mathf.RoundToInt(CraftHeaderLabel.fontSize * labelsFontScaleMultiplier);
            CampfireFuelHeaderLabel.fontSize = Mathf.RoundToInt(CampfireFuelHeaderLabel.fontSize * labelsFontScaleMultiplier);
            ConstructionActionsLabel.fontSize = Mathf.RoundToInt(ConstructionActionsLabel.fontSize * labelsFontScaleMultiplier);
            ConstructionHeaderLabel.fontSize = Mathf.RoundToInt(ConstructionHeaderLabel.fontSize * labelsFontScaleMultiplier);

            // New scale for pause label.
            PauseLabel.fontSize = Mathf.RoundToInt(PauseLabel.fontSize * labelsFontScaleMultiplier);

            // Scale anomaly outburst warning labels, decrease their horizontal gap from top screen border.
            float anomalyOutburstWarningLabelsScaleMultiplier = 2.0f;
            // Doubles the outburst label font and moves it down by half its growth. For example,
            // 20 becomes 40 and the shift is 10. Both operands are ints, so with an odd growth the
            // half is truncated (21 gives 10).
            int scaledAnomalyOutburstLabelHeight = Mathf.RoundToInt(AnomalyOutburstLabel.fontSize * anomalyOutburstWarningLabelsScaleMultiplier);
            float anomalyOutburstLabelsScaleDelta = (scaledAnomalyOutburstLabelHeight - AnomalyOutburstLabel.fontSize) / 2;
            AnomalyOutburstLabel.fontSize = scaledAnomalyOutburstLabelHeight;
            AnomalyOutburstLabel.pivot = UIWidget.Pivot.Left;
            AnomalyOutburstWarningLabel.fontSize = Mathf.RoundToInt(AnomalyOutburstWarningLabel.fontSize * anomalyOutburstWarningLabelsScaleMultiplier);

            // The outburst label moves to x = 4 with a left pivot, and down by the shift computed
            // above.
            UI.RepositionXY(AnomalyOutburstLabel, 4.0f, AnomalyOutburstLabel.cachedTransform.localPosition.y - anomalyOutburstLabelsScaleDelta);

            // The parent of ActiveTaskCheckButton is moved down by the same shift, so the task
            // buttons stay below the enlarged outburst label.
            Transform TaskButtonGroupTransform = ActiveTaskCheckButton.CachedTransform.parent;

            Useful.RepositionY(TaskButtonGroupTransform, TaskButtonGroupTransform.localPosition.y - anomalyOutburstLabelsScaleDelta);

            // Change scale of "Settings", "Global Tasks" and "Store" buttons, increase background size that will be hidden beneath SP UI panel.
            float menuButtonsScaleMultiplier = 2.0f;
            // All deltas are read before ScaleContents, because they are measured from the current
            // sizes. The three buttons are then pushed left by a running total. If the widths grow
            // by 40, 30 and 20, Settings moves 20, Global Tasks moves 50 and Store moves 75, and
            // the background widens by 85.
            float addedWidthDelta = SettingsButton.GetScaleWidthDelta(menuButtonsScaleMultiplier);
            float tasksButtonAddedWidthDelta = GlobalTasksButton.GetScaleWidthDelta(menuButtonsScaleMultiplier);
            float storeButtonAddedWidthDelta = StoreButton.GetScaleWidthDelta(menuButtonsScaleMultiplier);
            float vertAddedSizeDelta = SettingsButton.GetScaleHeightDelta(menuButtonsScaleMultiplier);
            // Every menu button moves down by half of Settings' height growth, and the background
            // grows by the full amount.
            float YDeltaDiv2 = vertAddedSizeDelta * 0.5f;
            float xPosDelta;
            SettingsButton.ScaleContents(menuButtonsScaleMultiplier, menuButtonsScaleMultiplier);
            xPosDelta = Mathf.Round(addedWidthDelta * 0.5f);
            UI.RepositionXY(SettingsButton, SettingsButton.CachedTransform.localPosition.x - xPosDelta, SettingsButton.CachedTransform.localPosition.y - YDeltaDiv2);
            GlobalTasksButton.ScaleContents(menuButtonsScaleMultiplier, menuButtonsScaleMultiplier);
            xPosDelta += Mathf.Round(tasksButtonAddedWidthDelta);
            UI.RepositionXY(GlobalTasksButton, GlobalTasksButton.CachedTransform.localPosition.x - xPosDelta, GlobalTasksButton.CachedTransform.localPosition.y - YDeltaDiv2);
            StoreButton.ScaleContents(menuButtonsScaleMultiplier, menuButtonsScaleMultiplier);
            xPosDelta += Mathf.Round(storeButtonAddedWidthDelta * 0.5f + tasksButtonAddedWidthDelta * 0.5f);
            UI.RepositionXY(StoreButton, StoreButton.CachedTransform.localPosition.x - xPosDelta, StoreButton.CachedTransform.localPosition.y - YDeltaDiv2);
            MenuButtonsBackground.width += Mathf.RoundToInt(xPosDelta + storeButtonAddedWidthDelta * 0.5f);
            MenuButtonsBackground.height += Mathf.RoundToInt(vertAddedSizeDelta);

            // Change scale of inventory button and its labels.
            float inventoryLabelsScaleMultiplier = 1.5f;
            // Measures the weight label's offset from the inventory button and scales it by 1.5
            // before anything moves. For example, (20, 20) becomes (30, 30). After the button
            // moves, the label is set at that scaled offset from the button's new position.
            float inventoryIconXDelta = Mathf.Round((InventoryButton.CachedTransform.localPosition.x - InventoryWeightLabel.cachedTransform.localPosition.x) * inventoryLabelsScaleMultiplier);
            float inventoryIconYDelta = Mathf.Round((InventoryButton.CachedTransform.localPosition.y - InventoryWeightLabel.cachedTransform.localPosition.y) * inventoryLabelsScaleMultiplier);
            float horzInventoryButtonAddedSizeDelta = Mathf.Round(InventoryButton.GetScaleWidthDelta(inventoryLabelsScaleMultiplier) * 0.5f);
            float vertInventoryButtonAddedSizeDelta = Mathf.Round(InventoryButton.GetScaleHeightDelta(inventoryLabelsScaleMultiplier) * 0.5f);

            InventoryButton.ScaleContents(inventoryLabelsScaleMultiplier, inventoryLabelsScaleMultiplier);
            InventoryWeightLabel.fontSize = Mathf.RoundToInt(InventoryWeightLabel.fontSize * inventoryLabelsScaleMultiplier);

            // xPosDelta keeps growing, so the inventory button and then every weapon button are
            // pushed further left than the menu buttons.
            xPosDelta += Mathf.Round(storeButtonAddedWidthDelta * 0.5f + horzInventoryButtonAddedSizeDelta + 0.5f);

            UI.RepositionXY(InventoryButton, InventoryButton.CachedTransform.localPosition.x - xPosDelta, InventoryButton.CachedTransform.localPosition.y - vertInventoryButtonAddedSizeDelta);
            UI.RepositionXY(InventoryWeightLabel, InventoryButton.CachedTransform.localPosition.x - inventoryIconXDelta, InventoryButton.CachedTransform.localPosition.y - inventoryIconYDelta);

            // Change size and horizontal position of weapon buttons. Increase SelectedWeaponDurabilityProgressBar sizes too.
            UISprite WeaponButtonBackgroundSprite = WeaponButtons[0].GetSprite((int) WBSpritesIndex.BACKGROUND);
            // Left edge of the first weapon button before scaling: its centre minus half its
            // background sprite's width. The debuffs shift below compares against this value.
            float initialWeaponButtonLeftX = WeaponButtons[0].CachedTransform.localPosition.x - WeaponButtonBackgroundSprite.width / 2;

            float weaponButtonsScaleMultiplier = 1.5f;
            float firstWeaponButtonAddedWidthDelta = WeaponButtons[0].GetScaleWidthDelta(weaponButtonsScaleMultiplier);
            float addedSelectedWeaponBarWidth = SelectedWeaponDurabilityProgressBar.GetScaleWidthDelta(weaponButtonsScaleMultiplier);
            float addedSelectedWeaponBarHeight = SelectedWeaponDurabilityProgressBar.GetScaleHeightDelta(weaponButtonsScaleMultiplier);
            // Running vertical total for stacking weapon buttons. The first button adds half its
            // height growth and each later button adds its full growth. With a growth of 20 each,
            // the buttons move down 10, 30 and 50, so the enlarged buttons do not overlap.
            float vertAddedWeaponButtonSizeDelta = 0.0f;

            for (int i = 0; i < WeaponButtons.Length; i++) {
                UIWeaponButton weaponButton = WeaponButtons[i];
                float horzAddedSizeDelta = weaponButton.GetScaleWidthDelta(weaponButtonsScaleMultiplier);
                vertAddedSizeDelta = weaponButton.GetScaleHeightDelta(weaponButtonsScaleMultiplier);

                vertAddedWeaponButtonSizeDelta += i == 0 ? Mathf.Round(vertAddedSizeDelta * 0.5f) : vertAddedSizeDelta;

                UITexture mainIcon = weaponButton.GetTexture((int) UIWeaponButtonTexturesIndex.MAIN_ICON);
                UILabel itemName = weaponButton.GetLabel((int) UIWeaponButtonLabelsIndex.WEAPON_NAME);
                UILabel bulletQuantity = weaponButton.GetLabel((int) UIWeaponButtonLabelsIndex.BULLET_QUANTITY);
                UILabel isEquippedStatus = weaponButton.GetLabel((int) UIWeaponButtonLabelsIndex.IS_EQUIPPED_UI_TEXT);
                float mainIconOriginalWidth = mainIcon.width;

                // The main icon moves left by half of its width growth. For example, 64 * 1.5 =
                // 96, so it moves left 16.
                float mainIconXDelta = Mathf.Round((mainIconOriginalWidth * inventoryLabelsScaleMultiplier - mainIconOriginalWidth) * 0.5f);

                UI.RepositionX(mainIcon, mainIcon.cachedTransform.localPosition.x - mainIconXDelta);

                // The name label moves right by exactly its font growth. For example, font 20
                // becomes 30 and x increases by 10.
                float scaledItemNameFontSize = itemName.fontSize * inventoryLabelsScaleMultiplier;
                float itemNameLabelXDelta = Mathf.Round(scaledItemNameFontSize - itemName.fontSize);

                itemName.fontSize = Mathf.RoundToInt(scaledItemNameFontSize);
                UI.RepositionX(itemName, itemName.cachedTransform.localPosition.x + itemNameLabelXDelta);

                // A weapon button may lack a bullet quantity or equipped label, so each is scaled
                // and moved only when GetLabel returns one. The quantity label moves left by its
                // font growth. The equipped label moves right by half the button's width growth.
                if (bulletQuantity != null) {
                    float scaledBulletQuantityFontSize = bulletQuantity.fontSize * inventoryLabelsScaleMultiplier;
                    float bulletQuantityLabelXDelta = Mathf.Round(scaledBulletQuantityFontSize - bulletQuantity.fontSize);

                    bulletQuantity.fontSize = Mathf.RoundToInt(scaledBulletQuantityFontSize);
                    UI.RepositionX(bulletQuantity, bulletQuantity.cachedTransform.localPosition.x - bulletQuantityLabelXDelta);
                }

                if (isEquippedStatus != null) {
                    isEquippedStatus.fontSize = Mathf.RoundToInt(isEquippedStatus.fontSize * inventoryLabelsScaleMultiplier);
                    UI.RepositionX(isEquippedStatus, isEquippedStatus.cachedTransform.localPosition.x + horzAddedSizeDelta * 0.5f);
                }

                // Only the first button's background is fetched. Its height growth is added to
                // vertAddedSizeDelta, and half of that total is later used to pull the background
                // down after the button is scaled.
                UISprite weaponButtonBackground = i == 0 ? weaponButton.GetSprite((int) WBSpritesIndex.BACKGROUND) : null;
                if (i == 0) {
                    float weaponButtonBackgroundSpriteInitialHeight = weaponButtonBackground.height;

                    vertAddedSizeDelta += Mathf.Round((weaponButtonBackgroundSpriteInitialHeight * inventoryLabelsScaleMultiplier) - weaponButtonBackgroundSpriteInitialHeight);
                }

                weaponButton.ScaleContents(inventoryLabelsScaleMultiplier, inventoryLabelsScaleMultiplier);
                // Each weapon button moves left by the carried xPosDelta plus its own width
                // growth, and down by the running vertical total.
                UI.RepositionXY(weaponButton, weaponButton.CachedTransform.localPosition.x - xPosDelta - horzAddedSizeDelta, weaponButton.CachedTransform.localPosition.y - vertAddedWeaponButtonSizeDelta);

                if (i == 0) {
                    // Align weapon button background vertically.
                    UI.RepositionY(weaponButtonBackground, weaponButtonBackground.cachedTransform.localPosition.y - vertAddedSizeDelta * 0.5f);
                }
            }

            // Reposition SelectedWeaponDurabilityProgressBar too. Set its X pos equal to weapon buttons background X pos.
            SelectedWeaponDurabilityProgressBar.ScaleContents(weaponButtonsScaleMultiplier);
            // The durability bar moves left by xPosDelta, the first weapon button's width growth
            // and half its own width growth, and down by its full height growth.
            UI.RepositionXY(SelectedWeaponDurabilityProgressBar, SelectedWeaponDurabilityProgressBar.CachedTransform.localPosition.x - xPosDelta - firstWeaponButtonAddedWidthDelta - addedSelectedWeaponBarWidth * 0.5f,
                SelectedWeaponDurabilityProgressBar.CachedTransform.localPosition.y - addedSelectedWeaponBarHeight);

            // Move debuffs icons group a little to the left, so that it won't overlap weapon buttons.
            float newWeaponButtonLeftX = WeaponButtons[0].CachedTransform.localPosition.x - WeaponButtonBackgroundSprite.width / 2;
            float horzPosDelta = Mathf.Abs(Mathf.Round((newWeaponButtonLeftX - initialWeaponButtonLeftX) * 0.5f));

            Useful.RepositionX(DebuffsGroup.CachedTransform, DebuffsGroup.CachedTransform.localPosition.x - horzPosDelta);

            // Make "Settings", "Global Tasks" and "Store" button colliders wider.
            UI.ResizeBoxColliderX(SettingsButton.BoxCollision, 90f);
            // Settings' collider is also re-centred on X, after being widened on the line above.
            // Global Tasks and Store are only widened.
            UI.ChangeBoxColliderCenterX(SettingsButton.BoxCollision, 12f);
            UI.ResizeBoxColliderX(GlobalTasksButton.BoxCollision, 68f);
            UI.ResizeBoxColliderX(StoreButton.BoxCollision, 142f);

            // Align and scale Fire and Throw buttons.
            float fireButtonsScaleMultiplier = 1.5f;
            // Each button transform is scaled by 1.5, and its icon and label get the inverse scale
            // (about 0.667) after their widget size and font are multiplied by 1.5. On screen they
            // end up 1.5 times their original size, drawn from the larger widget size and font.
            Vector3 newFireButtonsScale = new Vector3(fireButtonsScaleMultiplier, fireButtonsScaleMultiplier, fireButtonsScaleMultiplier);
            float inverseFireButtonsScaleMultiplier = 1.0f / fireButtonsScaleMultiplier;
            Vector3 newFireButtonContentsScale = new Vector3(inverseFireButtonsScaleMultiplier, inverseFireButtonsScaleMultiplier, inverseFireButtonsScaleMultiplier);

            UITexture FireButtonIcon = FireButton.GetTexture((int) UIThrowableButtonsTexturesIndex.FIRE_ICON);
            UILabel FireButtonBulletQuantityLabel = FireButton.GetLabel((int) UIThrowableButtonsLabelsIndex.BULLET_QUANTITY);
            // The fire button moves down by half of its height growth, which is measured before
            // its transform is scaled.
            float FireButtonVertDeltaDiv2 = Mathf.Round(FireButton.GetScaleHeightDelta(fireButtonsScaleMultiplier) * 0.5f);

            FireButtonBulletQuantityLabel.fontSize = Mathf.RoundToInt(FireButtonBulletQuantityLabel.fontSize * fireButtonsScaleMultiplier);
            UI.ScaleWidget(FireButtonIcon, fireButtonsScaleMultiplier, fireButtonsScaleMultiplier);
            FireButtonIcon.cachedTransform.localScale = newFireButtonContentsScale;
            FireButtonBulletQuantityLabel.cachedTransform.localScale = newFireButtonContentsScale;
            FireButton.CachedTransform.localScale = newFireButtonsScale;

            UI.RepositionY(FireButton, FireButton.CachedTransform.localPosition.y - FireButtonVertDeltaDiv2);

            // The accumulator is reused for the throwable buttons and runs negative, and
            // subtracting a negative value moves them up. With a growth of 20 and a background 40
            // high, button 0 moves up 30 and the total falls to -70, so button 1 moves up 70. Each
            // button also moves 10 to the left.
            vertAddedWeaponButtonSizeDelta = 0.0f;

            for (int i = 0; i < ThrowableButtons.Length; i++) {
                UIThrowableButton throwableButton = ThrowableButtons[i];
                // Only the first throwable's background is fetched. Its inverse localScale under
                // the 1.5-scaled button leaves it at its original on-screen size.
                UISprite throwableButtonBackground = i == 0 ? throwableButton.GetSprite((int) UIThrowableButtonsSpritesIndex.BACKGROUND) : null;

                vertAddedSizeDelta = throwableButton.GetScaleHeightDelta(fireButtonsScaleMultiplier);

                float throwableButtonSpriteInitialHeight = 0.0f;

                if (i == 0) {

                    vertAddedWeaponButtonSizeDelta -= Mathf.Round(vertAddedSizeDelta * 1.5f);

                    throwableButtonSpriteInitialHeight = throwableButtonBackground.height;
                }

                UITexture throwableButtonIcon = throwableButton.GetTexture((int) UIThrowableButtonsTexturesIndex.FIRE_ICON);
                UILabel throwableButtonBulletQuantityLabel = throwableButton.GetLabel((int) UIThrowableButtonsLabelsIndex.BULLET_QUANTITY);

                UI.ScaleWidget(throwableButtonIcon, fireButtonsScaleMultiplier, fireButtonsScaleMultiplier);
                throwableButtonBulletQuantityLabel.fontSize = Mathf.RoundToInt(throwableButtonBulletQuantityLabel.fontSize * fireButtonsScaleMultiplier);
                throwableButtonIcon.cachedTransform.localScale = newFireButtonContentsScale;
                throwableButtonBulletQuantityLabel.cachedTransform.localScale = newFireButtonContentsScale;
                throwableButton.CachedTransform.localScale = newFireButtonsScale;

                UI.RepositionXY(throwableButton, throwableButton.CachedTransform.localPosition.x - 10f, throwableButton.CachedTransform.localPosition.y - vertAddedWeaponButtonSizeDelta);

                if (i == 0) {
                    throwableButtonBackground.cachedTransform.localScale = newFireButtonContentsScale;

                    vertAddedWeaponButtonSizeDelta -= Mathf.Round((throwableButtonSpriteInitialHeight * fireButtonsScaleMultiplier) - throwableButtonSpriteInitialHeight);
                }

                vertAddedWeaponButtonSizeDelta -= vertAddedSizeDelta;
            }

            // Align and scale Crouch and Run buttons.
            float runAndCrouchButtonsScaleMultiplier = 1.5f;
            // Width growths and the vertical gap between Run and Crouch are read before scaling
            // and before the change of parent. A gap of 60 becomes 90.
            float crouchButtonBackgroundAddedWidth = Mathf.Round(CrouchButton.GetScaleWidthDelta(runAndCrouchButtonsScaleMultiplier) * 0.5f);
            float runButtonBackgroundAddedWidth = Mathf.Round(RunButton.GetScaleWidthDelta(runAndCrouchButtonsScaleMultiplier) * 0.5f);
            float runAndCrouchButtonsVertDelta = Mathf.Round((RunButton.CachedTransform.localPosition.y - CrouchButton.CachedTransform.localPosition.y) * runAndCrouchButtonsScaleMultiplier);

            CrouchButton.CachedTransform.localScale = newFireButtonsScale;
            RunButton.CachedTransform.localScale = newFireButtonsScale;

            // Unity's parent setter keeps world positions, so the local X that Run reads next is
            // in RightAnchor space.
            CrouchButton.CachedTransform.parent = RightAnchor;
            RunButton.CachedTransform.parent = RightAnchor;

            // Crouch is placed at y = 86. Run moves left by both half-width growths and keeps the
            // scaled gap from Crouch: with a gap of 90, its y is 176.
            UI.RepositionY(CrouchButton, 86f);
            UI.RepositionXY(RunButton, RunButton.CachedTransform.localPosition.x - crouchButtonBackgroundAddedWidth - runButtonBackgroundAddedWidth, CrouchButton.CachedTransform.localPosition.y + runAndCrouchButtonsVertDelta);

            // Conversion to mobile devices metrics for slots bar.
            float slotsBarIconsScaleMultiplier = 1.5f;
            // Slot sizes are taken from the first slot's box collider, so at least one slot must
            // exist (seven are created above). A width of 80 grows by 40, giving a half shift of
            // 20.
            float originalSlotButtonWidth = slotButtons.buffer[0].BoxCollision.size.x;
            float originalSlotButtonHeight = slotButtons.buffer[0].BoxCollision.size.y;
            float horzSlotButtonAddedSizeDelta = originalSlotButtonWidth * slotsBarIconsScaleMultiplier - originalSlotButtonWidth;
            float vertSlotButtonAddedSizeDelta = originalSlotButtonHeight * slotsBarIconsScaleMultiplier - originalSlotButtonHeight;
            float horzSlotsBarPosDeltaDiv2 = Mathf.Round(horzSlotButtonAddedSizeDelta * 0.5f);
            float vertSlotsBarPosDeltaDiv2 = Mathf.Round(vertSlotButtonAddedSizeDelta * 0.5f);

            // Each slot's bullet label moves right and down by the half growths. The group then
            // moves right and up by the same halves, and Reposition lays the slots out again.
            for (int i = 0; i < slotButtons.size; ++i)
            {
                UICustomButton slotButtonToEdit = slotButtons.buffer[i];

                slotButtonToEdit.ScaleContents(slotsBarIconsScaleMultiplier, slotsBarIconsScaleMultiplier);

                UILabel slotButtonBulletQuantityLabeltoEdit = slotButtonToEdit.GetLabel((int) UISlotButtonLabelsIndex.BULLET_QUANTITY);

                slotButtonBulletQuantityLabeltoEdit.fontSize = Mathf.RoundToInt(slotButtonBulletQuantityLabeltoEdit.fontSize * slotsBarIconsScaleMultiplier);

                UI.RepositionXY(slotButtonBulletQuantityLabeltoEdit, slotButtonBulletQuantityLabeltoEdit.cachedTransform.localPosition.x + horzSlotsBarPosDeltaDiv2,
                    slotButtonBulletQuantityLabeltoEdit.cachedTransform.localPosition.y - vertSlotsBarPosDeltaDiv2);
            }

            Useful.RepositionXY(SlotsGroup.CachedTransform, SlotsGroup.CachedTransform.localPosition.x + horzSlotsBarPosDeltaDiv2, SlotsGroup.CachedTransform.localPosition.y + vertSlotsBarPosDeltaDiv2);
            SlotsGroup.Reposition();

            // Adapt several HUD elements to new slots positions.
            UI.RepositionY(TargetHealthBar, TargetHealthBar.CachedTransform.localPosition.y + vertSlotsBarPosDeltaDiv2 * 2.0f);

            // Like the target health bar above it, the night messages group (the background's
            // parent) moves up by the full slot height growth.
            Transform nightMessagesGroupTransform = NightMessageBackground.cachedTransform.parent;

            Useful.RepositionY(nightMessagesGroupTransform, nightMessagesGroupTransform.localPosition.y + vertSlotsBarPosDeltaDiv2 * 2.0f);

            // Alter night message window size for tablets and mobile devices. Reposition night message indicator (text under it, indicator itself and its collider, indicator arrow).
            float nightMessageWindowScaleMultiplier = 1.5f;
            // The window height is read before scaling, so the group can then move up by the
            // height gained. For example, 100 becomes 150 and the group moves up 50.
            int initialNightMessageWindowHeight = NightMessageBackground.height;

            NightMessageBackground.width = Mathf.RoundToInt(NightMessageBackground.width * nightMessageWindowScaleMultiplier);
            NightMessageBackground.height = Mathf.RoundToInt(NightMessageBackground.height * nightMessageWindowScaleMultiplier);
            NightMessageLabel.width = Mathf.RoundToInt(NightMessageLabel.width * nightMessageWindowScaleMultiplier);
            NightMessageLabel.fontSize = Mathf.RoundToInt(NightMessageLabel.fontSize * nightMessageWindowScaleMultiplier);
            // The night message button and indicator get their X positions multiplied by 1.5
            // relative to their parent, so -40 becomes -60. The indicator radius grows by the same
            // factor.
            NightMessageIndicatorRadius = Mathf.RoundToInt(NightMessageIndicatorRadius * nightMessageWindowScaleMultiplier);
            NightMessageIndicator.ScaleContents(nightMessageWindowScaleMultiplier, nightMessageWindowScaleMultiplier);
            NightMessageButton.ScaleContents(nightMessageWindowScaleMultiplier, nightMessageWindowScaleMultiplier);

            float xPosBeforeScaling = NightMessageButton.CachedTransform.localPosition.x;
            UI.RepositionX(NightMessageButton, Mathf.Round(xPosBeforeScaling * nightMessageWindowScaleMultiplier));
            xPosBeforeScaling = NightMessageIndicator.CachedTransform.localPosition.x;
            Useful.RepositionX(NightMessageIndicator.CachedTransform, Mathf.Round(xPosBeforeScaling * nightMessageWindowScaleMultiplier));

            Useful.RepositionY(nightMessagesGroupTransform, nightMessagesGroupTransform.localPosition.y + (NightMessageBackground.height - initialNightMessageWindowHeight));
            // Night Message Button and Indicator initial position adjusting ends here.

            // Increase size of sprites and texts inside "Start current Task Window" as well as others inside it.
            float taskWindowScaleMultiplier = 2.0f;
            // Deltas come from the description label and the active icon before either is doubled.
            // For a 300x100 label and a 40-pixel icon, the focus button moves right 300-20 = 280
            // and down 100+20 = 120.
            UISprite taskWindowActiveIcon = TaskDetailsFocusButton.GetSprite((int) TDSpriteIndex.ACTIVE_TASK_ICON);
            float initialTaskWindowLabelsWidthDelta = TaskDetailsDescriptionLabel.width * taskWindowScaleMultiplier - TaskDetailsDescriptionLabel.width;
            float initialTaskWindowLabelsHeightDelta = TaskDetailsDescriptionLabel.height * taskWindowScaleMultiplier - TaskDetailsDescriptionLabel.height;
            int newActiveTaskIconXDelta = Mathf.RoundToInt(initialTaskWindowLabelsWidthDelta - taskWindowActiveIcon.width / taskWindowScaleMultiplier);
            int newActiveTaskIconYDelta = Mathf.RoundToInt(initialTaskWindowLabelsHeightDelta + taskWindowActiveIcon.height / taskWindowScaleMultiplier);

            UI.ScaleWidget(TaskDetailsBackground, taskWindowScaleMultiplier, taskWindowScaleMultiplier);
            UI.ScaleWidget(TaskDetailsGradient, taskWindowScaleMultiplier, taskWindowScaleMultiplier);

            TaskDetailsDescriptionLabel.fontSize = Mathf.RoundToInt(TaskDetailsDescriptionLabel.fontSize * taskWindowScaleMultiplier);
            TaskDetailsDescriptionLabel.width = Mathf.RoundToInt(TaskDetailsDescriptionLabel.width * taskWindowScaleMultiplier);
            TaskDetailsDescriptionLabel.height = Mathf.RoundToInt(TaskDetailsDescriptionLabel.height * taskWindowScaleMultiplier);

            TaskDetailsFocusButton.ScaleContents(taskWindowScaleMultiplier, taskWindowScaleMultiplier);

            UILabel taskWindowActiveTaskLabel = TaskDetailsFocusButton.GetLabel((int) TDFocusButLabelsIndex.ACTIVE_TASK_LABEL);

            taskWindowActiveTaskLabel.fontSize = Mathf.RoundToInt(taskWindowActiveTaskLabel.fontSize * taskWindowScaleMultiplier);

            UI.RepositionXY(TaskDetailsFocusButton, TaskDetailsFocusButton.CachedTransform.localPosition.x + newActiveTaskIconXDelta, TaskDetailsFocusButton.CachedTransform.localPosition.y - newActiveTaskIconYDelta);

            UISprite taskWindowRefuseButtonIcon = TaskRefuseButton.GetSprite((int) TRSpriteIndex.ICON);
            // At this point the active icon has already been scaled by ScaleContents, but the
            // refuse icon has not. The size difference is divided by 4: 80 versus 40 gives an
            // offset of 10. The refuse button is then placed at that offset from the focus
            // button's new position.
            float refuseButtonXOffset = Mathf.RoundToInt((taskWindowActiveIcon.width - taskWindowRefuseButtonIcon.width) / (taskWindowScaleMultiplier * 2.0f));
            float refuseButtonYOffset = Mathf.RoundToInt((taskWindowActiveIcon.height - taskWindowRefuseButtonIcon.height) / (taskWindowScaleMultiplier * 2.0f));

            TaskRefuseButton.ScaleContents(taskWindowScaleMultiplier, taskWindowScaleMultiplier);

            UILabel taskWindowRefuseTaskLabel = TaskRefuseButton.GetLabel((int) TDFocusButLabelsIndex.ACTIVE_TASK_LABEL);

            taskWindowRefuseTaskLabel.fontSize = Mathf.RoundToInt(taskWindowRefuseTaskLabel.fontSize * taskWindowScaleMultiplier);

            UI.RepositionXY(TaskRefuseButton, TaskDetailsFocusButton.CachedTransform.localPosition.x + refuseButtonXOffset, TaskDetailsFocusButton.CachedTransform.localPosition.y - refuseButtonYOffset);

            // Align and scale InfoMessage window.
            float initialInfoMessageHorzWidthDelta = Mathf.Round(InfoMessageBackground.width / taskWindowScaleMultiplier);
            // Half of each original width is kept before the resize. The background grows in
            // height by the label's pre-scaling height, and its width doubles.
            float initialInfoMessageQueueHorzWidthDelta = Mathf.Round(InfoMessageQueueLabelBackground.width / taskWindowScaleMultiplier);

            InfoMessageBackground.width = Mathf.RoundToInt(InfoMessageBackground.width * taskWindowScaleMultiplier);
            InfoMessageBackground.height = InfoMessageBackground.height + InfoMessageLabel.height;

            InfoMessageLabel.fontSize = Mathf.RoundToInt(InfoMessageLabel.fontSize * taskWindowScaleMultiplier);
            InfoMessageLabel.width = Mathf.RoundToInt(InfoMessageLabel.width * taskWindowScaleMultiplier);

            InfoMessageQueueLabel.fontSize = Mathf.RoundToInt(InfoMessageQueueLabel.fontSize * taskWindowScaleMultiplier);
            InfoMessageQueueLabel.width = Mathf.RoundToInt(InfoMessageQueueLabel.width * taskWindowScaleMultiplier);
            UI.ScaleWidget(InfoMessageQueueLabelBackground, taskWindowScaleMultiplier, taskWindowScaleMultiplier);

            // The info label is centred around its new width: 200 doubled to 400 puts it at x =
            // -200. The queue label and its background move left by half the old background width
            // minus half the old queue background width. With 400 and 60, that is -170.
            UI.RepositionX(InfoMessageLabel, -Mathf.Round(InfoMessageLabel.width / taskWindowScaleMultiplier));
            UI.RepositionX(InfoMessageQueueLabel, InfoMessageQueueLabel.cachedTransform.localPosition.x - initialInfoMessageHorzWidthDelta + initialInfoMessageQueueHorzWidthDelta);
            UI.RepositionX(InfoMessageQueueLabelBackground, InfoMessageQueueLabelBackground.cachedTransform.localPosition.x - initialInfoMessageHorzWidthDelta + initialInfoMessageQueueHorzWidthDelta);
        }

        // Runs on every screen type, after the earlier UpdateBelt(true) and after any phone
        // rescaling.
        UpdateBelt(false);

        // These defaults are read after any phone scaling, so they hold the final sizes.
        // printedSize.y is the height of the label's rendered text.
        defaultInfoMessageBackgroundHeight = InfoMessageBackground.height;
        defaultInfoMessageLabelHeight = InfoMessageLabel.printedSize.y;
        // Clicking the info message hides it. HideInfoMessage is also called right away, after the
        // defaults are stored, so the message starts hidden.
        InfoMessageCollisionControl.onClickAction = delegate { HideInfoMessage(); };

        HideInfoMessage();
        // The icon size and position are read after the night message button's possible
        // ScaleContents, so the stored defaults match the current layout.
        UITexture NightMessageButtonIcon = NightMessageButton.GetTexture((int) NightMessageButtonTexturesIndex.ICON);
        defaultNightMessageButtonIconSize.Set(NightMessageButtonIcon.width, NightMessageButtonIcon.height);
        defaultNightMessageButtonIconPos.Set(NightMessageButtonIcon.cachedTransform.localPosition.x, NightMessageButtonIcon.cachedTransform.localPosition.y);
        NightMessageLabel.Visible = false;
        NightMessageBackground.Visible = false;
        NightMessageIndicator.Visible = false;
        NightMessageButton.Visible = false;
        // The indicator's collider is disabled as well as hidden, so it cannot be clicked while
        // hidden.
        NightMessageIndicatorCollision.BoxCollision.enabled = false;
        NightMessageButton.onClickAction = onNightMessageButtonClick;
        NightMessageIndicatorCollision.onClickAction = onNightMessageIndicatorCollisionClick;

        // The X and width stored here include the phone enlargement, since they are read after it.
        xDefaultNightMessageLabelPosition = NightMessageLabel.cachedTransform.localPosition.x;
        defaultNightMessageLabelWidth = NightMessageLabel.width;

        defaultFishCatchingAreaHeight = FishCatchingArea.height;

        // Request initial ActiveTaskCheckButton arrow vertical position.
        UISprite taskCheckButtonArrow = ActiveTaskCheckButton.GetSprite((int) TaskCheckButtonsSpritesIndex.ARROW);
        // Both Y values are read after the phone layout changes. The second reads the parent of
        // QuestButtons[0], so at least one quest button must exist.
        yDefaultActiveTaskCheckButtonArrowSpritePos = taskCheckButtonArrow.cachedTransform.localPosition.y;
        yDefaultQuestButtonVariantsPos = QuestButtons[0].CachedTransform.parent.localPosition.y;

        ActiveTaskTTLLabel.Visible = false;

        // The three areas are copied as defaults immediately before recalculateUIAreas runs.
        defaultHealthBarArea.Set(HealthBarArea.x, HealthBarArea.y, HealthBarArea.width, HealthBarArea.height);
        defaultJoystickMovementArea.Set(JoystickMovementArea.x, JoystickMovementArea.y, JoystickMovementArea.width, JoystickMovementArea.height);
        defaultThrowablesActiveArea.Set(ThrowablesActiveArea.x, ThrowablesActiveArea.y, ThrowablesActiveArea.width, ThrowablesActiveArea.height);

        recalculateUIAreas();

        // Construction indicators use separate X and Y radii taken from the focal point's distance
        // to the centre. A focal point at (300, 150) around (0, 0) gives (300, 150). Mob
        // indicators use only the Y distance.
        constructionIndicatorsCircleRadius.x = Mathf.Abs(ConstructionIndicatorsFocalPoint.x - ConstructionIndicatorsCenterPoint.x);
        constructionIndicatorsCircleRadius.y = Mathf.Abs(ConstructionIndicatorsFocalPoint.y - ConstructionIndicatorsCenterPoint.y);
        mobIndicatorsCircleRadius = Mathf.Abs(MobIndicatorsFocalPoint.y - MobIndicatorsCenterPoint.y);

        // The thresholds are stored squared so they can be compared with squared distances without
        // a square root. For example, 30 becomes 900.
        sqrConstructionIndicatorMaxDistance = GameSettings.S.HUDConstructorIndicatorMaxDistance * GameSettings.S.HUDConstructorIndicatorMaxDistance;
        sqrConstructionIndicatorMinDistance = GameSettings.S.HUDConstructorIndicatorMinDistance * GameSettings.S.HUDConstructorIndicatorMinDistance;

        sqrMobIndicatorMaxDistance = GameSettings.S.HUDMobIndicatorMaxDistance * GameSettings.S.HUDMobIndicatorMaxDistance;
        sqrMobIndicatorMinDistance = GameSettings.S.HUDMobIndicatorMinDistance * GameSettings.S.HUDMobIndicatorMinDistance;

        sqrSphereRadius = GameSettings.S.QuestSphereRadius * GameSettings.S.QuestSphereRadius;

        // The diagonal of the active UI size. For 1280x720 this is about 1468.6.
        maxCrosshairDistance = new Vector2(UIRoot.Root.activeWidth, UIRoot.Root.activeHeight).magnitude;

        MessageLabel.Visible = false;

        // The outburst texts are cleared and the countdown and plasma labels hidden until gameplay
        // fills them in.
        AnomalyOutburstLabel.text = string.Empty;
        AnomalyOutburstWarningLabel.text = string.Empty;
        OutburstCountdownLabel.Visible = false;

        PlasmaAmountLabel.Visible = false;

        // The header labels get localized text once and start hidden. The construction actions
        // label starts empty.
        PauseLabel.text = Locale.Instance.Get("UI/Global/Pause");
        PauseLabel.Visible = false;

        CraftHeaderLabel.text = Locale.Instance.Get("UI/HUD/CraftHeader");
        CraftHeaderLabel.Visible = false;

        CampfireFuelHeaderLabel.text = Locale.Instance.Get("UI/HUD/CampfireFuelHeader");
        CampfireFuelHeaderLabel.Visible = false;

        ConstructionActionsLabel.text = string.Empty;
        ConstructionActionsLabel.Visible = false;

        ConstructionHeaderLabel.text = Locale.Instance.Get("UI/Construction/IngredientsHeader");
        ConstructionHeaderLabel.Visible = false;

        // The status icon alpha interpolators share one curve but are separate instances, so each
        // icon animates on its own timing.
        blackoutFadeInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.BlackoutEffectFadeCurve);
        crosshairPositionInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.CrosshairPositionCurve);

        damageMarksInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.HUDDamageMarksFadeCurve);

        healthIconInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.StatusBarIconAlphaAnimation);
        satiationIconInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.StatusBarIconAlphaAnimation);
        moraleIconInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.StatusBarIconAlphaAnimation);
        virusIconInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.StatusBarIconAlphaAnimation);

        healthIconSizeInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.HUDHealthCriticalChangeCurve);
        moraleIconSizeInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.HUDMoraleCriticalChangeCurve);
        satiationIconSizeInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.HUDSatiationCriticalChangeCurve);
        virusIconSizeInterpolator = new CustomInterpolator(UIAnimationCurves.Instance.HUDMoraleCriticalChangeCurve);

        // Health, satiation and morale get both click and press handlers. Stamina gets only a
        // press handler.
        SettingsButton.onCheckAction = onSettingsButtonCheck;
        HealthInteractiveArea.OnClickAction = onHealthIconClick;
        SatiationInteractiveArea.OnClickAction = onSatiationIconClick;
        MoraleInteractiveArea.OnClickAction = onMoraleIconClick;
        HealthInteractiveArea.OnPressAction = onHealthInteractiveAreaPress;
        SatiationInteractiveArea.OnPressAction = onSatiationInteractiveAreaPress;
        MoraleInteractiveArea.OnPressAction = onMoraleInteractiveAreaPress;
        StaminaInteractiveArea.OnPressAction = onStaminaInteractiveAreaPress;

        // The virus area gets handlers only on a SECONDARY map.
        if (Useful.GetCurrentMapType() == MapTypes.SECONDARY) {
            VirusInteractiveArea.OnClickAction = onVirusIconClick;
            VirusInteractiveArea.OnPressAction = onVirusInteractiveAreaPress;
        }

        // Debuffs the player already has are shown first, then the events are subscribed. That way
        // none is missed and none is added twice. GameClient.player must already be set.
        for (int i = 0; i < GameClient.player.PlayerData.myDebuffsController.DebuffsList.size; i++) {
            onAppliedPlayerDebuff(GameClient.player.PlayerData.myDebuffsController.DebuffsList[i]);
        }

        GameClient.player.PlayerData.myDebuffsController.OnAppliedDebuff += onAppliedPlayerDebuff;
        GameClient.player.PlayerData.myDebuffsController.OnClearedDebuff += onRemovedPlayerDebuff;

        // Subscribes to NGUI's static screen-resize event.
        UICamera.onScreenResize += onScreenResize;
    }
}
