/*
 * Sets up the heads-up display when the scene starts, and decides which quest the HUD shows and
 * how quest texts reach the player. Start resumes at most one craft, configures buttons and cached
 * icon sizes, subscribes to player, day and radiation events, queues one completed quest for
 * reporting, and then calls ProcessActiveTask. ProcessActiveTask and selectQuest set the shared
 * activeTask field, and OnActiveTaskChange then refreshes the task button, labels and progress
 * subscription. showQuestTaskDescription and showQuestMessage return false while other windows or
 * reports block them, so callers can queue the text in nonShownQuestTasksList or
 * questMessagesList. embedQuestDialogs turns one info box into a paged intro and outro dialog by
 * swapping the box's click handler and using the shared dialogIndex.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Timers;

public partial class HUD : CachedMonoBehaviour
{
	#region HUD behaviour
	/// <summary>
	/// A craft controller is put back into the scene only when MovementBlocksCount is positive. The
	/// first crafted entry whose recipe IsBlockingCraft wins; if there is none, the first
	/// placeholder with construction in progress that is not paused is used instead.
	/// </summary>
	private void Start()
	{
        if (GameClient.player.PlayerData.MovementBlocksCount > 0)
        {
            bool bResearchCraftContinued = false;

            foreach (var itemKV in GameClient.player.CraftedItemsMap)
            {
                // The key of CraftedItemsMap is used directly as the recipe ID for the lookup.
                var recipeData = RecipesManager.S[itemKV.Key];

                if (recipeData.IsBlockingCraft)
                {
                    CraftController.AddToScene(recipeData);
                    bResearchCraftContinued = true;
                    // Breaking here means at most one craft controller is added, and it also keeps
                    // the placeholder search below from running.
                    break;
                }
            }

            if (!bResearchCraftContinued)
            {
                for (int i = 0; i < ConstructionPlaceholderTrigger.AllPlaceholders.Count; i++)
                {
                    ConstructionPlaceholder placeholder = ConstructionPlaceholderTrigger.AllPlaceholders[i].Placeholder;
                    // Placeholders that are idle or paused are skipped, so only a running
                    // construction is resumed.
                    if (!placeholder.IsConstructionInProgress() || placeholder.IsCraftPaused)
                    {
                        continue;
                    }
                    CraftController.AddToScene(placeholder.Recipe, placeholder);
                    break;
                }
            }
        }

        PlayerHealthLabel.Alias = null;

        JumpButton.Visible = false;

		ActiveTaskCheckButton.onPressAction = onActiveTaskPress;
		
		ThrowableButtons[0].onPressAction = onCurrentThrowablePress;
		WeaponButtons[0].onPressAction = onCurrentWeaponPress;

		WeaponButtons[0].onClickAction = onWeaponSelectorButtonClick;

        WeaponButtons[0].ShowBulletsCount = false;
        FireButton.ShowBulletsCount = true;

        // Index 0 is the only throwable slot the HUD shows; every other slot starts hidden.
        for ( int i = 1; i < ThrowableButtons.Length; ++i )
        {
            ThrowableButtons[i].Visible = false;
        }
       
        // In story mode the remaining throwable button stays hidden until the player data allows
        // weapon throwing. In other modes it keeps its visibility.
        if (GlobalPlayerData.S.CurrentGameMode == GameModes.STORY && !GameClient.player.PlayerData.IsWeaponThrowingAvailable)
        {
            ThrowableButtons[0].Visible = false;
        }

        // Extra weapon buttons are hidden and their bullet counts turned off. The counter is shown
        // on FireButton instead, as set just above.
        for (int i = 1; i < WeaponButtons.Length; ++i)
		{
			WeaponButtons[i].Visible = false;
            WeaponButtons[i].ShowBulletsCount = false;
		}

		for (int i = 0; i < QuestButtons.Length; ++i)
		{
            QuestButtons[i].Visible = false;
		}
		
		// These refreshes run after the default visibility above is applied, and nothing later in
		// Start hides the weapon or throwable buttons again.
		onWeaponsChange();
		restoreSelectedThrowable();
		updateThrowablesSelectorPhase();
		
		TimeIndicatorButton.onPressAction = onTimeIndicatorButtonPress;
		TimeIndicatorButton.onClickAction = (UICustomButton UIButton) => { openMiniMapWindow(); };

        CompassButton.onClickAction = (UICustomButton UIButton) => { openMiniMapWindow(); };

		TaskDetailsFocusButton.Text = Locale.Instance.Get("UI/TaskFocus");
		TaskDetailsFocusButton.onClickAction = onTaskDetailsFocusButtonClick;

		TaskRefuseButton.Text = Locale.Instance.Get("UI/AbandonOptionalQuest");
		TaskRefuseButton.onClickAction = onTaskRefuseButtonClick;
        updateInventoryButtonTexture();
		InventoryButton.onCheckAction = onInventoryButtonCheck;
		
		// The texture size is read after updateInventoryButtonTexture has run, and it is kept as
		// the inventory button's default size.
		var loadedTexture = InventoryButton.GetTexture(0);
		defaultInventoryButtonDynamicTextureSize = new Vector2(loadedTexture.width, loadedTexture.height);

        // Outside story mode the inventory button and weight label are always visible; in story
        // mode they appear only once the inventory is available.
        InventoryButton.Visible = GlobalPlayerData.S.CurrentGameMode != GameModes.STORY || GameClient.player.PlayerData.IsInventoryAvailable;
        InventoryWeightLabel.Visible = GlobalPlayerData.S.CurrentGameMode != GameModes.STORY || GameClient.player.PlayerData.IsInventoryAvailable;

		AllowPlayerJump = GlobalPlayerData.S.Settings.AllowPlayerJump;
		
		Joystick.Visible = false;
		JoystickBackground.Visible = false;
		
		loadedTexture = StoreButton.GetTexture(0);
		defaultRecipesButtonDynamicTextureSize = new Vector2(loadedTexture.width, loadedTexture.height);
		
		loadedTexture = GlobalTasksButton.GetTexture(0);
		defaultTasksButtonDynamicTextureSize = new Vector2(loadedTexture.width, loadedTexture.height);
		
		// The current sizes of the time indicator, health, morale, satiation and virus icons are
		// stored as their defaults before any later change to them.
		defaultTimeIndicatorBackgroundTextureSize = new Vector2(TimeIndicatorBackground.width, TimeIndicatorBackground.height);
		defaultTimeIndicatorArrowTextureSize = new Vector2(TimeIndicatorArrow.width, TimeIndicatorArrow.height);
		defaultHealthIconSize = new Vector2(HealthIcon.width, HealthIcon.height);
		defaultMoraleIconSize = new Vector2(MoraleIcon.width, MoraleIcon.height);
		defaultSatiationIconSize = new Vector2(SatiationIcon.width, SatiationIcon.height);
        defaultVirusIconSize = new Vector2(VirusIcon.width, VirusIcon.height);
		
		// Start subscribes the HUD to inventory, slot, weapon index and quest task events on the
		// current player.
		GameClient.player.Inventory.onChange += onPlayerInventoryChanged;
		GameClient.player.Inventory.onItemAdded += onItemAddedToPlayerInventory;
		GameClient.player.InventorySlots.onSlotChanged += onPlayerInventorySlotsChanged;
		GameClient.player.InventorySlots.onWeaponIndexChanged += onPlayerInventoryWeaponIndexChanged;
		GameClient.player.tasksManager.OnQuestTaskCompletion += onQuestTaskCompletion;
		GameClient.player.tasksManager.OnQuestTaskDeliveryStart += onQuestTaskDeliveryStart;
        // DayController.S can be null, so the time-of-day subscription is guarded.
        if (DayController.S != null)
        {
            DayController.S.OnTimeOfTheDayChanged += OnTimeOfTheDayChanged;
        }

        // Radiation is only handled on the secondary map type. If the controller is already
        // active, the handler runs at once, and the subscription catches later activations.
        if (Useful.GetCurrentMapType() == MapTypes.SECONDARY && Debuffs.RadiationController.Contoroller != null)
		{
            if (Debuffs.RadiationController.Contoroller.IsActive)
            {
                onRadiationControllerActivated();
            }
            Debuffs.RadiationController.Contoroller.OnActivated += onRadiationControllerActivated;
		}

        // At most one quest is queued for a completion report. It must be taken, be primary (or
        // any quest in second map mode), belong to the loaded location, be COMPLETED, and either
        // have no completion zone (-1) or have its zone already entered by the player.
        foreach (var questTask in GameClient.player.tasksManager.QuestTasks)
        {
            if ( questTask.IsTaken )
            {
                if ( questTask.IsPrimaryQuest || GlobalPlayerData.S.IsSecondMapMode() )
                {
                    if (questTask.TakenLocationID == GameClient.player.LoadedLocationID &&
                        questTask.State == BaseTaskData.States.COMPLETED)
                    {
                        if ( questTask.CompletionZoneID == -1 || QuestZoneTrigger.HasPlayerEnteredZone( questTask.CompletionZoneID ) )
                        {
                            // Repeated quest became completed, report completion if this is the best moment
                            completedQuestTasksWhichNeedReporting.Add(questTask);
                            break;
                        }
                    }
                }
            }
        }
		
		UICamera.RegisterGlobalEventCallback(onGlobalUIEvent);
		
		// The first active task pick is made with bShowUnlockedRecipes false, so no recipe popup
		// is armed during startup.
		ProcessActiveTask(false);
		
		// The tasks, store and settings buttons load their icons from the "HUD" subfolder.
		GlobalTasksButton.DynamicIconSubFolder = "HUD";
		GlobalTasksButton.DynamicIcon = "tasksIcon";
		GlobalTasksButton.onCheckAction = onGlobalTasksButtonCheck;
		
		StoreButton.DynamicIconSubFolder = "HUD";
		StoreButton.DynamicIcon = "recipesIcon";
		StoreButton.onCheckAction = onStoreButtonCheck;

		SettingsButton.DynamicIconSubFolder = "HUD";
		SettingsButton.DynamicIcon = "settings";

        showEntitiesBeingCrafted();

        // The red popup, which stays for 60 seconds, appears only when the check could be made and
        // failed; if the check could not be made, nothing is shown.
        if (!GameClient.CouldCheckGenuine)
        {
        }
        else if (!GameClient.IsGenuine)
        {
            ShowPopupMessage("ERROR: Application you are using is not genuine", 60f, Color.red);
        }
	}

	/// <summary>
	/// UI areas are scaled from a 1024x768 reference. With a 1280x800 screen, widthDifference is
	/// 256 and heightDifference is 32, and the halves are 128 and 16. The joystick area then moves
	/// left by 256 and widens by 128, and moves down by 32 and grows by 16. Integer division drops
	/// the odd pixel, and a screen smaller than the reference gives negative values that shrink the
	/// areas.
	/// </summary>
	private void recalculateUIAreas()
	{
		int widthDifference = UIRoot.Root.activeWidth - 1024;
		int heightDifference = UIRoot.Root.activeHeight - 768;

		int leftWidthIncrement = widthDifference / 2;
		int bottomHeightIncrement = heightDifference / 2;

		JoystickMovementArea.x = defaultJoystickMovementArea.x - widthDifference;
		JoystickMovementArea.width = defaultJoystickMovementArea.width + leftWidthIncrement;
		JoystickMovementArea.y = defaultJoystickMovementArea.y - heightDifference;
		JoystickMovementArea.height = defaultJoystickMovementArea.height + bottomHeightIncrement;

		// The health bar shifts by only half the width difference but widens by the full amount,
		// so it grows equally toward both sides.
		HealthBarArea.x = defaultHealthBarArea.x - leftWidthIncrement;
		HealthBarArea.width = defaultHealthBarArea.width + widthDifference;
		HealthBarArea.y = defaultHealthBarArea.y - heightDifference;
		HealthBarArea.height = defaultHealthBarArea.height + bottomHeightIncrement;

		ThrowablesActiveArea.x = defaultThrowablesActiveArea.x - widthDifference;
		ThrowablesActiveArea.width = defaultThrowablesActiveArea.width + leftWidthIncrement;
		ThrowablesActiveArea.y = defaultThrowablesActiveArea.y - heightDifference;
		ThrowablesActiveArea.height = defaultThrowablesActiveArea.height + bottomHeightIncrement;
	}
	
    /// <summary>
    /// Returns 0 to 3: one for each of the primary, optional and contract slots that getQuests
    /// fills.
    /// </summary>
    private int getQuestsCount()
    {
        QuestTaskData primaryTask;
        QuestTaskData optionalTask;
        QuestTaskData contract;

        return getQuests(out primaryTask, out optionalTask, out contract);
    }

    /// <summary>
    /// The list is cleared before it is filled, so a reused list never keeps entries from an
    /// earlier call.
    /// </summary>
    private void getQuests(ref BetterList<QuestTaskData> questsList, BaseTaskData excludedTask = null)
    {
        questsList.Clear();

        QuestTaskData primaryTask;
        QuestTaskData optionalTask;
        QuestTaskData contract;

        getQuests(out primaryTask, out optionalTask, out contract);
        
        // The check compares references, so a different QuestTaskData object that is equal to the
        // excluded task is still added. Order is always primary, then optional, then contract.
        if (primaryTask != null && primaryTask != excludedTask)
        {
            questsList.Add(primaryTask);
        }

        if (optionalTask != null && optionalTask != excludedTask)
        {
            questsList.Add(optionalTask);
        }

        if (contract != null && contract != excludedTask)
        {
            questsList.Add(contract);
        }
    }

    /// <summary>
    /// Only taken quests at the loaded location count. When several quests match the same slot, the
    /// later one in QuestTasks overwrites the earlier, so each slot holds the last match. The
    /// return value is how many of the three slots are non-null.
    /// </summary>
    private int getQuests(out QuestTaskData primaryQuest, out QuestTaskData optionalQuest, out QuestTaskData contract)
    {
        int result = 0;

        primaryQuest = null;
        optionalQuest = null;
        contract = null;

        foreach (var task in GameClient.player.tasksManager.QuestTasks)
        {
            if (!task.IsTaken)
            {
                continue;
            }

            if (task.TakenLocationID != GameClient.player.LoadedLocationID)
            {
                continue;
            }

            // Non-primary quests are ignored unless the game is in second map mode. In that mode a
            // generated quest goes to the contract slot and any other quest goes to the optional
            // slot.
            if (task.IsPrimaryQuest)
            {
                primaryQuest = task;
            }
            else if (GlobalPlayerData.S.IsSecondMapMode())
            {
                if (task.IsGeneratedQuest)
                {
                    contract = task;
                }
                else
                {
                    optionalQuest = task;
                }
            }
        }

        if (primaryQuest != null)
        {
            ++result;
        }

        if (optionalQuest != null)
        {
            ++result;
        }

        if (contract != null)
        {
            ++result;
        }

        return result;
    }

    /// <summary>
    /// In second map mode, the selector arrow is refreshed and the new contract becomes the active
    /// task, which also stores its ID as the player's selected quest. Other modes leave the HUD
    /// unchanged.
    /// </summary>
    public void OnTakeContract(QuestTaskData questTask)
    {
        if (GlobalPlayerData.S.IsSecondMapMode())
        {
            updateQuestSelector();
            selectQuest(questTask);
        }
    }

    public void OnTakeOptionalQuest(QuestTaskData questTask)
    {
        if (GlobalPlayerData.S.IsSecondMapMode())
        {
            updateQuestSelector();
            selectQuest(questTask);
        }
    }

	/// <summary>
	/// The old task's progress handler is removed first, because OnActiveTaskChange adds it again
	/// for whichever task is active. This keeps the handler from stacking on repeated calls. If no
	/// quest matches, activeTask keeps its previous value.
	/// </summary>
	public void ProcessActiveTask(bool bShowUnlockedRecipes)
	{
        if (activeTask != null)
        {
            activeTask.onProgressChanged -= updateTaskProgress;
        }

		foreach (var quest in GameClient.player.tasksManager.QuestTasks)
		{
			if (quest.IsTaken && quest.TakenLocationID == GameClient.player.LoadedLocationID)
			{
                // Because && binds tighter than ||, this reads as primary, or (not showing
                // unlocked recipes and in SURVIVAL2 mode). In that mode, with the flag false, the
                // first taken quest at the location of any kind is chosen.
                if (quest.IsPrimaryQuest || 
                    !bShowUnlockedRecipes && GlobalPlayerData.S.CurrentGameMode == GameModes.SURVIVAL2)
				{
                    activeTask = quest;
					break;
				}
			}
		}

		OnActiveTaskChange(bShowUnlockedRecipes);
	}
	
	public void OnActiveTaskChange(bool bShowUnlockedRecipes)
	{
        updateQuestSelector();

        // A checked button with no active task is unchecked before being hidden, so it does not
        // come back checked later.
        if (ActiveTaskCheckButton.IsChecked && activeTask == null)
        {
            ActiveTaskCheckButton.IsChecked = false;
        }

        ActiveTaskCheckButton.Visible = activeTask != null;
        ActiveTaskCheckButton.onCheckAction = onActiveTaskCheckButtonCheck;
        ActiveTaskProgressBackground.Visible = activeTask != null && activeTask.IsProgressRequired();
        ActiveTaskCompletionIcon.Visible = activeTask != null;
        ActiveTaskProgressLabel.Visible = activeTask != null && activeTask.IsProgressRequired();
        // The time-left label is shown only for tasks with a positive CompletionTime.
        ActiveTaskTTLLabel.Visible = activeTask != null && activeTask.CompletionTime > 0.0f;
        if (activeTask != null)
		{
            // The handler is added exactly once per active task here, matching the removal in
            // ProcessActiveTask.
            activeTask.onProgressChanged += updateTaskProgress;

            UI.ConfigureTaskButton(ActiveTaskCheckButton, activeTask);
            ActiveTaskProgressBackground.Phase = activeTask.GetDifficultyPhase();
            updateTaskProgress();
			
            TaskDetailsBackground.Phase = ActiveTaskProgressBackground.Phase;
			
            // With MainPanel.depth 2 and a label depth of 5, the offset is 2*1000 + 5 + 1 = 2006.
            // This value is passed to SynchronizeKeywordCollisions.
            int offset = MainPanel.depth * 1000 + TaskDetailsDescriptionLabel.depth + 1;

            // GetEnhancedDescription fills offsetsList, and the next call reads it, so these two
            // calls must stay in this order.
            TaskDetailsDescriptionLabel.text = activeTask.GetEnhancedDescription(TaskDetailsDescriptionLabel, GameClient.player.LoadedLocationID, ref offsetsList);
            UI.SynchronizeKeywordCollisions
                (TaskDetailsDescriptionLabel.cachedTransform.parent.gameObject, 
				 MobKeywordPrefab, offset, ref offsetsList, ref keywordControlsList);

			UI.SetTaskGradientColor(activeTask, TaskDetailsGradient);

			updateTaskProgress();

            // A description is shown once per quest, and generated quests never get one here. If
            // the window cannot open now, the quest is queued in nonShownQuestTasksList for a
            // later try.
            if (!activeTask.IsDescriptionShown && !activeTask.IsGeneratedQuest)
            {
                activeTask.ShowUnlockedRecipes = bShowUnlockedRecipes;
                if (!showQuestTaskDescription(activeTask))
                {
                    nonShownQuestTasksList.Add(activeTask);
                }
            }
        }

        // In second map mode, one extra non-primary, non-generated quest with an unseen
        // description is handled per call. When bShowUnlockedRecipes is false, it is marked as
        // shown without being displayed.
        if (GlobalPlayerData.S.IsSecondMapMode())
        {
            foreach (var quest in GameClient.player.tasksManager.QuestTasks)
            {
                if ( quest.IsTaken && !quest.IsPrimaryQuest && 
                    quest.TakenLocationID == GameClient.player.LoadedLocationID &&
                    !quest.IsDescriptionShown && !quest.IsGeneratedQuest)
                {
                    quest.ShowUnlockedRecipes = bShowUnlockedRecipes;
                    if (!bShowUnlockedRecipes)
                    {
                        quest.IsDescriptionShown = true;
                    }
                    else if (!showQuestTaskDescription(quest))
                    {
                        nonShownQuestTasksList.Add(quest);
                    }
                    break;
                }
            }
        }

        // Any change of active task collapses the task details and resets their closure timer.
        AreTaskDetailsVisible = false;
        taskDetailsClosureTime = 0.0f;
	}

    private void updateQuestSelector()
    {
        // The arrow phase appears only in second map mode when more than one quest slot is filled,
        // meaning there is something to switch between.
        QuestSelectorPhases questSelectorPhase = GlobalPlayerData.S.IsSecondMapMode() && getQuestsCount() > 1 ?
            QuestSelectorPhases.WITH_ARROW : QuestSelectorPhases.DEFAULT;

        ActiveTaskCheckButton.Phase = (int)questSelectorPhase;
        UI.ConfigureTaskButton(ActiveTaskCheckButton, activeTask);
    }

    private void selectOptimalQuest(bool bForceSelection = false)
    {
        QuestTaskData primaryQuest;
        QuestTaskData optionalQuest;
        QuestTaskData contract;

        getQuests(out primaryQuest, out optionalQuest, out contract);

        // Priority is primary, then optional, then contract.
        QuestTaskData task = (primaryQuest != null ? primaryQuest : optionalQuest ) ?? contract;

        // When no quest is found and selection is not forced, activeTask and the saved selection
        // are left as they are. Forcing with none found clears the active task and saves -1.
        if (task != null || bForceSelection)
        {
            selectQuest(task);
        }
    }

    private void selectQuest(QuestTaskData questTask)
    {
        activeTask = questTask;

        OnActiveTaskChange(false);
        
        // Save to quest selected by player
        GameClient.player.PlayerData.SelectedQuestID = questTask != null ? questTask.ID : -1;
    }

    /// <summary>
    /// Abandoning the shown quest picks the best remaining one; in SURVIVAL2 this is forced, so the
    /// HUD may end with no task. Abandoning any other quest only refreshes the selector arrow.
    /// </summary>
    public void OnPlayerAbandonedSecondaryQuestTask(QuestTaskData questTask)
    {
        if (activeTask == questTask)
        {
            selectOptimalQuest(GlobalPlayerData.S.CurrentGameMode == GameModes.SURVIVAL2);
        }
        else
        {
            updateQuestSelector();
        }
    }

    /// <summary>
    /// Returns false whenever a window, animation, controller or pending save or purchase report is
    /// in the way, so the caller can retry later. The quest is marked as shown only on the path
    /// that opens the info box.
    /// </summary>
    private bool showQuestTaskDescription(QuestTaskData questTask)
    {
        if (UIWindowsManager.IsAnimating || UIWindowsManager.TopWindow != null || 
            !UIWindowsManager.IsStackEmpty || QTEController.Instance != null || 
            CraftController.Instance != null || PlaceholderPlacementController.Instance != null ||
            FPSPlayer.ReportCorruptedGlobalSave || FPSPlayer.ReportCorruptedSave || 
            FPSPlayer.ReportSaveVersionsMismatch || FPSPlayer.ReportSuccessfulIAPTransactionsRecovery ||
            FPSPlayer.ReportFailedIAPTransactionsRecovery)
        {
            return false;
        }

        // An activation sound sets ActivationTime to a point in the future. Until realtime passes
        // that point, every call returns false, so the description follows the sound.
        if (questTask != null && questTask.ActivationTime > 0.0f && Time.realtimeSinceStartup < questTask.ActivationTime)
        {
            return false;
        }

        var descriptor = questTask != null ? QuestTasksSettings.S.GetQuestDescriptor(questTask.ID) : null;
        // The first time, with ActivationTime at 0, the clip plays and the method returns false.
        // At realtime 100 with a 4.5 second clip, ActivationTime becomes 104.5. If the clip fails
        // to load, an error is logged and the description opens at once.
        if (descriptor != null && 
            descriptor.ActivationSoundPath.Length > 0 &&
            questTask.ActivationTime == 0.0f)
        {
            AudioClip activationClip = Resources.Load<AudioClip>(descriptor.ActivationSoundPath);
            if (activationClip != null)
            {
                NGUITools.PlaySound(activationClip);
                questTask.ActivationTime = Time.realtimeSinceStartup + activationClip.length;
                return false;
            }
            else
            {
                Debug.LogError("Failed to load audio clip " + descriptor.ActivationSoundPath + "!");
            }
        }

        // The quest is flagged as shown before the box opens, so later calls from
        // OnActiveTaskChange skip it.
        questTask.IsDescriptionShown = true;

        var settings = new UIInfoBoxSettings();
        settings.MessageType = Helper.MessageTypes.QUEST;
        settings.Message = questTask.Description;
        settings.ButtonText = Locale.Instance.Get("UI/Global/Ok");

        // Clearing OnAnimationsEnd drops handlers left by earlier windows. The one added below is
        // then the only one.
        UIWindowsManager.OnAnimationsEnd = null;

        if (questTask != null && descriptor != null && descriptor.MessageIconPath.Length > 0)
        {
            settings.CustomIconPostfix = "/" + descriptor.MessageIconPath;
        }
		
		if (questTask.ShowUnlockedRecipes || questTask.Type == TaskTypes.CHOICE)
        {
            embedQuestDialogs(settings, descriptor, questTask, true);

            // After the window animations end, the tasks button animation starts if it is not
            // already running. A recipe-learned popup is then considered.
            UIWindowsManager.OnAnimationsEnd += delegate()
            {
                if (!tasksButtonInterpolator.IsActive)
                {
                    tasksButtonInterpolator.Start();
                }

                var unlockedRecipeIDsHashSet = GameSettings.S.GetUnlockedRecipeIDsSet();
                bool bShowMessage = false;
                foreach (var recipeKV in RecipesManager.S.RecipesMap)
                {
                    // A recipe counts when it is linked to this quest, the player can access it,
                    // and it is not already in the unlocked set. A null set means no recipe is
                    // excluded.
                    if (recipeKV.Value.LinkedQuestIDs.Contains(questTask.ID) &&
                        GameClient.player.CanPlayerAccessRecipe(recipeKV.Value) &&
                        (unlockedRecipeIDsHashSet == null || !unlockedRecipeIDsHashSet.Contains(recipeKV.Key)))
                    {
                        // The resulting item is looked up in the shops first and then in the
                        // artifact descriptions.
                        Item resultingItem = ShopsManager.S.GetAnyShopItem(recipeKV.Value.ResultingItemID);
                        if (resultingItem == null)
                        {
                            resultingItem = ArtifactsDescriptions.S.GetItemByID(recipeKV.Value.ResultingItemID);
                        }

                        if (resultingItem.Type == Item.Types.BOOK)
                        {
                            BookItem book = (BookItem)resultingItem;
                            // Virtual books are skipped, so a quest that links only to them does
                            // not trigger the popup.
                            if (book.IsVirtual)
                            {
                                continue;
                            }
                        }

                        bShowMessage = true;
                    }
                }

                string learnRecipesMessage = Locale.Instance.Get("UI/LearnedNewRecipes");
                // The popup is skipped if the same text is already shown or queued, which avoids
                // duplicates.
                if (bShowMessage && !IsPopupMessageShownOrQueued(learnRecipesMessage))
                {
                    ShowPopupMessage(
                        PopupMessageAnimationTypes.LEARNED_RECIPE,
                        learnRecipesMessage,
                        3.0f,
                        UIColors.Instance.AvailableRecipeReportColor
                        );
                }

                if (descriptor != null)
                {
                    string messageKey = string.Empty;

                    // Only the inventory and throwable-weapon unlock types have a message. Every
                    // other type leaves the key empty and shows nothing.
                    switch (descriptor.UnlockedActionType)
                    {
                        case QuestTaskDescriptor.UnlockedActionTypes.ALLOW_INVENTORY_ACCESS:
                            messageKey = "UI/Tutorial/InventoryBecameAvailableMessage";
                            break;
                        case QuestTaskDescriptor.UnlockedActionTypes.ALLOW_THROWABLE_WEAPONS:
                            messageKey = "UI/Tutorial/ThrowableWeaponsBecameAvailableMessage";
                            break;
                    }

                    if (messageKey.Length > 0)
                    {
                        Instance.ShowPopupMessage(Locale.Instance.Get(messageKey), 3.0f, UIColors.Instance.AvailableRecipeReportColor);
                    }
                }
            };
        }

        UIInfoBox.Show(settings);

        return true;
    }
	
	/// <summary>
	/// Uses the same gates as showQuestTaskDescription, and also requires a living player. A plain
	/// info message must wait while another info message is showing. Blocked messages go to
	/// questMessagesList unless bAddToQueue is false, and the call returns false either way.
	/// </summary>
	private bool showQuestMessage(string message, bool bUseInfoBox, bool bAddToQueue = true)
	{
		if (UIWindowsManager.IsAnimating || UIWindowsManager.TopWindow != null || 
		    !UIWindowsManager.IsStackEmpty || QTEController.Instance != null || 
		    CraftController.Instance != null || PlaceholderPlacementController.Instance != null ||
		    FPSPlayer.Instance == null || FPSPlayer.Instance.IsDead || 
            (!bUseInfoBox && IsInfoMessageBeingShown()) ||
            FPSPlayer.ReportCorruptedGlobalSave || FPSPlayer.ReportCorruptedSave || 
            FPSPlayer.ReportSaveVersionsMismatch || FPSPlayer.ReportSuccessfulIAPTransactionsRecovery ||
            FPSPlayer.ReportFailedIAPTransactionsRecovery)
		{
            if (bAddToQueue)
            {
                questMessagesList.Add(new QuestMessageData(message, bUseInfoBox));
            }

            return false;
		}

		if (bUseInfoBox)
		{
			UIInfoBox.Show(new UIInfoBoxSettings()
			                {
								MessageType = Helper.MessageTypes.QUEST,
								Message = message,
								ButtonText = Locale.Instance.Get("UI/Global/Ok")
                            }
            );
		}
		else
		{
            // Non-box messages close on their own after the global task completion period from
            // GameSettings.
            ShowInfoMessage(message, GameSettings.S.GlobalTaskCompletionMessageAutoClosurePeriod);
		}

        return true;
	}
	
	/// <summary>
	/// Rules: a completed task shows the icon and background without the label. An unfinished task
	/// that needs progress shows the background and label. IsProgressHidden always hides the label
	/// and keeps the background only for a completed task.
	/// </summary>
	private void updateTaskProgress()
	{
        if (activeTask != null)
		{
            bool bProgressRequired = activeTask.IsProgressRequired();

            ActiveTaskCompletionIcon.Visible = activeTask.State == BaseTaskData.States.COMPLETED;

            ActiveTaskProgressBackground.Visible = ActiveTaskCompletionIcon.Visible || bProgressRequired;

			ActiveTaskProgressLabel.Visible = !ActiveTaskCompletionIcon.Visible && bProgressRequired;
			if (activeTask.IsProgressHidden)
			{
				ActiveTaskProgressLabel.Visible = false;
				ActiveTaskProgressBackground.Visible = ActiveTaskCompletionIcon.Visible;
			}

			if (ActiveTaskProgressLabel.Visible)
			{
                if (activeTask.Type == TaskTypes.HOLD_OUT)
                {
                    // CompletionTime is compared with Time.time. With CompletionTime 130 and
                    // Time.time 100, the label shows 30 seconds.
                    ActiveTaskProgressLabel.text = DayController.RSecondsToString(activeTask.CompletionTime - Time.time);
                }
				else if (activeTask.Type == TaskTypes.LEARN_RECIPE)
				{
					// The first research recipe linked to the task is used. Remaining times of
					// every crafted entry with that recipe are added together. With craftTime 60
					// and a start at 10, Time.time 40 leaves 30; two such entries would show their
					// sum.
					float remainingTime = 0.0f;
					int recipeID = -1;
					foreach (var recipeKV in RecipesManager.S.RecipesMap)
					{
						if (recipeKV.Value.IsResearch && recipeKV.Value.LinkedQuestIDs.Contains(activeTask.ID))
						{
							recipeID = recipeKV.Key;
							break;
						}
					}
					
					RecipeData recipeData = RecipesManager.S[recipeID];
					// A null recipe gives a craft time of 0, so only the elapsed-time part is
					// summed.
					float craftTime = recipeData != null ? recipeData.ActualCraftTime : 0.0f;
					foreach (var itemKV in GameClient.player.CraftedItemsMap)
					{
						// The entries are walked up to size rather than the buffer's length, so
						// only filled slots are read.
						for (int i = 0; i < itemKV.Value.size; ++i)
						{
							var craftedItemData = itemKV.Value.buffer[i];
							if (craftedItemData.RecipeID == recipeID)
							{
								remainingTime += craftedItemData.CraftStartTime + craftTime - Time.time;
							}
						}
					}

					ActiveTaskProgressLabel.text = DayController.RSecondsToString(remainingTime);
				}
				else
				{
                    // Other task types show a count such as "3/10".
                    ActiveTaskProgressLabel.text = activeTask.CurrentAmount + "/" + activeTask.TargetObjectsCount;
				}
            }
        }
    }

    private void showQuestTaskCompletionWindow(QuestTaskData questTask)
    {
        // The task manager completes the quest. Only a primary quest then causes a new task
        // choice.
        GameClient.player.tasksManager.CompleteQuestTask(questTask);

        if (questTask.IsPrimaryQuest)
        {
            selectOptimalQuest();
			// ForceShowUnlockedRecipes applies to this one call and is then cleared.
			ProcessActiveTask(ForceShowUnlockedRecipes);
			ForceShowUnlockedRecipes = false;
        }
    }

    /// <summary>
    /// dialogIndex is a shared field reset to 0 here, and the first intro and outro pages are
    /// fetched up front. The box's original click action and message are saved so they can be
    /// restored when the dialog ends.
    /// </summary>
    private void embedQuestDialogs(UIInfoBoxSettings settings, QuestTaskDescriptor descriptor, QuestTaskData quest, bool bQuestAcitvation)
    {
        if (descriptor != null)
        {
            dialogIndex = 0;

            string introIconPostfix = string.Empty;
            string outroIconPostfix = string.Empty;
            DialogTypes introDialogType = bQuestAcitvation ? DialogTypes.ON_QUEST_ACTIVATION : DialogTypes.ON_QUEST_COMPLETION_INTRO;
            DialogTypes outroDialogType = bQuestAcitvation ? DialogTypes.ON_QUEST_ACTIVATION_OUTRO : DialogTypes.ON_QUEST_COMPLETION_OUTRO;

            string intro = getDialogPart(quest.ID, introDialogType, dialogIndex, descriptor.DialogNPCID, ref introIconPostfix);
            string outro = getDialogPart(quest.ID, outroDialogType, dialogIndex, descriptor.DialogNPCID, ref outroIconPostfix);

            var dialogEndAction = settings.OnButtonClick;
            var questMessage = settings.Message;

            // With intro pages, the box opens on the first page with a Next button and stays open.
            // For pages at indexes 0 and 1, the first click shows page 1, and the next click finds
            // nothing at index 2 and switches to the quest message.
            if (intro.Length > 0)
            {
                settings.Message = intro;
                settings.ButtonText = Locale.Instance.Get("UI/Dialogs/Next");
                settings.CustomIconPostfix = introIconPostfix;
                settings.CloseWindowOnActionButtonClick = false;

                settings.OnButtonClick = delegate()
                {
                    ++dialogIndex;

                    intro = getDialogPart(quest.ID, introDialogType, dialogIndex, descriptor.DialogNPCID, ref introIconPostfix);
                    if (introIconPostfix.Length > 0)
                    {
                        UI.LoadDynamicTexture(UIInfoBox.Instance.DynamicTexture, introIconPostfix);
                    }

                    if (intro.Length > 0)
                    {
                        UIInfoBox.Instance.MessageLabel.text = intro;
                    }
                    else
                    {
                        // When the intro runs out, the quest message and its icon come back. If
                        // the descriptor has no message icon, the default icon for the message
                        // type is loaded.
                        UIInfoBox.Instance.MessageLabel.text = questMessage;

                        bool bIconLoaded = false;
                        if (descriptor.MessageIconPath.Length > 0)
                        {
                            string descriptorMessageIconPostfix = "/" + descriptor.MessageIconPath;
                            if (descriptorMessageIconPostfix.Length > 0)
                            {
                                UI.LoadDynamicTexture(UIInfoBox.Instance.DynamicTexture, descriptorMessageIconPostfix);
                                bIconLoaded = true;
                            }
                        }

                        if (!bIconLoaded)
                        {
                            UI.LoadInfoTexture(UIInfoBox.Instance.DynamicTexture, settings.MessageType);
                        }

                        // dialogIndex is reset before outro paging, and outro still holds page 0
                        // from the first fetch. Each click shows the current page and then fetches
                        // the next one.
                        if (outro.Length > 0)
                        {
                            dialogIndex = 0;

                            settings.OnButtonClick = delegate()
                            {
                                UIInfoBox.Instance.MessageLabel.text = outro;
                                if (outroIconPostfix.Length > 0)
                                {
                                    UI.LoadDynamicTexture(UIInfoBox.Instance.DynamicTexture, outroIconPostfix);
                                }

                                ++dialogIndex;
                                outro = getDialogPart(quest.ID, outroDialogType, dialogIndex, descriptor.DialogNPCID, ref outroIconPostfix);
                                // When no next page exists, the button becomes OK, and the
                                // following click closes the box and runs the saved action.
                                if (outro.Length == 0)
                                {
                                    UIInfoBox.Instance.ActionButton.Text = Locale.Instance.Get("UI/Global/Ok");
                                    settings.CloseWindowOnActionButtonClick = true;
                                    settings.OnButtonClick = dialogEndAction;
                                }
                            };
                        }
                        else if (!embedStoryFinale(settings, descriptor, quest))
                        {
                            UIInfoBox.Instance.ActionButton.Text = Locale.Instance.Get("UI/Global/Ok");
                            settings.CloseWindowOnActionButtonClick = true;
                            settings.OnButtonClick = dialogEndAction;
                        }
                    }
                };
            }
            else if (outro.Length > 0)
            {
                settings.ButtonText = Locale.Instance.Get("UI/Dialogs/Next");
                settings.CloseWindowOnActionButtonClick = false;

                settings.OnButtonClick = delegate()
                {
                    UIInfoBox.Instance.MessageLabel.text = outro;
                    if (outroIconPostfix.Length > 0)
                    {
                        UI.LoadDynamicTexture(UIInfoBox.Instance.DynamicTexture, outroIconPostfix);
                    }

                    ++dialogIndex;
                    outro = getDialogPart(quest.ID, outroDialogType, dialogIndex, descriptor.DialogNPCID, ref outroIconPostfix);
                    if (outro.Length == 0)
                    {
                        UIInfoBox.Instance.ActionButton.Text = Locale.Instance.Get("UI/Global/Ok");
                        settings.CloseWindowOnActionButtonClick = true;
                        settings.OnButtonClick = dialogEndAction;
                    }
                };
            }
            else
            {
                // With no dialog pages at all, only the finale choice can be attached.
                embedStoryFinale(settings, descriptor, quest);
            }
        }
    }

    /// <summary>
    /// Acts only for a CHOICE task in STORY2 mode, and returns true so the caller skips its own OK
    /// setup. The box becomes a yes/no prompt whose No button does not close it.
    /// </summary>
    private bool embedStoryFinale(UIInfoBoxSettings settings, QuestTaskDescriptor descriptor, QuestTaskData quest)
    {
        if (GlobalPlayerData.S.CurrentGameMode == GameModes.STORY2 && descriptor.TaskType == TaskTypes.CHOICE)
        {
            UIInfoBox.Instance.ChangeMode(UIMessageBox.Modes.YES_NO);

            settings.CloseWindowOnRightActionButtonClick = false;

            UIInfoBox.Instance.ActionButton.Text = Locale.Instance.Get("UI/Global/Yes");
            UIInfoBox.Instance.RightActionButton.Text = Locale.Instance.Get("UI/Global/No");

            // Marks the quest completed, saves helper data, game data and a checkpoint, and then
            // unlocks SURVIVAL2 in the global data and saves it. Only after those saves does it
            // fade and load the "start" scene.
            System.Action finishGameAction = delegate()
                {
                    quest.State = BaseTaskData.States.COMPLETED;
                    GameClient.player.tasksManager.CompleteQuestTask(quest);

                    ShowCheckpointSaveIndicator();

                    FPSPlayer.Instance.SaveHelperData();
                    GameClient.S.saveData();
                    GameClient.S.SaveCheckpoint(true, true);


                    GlobalPlayerData.S.UnlockGameMode(GameModes.SURVIVAL2);
                    GlobalPlayerData.S.SaveData();

                    UIFade.AddToScene();
                    LoadingScreenController.ResetSavedIndicatorDegrees = true;
                    LoadingScreenController.AddToScene();
                    LoadingScreenController.Instance.PanelDepth = 205;
                    Application.LoadLevelAsync("start");
                };

            // Yes and No each switch the box to OK mode and show the answer text for that choice.
            // Both then make the final click run finishGameAction, so either answer ends the game
            // the same way.
            settings.OnButtonClick = delegate()
            {
                UIInfoBox.Instance.ChangeMode(UIMessageBox.Modes.OK);

                UIInfoBox.Instance.ActionButton.Text = Locale.Instance.Get("UI/Global/Ok");
                UIInfoBox.Instance.MessageLabel.text = Locale.Instance.Get("QuestTasks/" + QuestTaskIdentifiers.S.GetValue(quest.ID) + "/YES");

                settings.CloseWindowOnActionButtonClick = true;
                settings.OnButtonClick = finishGameAction;
            };

            settings.OnRightButtonClick = delegate()
            {
                UIInfoBox.Instance.ChangeMode(UIMessageBox.Modes.OK);

                UIInfoBox.Instance.ActionButton.Text = Locale.Instance.Get("UI/Global/Ok");
                UIInfoBox.Instance.MessageLabel.text = Locale.Instance.Get("QuestTasks/" + QuestTaskIdentifiers.S.GetValue(quest.ID) + "/NO");

                settings.CloseWindowOnActionButtonClick = true;
                settings.OnButtonClick = finishGameAction;
            };

            return true;
        }

        return false;
    }

	#endregion
}
