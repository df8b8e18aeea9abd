/*
 * Drives the game's heads-up display from outside calls: pooled 3D labels, progress bars, buttons
 * and clocks, crafting and QTE hand-off, the fishing mini-game, the night message queue, target
 * markers, crosshair animation, blackout and pain overlays, and the belt and stat readouts. Pools
 * are BetterList stacks: get methods pop a cached object or build one from a prefab, and the
 * matching Free methods hide it, clear its callbacks and push it back. Several features keep
 * timing state in fields set here and read elsewhere in the class, such as vanishing times,
 * interpolators, QTERecipeID and the fishing slider values. Crafting with a QTE must go through
 * StartCrafting, so that onCraftingQTEEnd can read QTERecipeID, which it resets to -1 afterwards.
 */
using FullInspector;
using UnityEngine;
using System;
using System.Collections.Generic;
using Debuffs;
using ItemAttackModes;


public partial class HUD : CachedMonoBehaviour
{
	/// <summary>
	/// Returns a label to the pool that matches its IsTopMost flag, which get3DLabel sets on every
	/// fetch. Clearing TimeRequestCallback stops the pooled label from still pointing at its last
	/// owner.
	/// </summary>
	public void Free3DTimeLabel(ThreeDimensionalLabel label)
	{
		label.Visible = false;
		label.TimeRequestCallback = null;
		if (label.IsTopMost)
		{
			cachedTopMostThreeDimensionalLabels.Add(label);
		}
		else
		{
			cachedThreeDimensionalLabels.Add(label);
		}
	}
	
	
	/// <summary>
	/// Hides the progress bar, drops its callback and pushes it onto the single progress pool that
	/// get3DProgress pops from.
	/// </summary>
	public void Free3DProgress(ThreeDimensionalProgress progress)
	{
		progress.Visible = false;
		progress.ProgressRequestCallback = null;
		cachedThreeDimensionalProgresses.Add(progress);
	}
	
	
	public void Free3DButton(ThreeDimensionalButton button)
	{
		// AllowLookAt is restored to true so a caller that turned it off does not pass that
		// setting on to the next user of the pooled button.
		button.AllowLookAt = true;
		
		button.Visible = false;
		button.Button.onClickAction = null;
		// The button's Type picks its pool, and that pool must match the one get3DButton used,
		// because each type is built from a different prefab and parent panel.
		if (button.Type == ThreeDimensionalButtonTypes.CRAFT)
		{
			cachedThreeDimensionalCraftButtons.Add(button);
		}
		else if (button.Type == ThreeDimensionalButtonTypes.TOP_MOST)
		{
			cachedTopMostThreeDimensionalButtons.Add(button);
		}
		else
		{
			cachedThreeDimensionalButtons.Add(button);
		}
	}
	
	
	/// <summary>
	/// Pops a label from the top-most or normal pool. If that pool is empty, it builds a new label
	/// under the matching panel.
	/// </summary>
	private ThreeDimensionalLabel get3DLabel(bool bTopMost)
	{
		ThreeDimensionalLabel label = null;
		BetterList<ThreeDimensionalLabel> cachedLabelsList = bTopMost ? cachedTopMostThreeDimensionalLabels : cachedThreeDimensionalLabels;
		if (cachedLabelsList.size > 0)
		{
			label = cachedLabelsList.Pop();
		}
		else
		{
			if (bTopMost)
			{
				label = UI.AddUIObject<ThreeDimensionalLabel>(TopMostThreeDimensionalLabelsPanel.cachedGameObject, TopMostThreeDimensionalLabelPrefab);
			}
			else
			{
				label = UI.AddUIObject<ThreeDimensionalLabel>(ThreeDimensionalLabelsPanel.cachedGameObject, ThreeDimensionalLabelPrefab);
			}
			// The larger font is applied only when a label is first built. Pooled labels keep
			// whatever size they had.
			if (Useful.IsIPhoneResolution())
			{
				label.Label.fontSize = 90;
			}
			// The delegate captures the pool chosen when the label was built. When its animation
			// ends, the label hides itself and returns to that pool without any Free call.
			label.OnAnimationEnd = delegate(ThreeDimensionalLabel control)
			{
				control.Visible = false;
				cachedLabelsList.Add(control);
			};
		}
		// This is set on every fetch so that Free3DTimeLabel later sends the label back to the
		// right pool.
		label.IsTopMost = bTopMost;
		return label;
	}
	
	
	/// <summary>
	/// Pops a pooled progress bar, or builds one under the normal 3D labels panel. The caller is
	/// left to set visibility and the callback.
	/// </summary>
	private ThreeDimensionalProgress get3DProgress()
	{
		ThreeDimensionalProgress progress = null;
		if (cachedThreeDimensionalProgresses.size > 0)
		{
			progress = cachedThreeDimensionalProgresses.Pop();
		}
		else
		{
			progress = UI.AddUIObject<ThreeDimensionalProgress>(ThreeDimensionalLabelsPanel.cachedGameObject, ThreeDimensionalProgressPrefab);
		}
		return progress;
	}
	
	
	/// <summary>
	/// The first switch picks the pool and the second picks the parent panel and prefab. CRAFT and
	/// DEFAULT share the normal panel, and TOP_MOST uses the top-most panel.
	/// </summary>
	private ThreeDimensionalButton get3DButton(ThreeDimensionalButtonTypes buttonType)
	{
		ThreeDimensionalButton button = null;
		BetterList<ThreeDimensionalButton> cachedButtonsList = null;
		switch (buttonType)
		{
			case ThreeDimensionalButtonTypes.CRAFT:
				cachedButtonsList = cachedThreeDimensionalCraftButtons;
				break;
				
			case ThreeDimensionalButtonTypes.DEFAULT:
				cachedButtonsList = cachedThreeDimensionalButtons;
				break;
				
			case ThreeDimensionalButtonTypes.TOP_MOST:
				cachedButtonsList = cachedTopMostThreeDimensionalButtons;
				break;
		}
		if (cachedButtonsList.size > 0)
		{
			button = cachedButtonsList.Pop();
		}
		else
		{
			UIPanel parentPanel = null;
			GameObject buttonPrefab = null;
			switch (buttonType)
			{
				case ThreeDimensionalButtonTypes.CRAFT:
					parentPanel = ThreeDimensionalLabelsPanel;
					buttonPrefab = ThreeDimensionalCraftButtonPrefab;
					break;
					
				case ThreeDimensionalButtonTypes.DEFAULT:
					parentPanel = ThreeDimensionalLabelsPanel;
					buttonPrefab = ThreeDimensionalButtonPrefab;
					break;
					
				case ThreeDimensionalButtonTypes.TOP_MOST:
					parentPanel = TopMostThreeDimensionalLabelsPanel;
					buttonPrefab = ThreeDimensionalTopMostButtonPrefab;
					break;
			}
			button = UI.AddUIObject<ThreeDimensionalButton>(parentPanel.cachedGameObject, buttonPrefab);
		}
		return button;
	}
	
	
	/// <summary>
	/// Pops a pooled clock, or builds one under the normal 3D labels panel.
	/// </summary>
	private ThreeDimensionalClock get3DClock()
	{
		ThreeDimensionalClock clock = null;
		if (cachedThreeDimensionalClocks.size > 0)
		{
			clock = cachedThreeDimensionalClocks.Pop();
		}
		else
		{
			clock = UI.AddUIObject<ThreeDimensionalClock>(ThreeDimensionalLabelsPanel.cachedGameObject, ThreeDimensionalClockPrefab);
		}
		return clock;
	}
	
	
	/// <summary>
	/// Shown only in story mode. Each call pushes the vanishing time to now plus
	/// HUDCheckpointIndicatorShowTime, so a burst of saves keeps the indicator up.
	/// </summary>
	public void ShowCheckpointSaveIndicator()
	{
		if (!GlobalPlayerData.S.IsStoryMode())
			return;
		
		if (!SaveIndicatorLabel.Visible)
		{
			// It's not currently visible so let's reset the indicator rotation to the default
			saveIndicatorDegrees = 0f;
			Useful.SetRotationZ(SaveIndicatorTexture.cachedTransform, 0f);
		}
		
		SaveIndicatorLabel.Visible = true;
		SaveIndicatorTexture.Visible = true;
		SaveIndicatorOverlayTexture.Visible = true;
		saveIndicatorVanishingTime = Time.time + GameSettings.S.HUDCheckpointIndicatorShowTime;
	}
	
	
	/// <summary>
	/// Starts a looping craft sound on SpecialSoundsSource, then hands off to either the QTE
	/// controller or the plain craft controller. A QTE recipe stores its ID in QTERecipeID so
	/// onCraftingQTEEnd knows which craft the result belongs to.
	/// </summary>
	public void StartCrafting(RecipeData recipe, ConstructionPlaceholder placeholder)
	{
		AudioClip craftSound = FPSPlayer.Instance.GetRandomCraftSound();
		if (craftSound != null)
		{
			SpecialSoundsSource.loop = true;
			SpecialSoundsSource.clip = craftSound;
			SpecialSoundsSource.Play();
		}
		
		if (recipe.IsQTESupported)
		{
			QTERecipeID = recipe.ID;
			QTEController.LinkedRecipe = recipe;
			QTEController.OnQTEEnd = onCraftingQTEEnd;
			QTEController.AddToScene();
		}
		else
		{
			CraftController.AddToScene(recipe, placeholder);
		}
	}
	
	
	/// <summary>
	/// Stops the craft sound if it is playing and asks the player to cancel the craft with this
	/// recipe ID.
	/// </summary>
	public void CancelQTE(int recipeID)
	{
		if (SpecialSoundsSource.isPlaying)
			SpecialSoundsSource.Stop();
		GameClient.player.CancelItemCraft(recipeID);
	}
	
	
	/// <summary>
	/// Stops the craft sound. It then clears every visible shortcut button whose progress bar is
	/// showing this placeholder's recipe, and finally marks the placeholder as paused.
	/// </summary>
	public void PauseConstruction(ConstructionPlaceholder placeholder)
	{
		if (SpecialSoundsSource.isPlaying)
			SpecialSoundsSource.Stop();
		for (int index = 0; index < craftShortcutButtons.size; ++index)
		{
			UICraftShortcutButton button = craftShortcutButtons.buffer[index];
			if (button.Visible && button.ProgressBar.Visible && button.CurrentRecipe == placeholder.Recipe)
			{
				button.SetData(null, null, 0f);
			}
		}
		placeholder.IsCraftPaused = true;
	}
	
	
	/// <summary>
	/// Runs when the QTE ends and applies the result to QTERecipeID. The ID is reset to -1
	/// afterwards, whatever the result.
	/// </summary>
	private void onCraftingQTEEnd(QTEController.QTEResult result)
	{
		switch (result)
		{
			case QTEController.QTEResult.CANCELLED:
				CancelQTE(QTERecipeID);
				break;
				
			// On failure, the craft falls back to the normal CraftController flow, but only while
			// the player still has crafted items under this recipe ID. Otherwise nothing happens
			// and the looping sound is left as it is.
			case QTEController.QTEResult.FAILURE:
				if (GameClient.player.CraftedItemsMap.ContainsKey(QTERecipeID))
				{
					RecipeData recipe = RecipesManager.S[QTERecipeID];
					CraftController.AddToScene(recipe, null);
				}
				break;
				
			// On success, the start time of each crafted item with this recipe is moved back by
			// ActualCraftTime, so the elapsed time already equals the craft time. For example, at
			// Time.time 100 with a 30 s recipe, CraftStartTime becomes 70.
			case QTEController.QTEResult.SUCCESS:
				if (SpecialSoundsSource.isPlaying)
					SpecialSoundsSource.Stop();
				foreach (KeyValuePair<int, BetterList<CraftedItemData>> kvPair in GameClient.player.CraftedItemsMap)
				{
					for (int itemIndex = 0; itemIndex < kvPair.Value.size; ++itemIndex)
					{
						CraftedItemData craftedItem = kvPair.Value.buffer[itemIndex];
						if (craftedItem.RecipeID == QTERecipeID)
						{
							RecipeData recipe = RecipesManager.S[craftedItem.RecipeID];
							craftedItem.CraftStartTime = Time.time - recipe.ActualCraftTime;
						}
					}
				}
				break;
		}
		QTERecipeID = -1;
	}
	
	
	/// <summary>
	/// Unchecks the tasks, inventory, settings and store toggles and makes the inventory button
	/// clickable again. bForbidWindowsOpening is true only while these resets run.
	/// </summary>
	public void OnAllWindowsClosure()
	{
		bForbidWindowsOpening = true;
		
		GlobalTasksButton.IsChecked = false;
		
		InventoryButton.IsChecked = false;
		InventoryButton.IsClickable = true;
		
		SettingsButton.IsChecked = false;
		
		StoreButton.IsChecked = false;
		
		bForbidWindowsOpening = false;
	}
	
	
	/// <summary>
	/// Both marks are reset to full alpha before the fade starts. UNKNOWN_SIDE shows both marks,
	/// and LEFT_SIDE or RIGHT_SIDE shows only one.
	/// </summary>
	public void ShowDamageMarks(CharacterDamage.DamageDirection damageDirection)
	{
		LeftDamageMark.alpha = 1f;
		RightDamageMark.alpha = 1f;
		LeftDamageMark.Visible = damageDirection == CharacterDamage.DamageDirection.LEFT_SIDE || damageDirection == CharacterDamage.DamageDirection.UNKNOWN_SIDE;
		RightDamageMark.Visible = damageDirection == CharacterDamage.DamageDirection.RIGHT_SIDE || damageDirection == CharacterDamage.DamageDirection.UNKNOWN_SIDE;
		damageMarksInterpolator.Duration = GameSettings.S.HUDDamageMarksFadeDuration;
		damageMarksInterpolator.Start();
	}
	
	
	/// <summary>
	/// Resets the catch area to its default height and the slider to its starting speed, then loads
	/// the fish or weed texture. SMALL, LARGE and POISONOUS all share the fish texture.
	/// </summary>
	public void StartFishCatchingMiniGame(FishTypes fishType)
	{
		FishCatchingArea.height = defaultFishCatchingAreaHeight;
		
		fishingSliderTime = GameSettings.S.FishingInitialFishingSliderTime;
		string fishTexturePath = string.Empty;
		switch (fishType)
		{
			case FishTypes.SMALL:
			case FishTypes.LARGE:
			case FishTypes.POISONOUS:
				fishTexturePath = "fish";
				break;
				
			case FishTypes.WEED:
				fishTexturePath = "weed";
				break;
		}
		UI.LoadDynamicTexture(FishCatchingTexture, "/Items/" + fishTexturePath);
		// The area is placed at a random Y that keeps it inside the background. For example, with
		// a background of 400 and an area of 100, maxTop is 150 and areaY falls between 150 and
		// -150.
		float maxTop = (FishCatchingBackground.height - FishCatchingArea.height) * 0.5f;
		float maxBottom = -maxTop;
		float areaY = maxTop + (maxBottom - maxTop) * UnityEngine.Random.Range(0f, 1f);
		UI.RepositionY(FishCatchingArea, areaY, true);
		UI.RepositionY(FishCatchingTexture, areaY, true);
		fishingSliderStartTime = Time.time;
		bReverseFishingSlider = false;
		fishingFailedAttempts = 0;
		IsFishing = true;
		
		// Updates the mini-game once at once, so the slider is placed at its start before the next
		// frame.
		updateFishingMiniGame();
	}
	
	
	public void CancelFishingMiniGame()
	{
		IsFishing = false;
	}
	
	
	/// <summary>
	/// A catch succeeds when the slider's vertical span overlaps the area's span from its tail up
	/// to its head. For example, with the area centred at 0 with height 100, the borders are 50 and
	/// -50, and a slider of height 20 at y 58 still touches the area because 58 - 10 = 48 is at
	/// most 50.
	/// </summary>
	public FishCatchResults AttemptToCatchFish(FishController fish)
	{
		float headBorder = FishCatchingArea.cachedTransform.localPosition.y + FishCatchingArea.height / 2;
		float tailBorder = headBorder - FishCatchingArea.height;
		float sliderY = FishCatchingSlider.cachedTransform.localPosition.y;
		bool bIsFished = (sliderY - FishCatchingSlider.height / 2 <= headBorder) && (sliderY + FishCatchingSlider.height / 2 >= tailBorder);
		if (bIsFished)
		{
			IsFishing = false;
			return FishCatchResults.CAUGHT_FISH;
		}
		else
		{
			++fishingFailedAttempts;
			// The third miss ends the game with FISHING_FAILED. Up to then, each miss makes the
			// area smaller and the slider faster.
			if (fishingFailedAttempts >= 3)
			{
				IsFishing = false;
				return FishCatchResults.FISHING_FAILED;
			}
			else
			{
				// The area shrinks by 30% and is rounded, so 100 becomes 70. The slider time is
				// reduced by FishingSpeedReductionMultiplier, and the sweep restarts from the
				// start in its forward direction.
				FishCatchingArea.height = Mathf.RoundToInt(FishCatchingArea.height - FishCatchingArea.height * 0.3f);
				fishingSliderTime -= fishingSliderTime * GameSettings.S.FishingSpeedReductionMultiplier;
				fishingSliderStartTime = Time.time;
				bReverseFishingSlider = false;
				updateFishingMiniGame();
				return FishCatchResults.FAILED_ATTEMPT;
			}
		}
	}
	
	
	public UICustomButton GetSlotButton(int index)
	{
		// Returns null for an out-of-range index instead of throwing.
		return index >= 0 && index < slotButtons.size ? slotButtons.buffer[index] : null;
	}
	
	
	/// <summary>
	/// Returns the first visible belt button that holds an item, or null if there is none.
	/// </summary>
	public UICustomButton GetFirstFilledSlotButton()
	{
		for (int index = 0; index < slotButtons.size; ++index)
		{
			UICustomButton button = slotButtons.buffer[index];
			if (button.Visible && button.UserData != null)
				return button;
		}
		return null;
	}
	
	
	/// <summary>
	/// Searches only visible belt buttons and matches on the ID of the item held in UserData. It
	/// returns the first match, or null.
	/// </summary>
	public UICustomButton GetSpecificSlotButton(int itemID)
	{
		for (int index = 0; index < slotButtons.size; ++index)
		{
			UICustomButton button = slotButtons.buffer[index];
			if (button.Visible)
			{
				Item item = (Item)button.UserData;
				if (item != null && item.ID == itemID)
				{
					return button;
				}
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// Returns the first visible craft shortcut button, or null.
	/// </summary>
	public UICustomButton GetFirstVisbileShortcutButton()
	{
		for (int index = 0; index < craftShortcutButtons.size; ++index)
		{
			UICraftShortcutButton button = craftShortcutButtons.buffer[index];
			if (button.Visible)
			{
				return button;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// Returns the first visible campfire fuel button, or null.
	/// </summary>
	public UICustomButton GetFirstVisbileCampfireFuelButton()
	{
		for (int index = 0; index < campfireFuelButtons.size; ++index)
		{
			UICustomButton button = campfireFuelButtons.buffer[index];
			if (button.Visible)
			{
				return button;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// The animation does not restart while it is running and does not play while the button is
	/// hidden.
	/// </summary>
	public void PlayInventoryButtonAnimation()
	{
		if (InventoryButton.Visible && !inventoryButtonInterpolator.IsActive)
		{
			inventoryButtonInterpolator.Start();
		}
	}
	
	
	/// <summary>
	/// Item messages are always added, with no duplicate check, unlike the blueprint and quest
	/// messages.
	/// </summary>
	public void RegisterItemMessage(Item item)
	{
		nightObjectMessagesQueue.Add(new NightMessageObject(item));
		updateNightMessage();
	}
	
	
	/// <summary>
	/// Skips a blueprint already in the queue, so each blueprint is queued at most once.
	/// </summary>
	public void RegisterBlueprintMessage(BlueprintData blueprint)
	{
		for (int i = 0; i < nightObjectMessagesQueue.size; ++i)
		{
			if (nightObjectMessagesQueue[i].blueprint == blueprint)
			{
				return;
			}
		}
		nightObjectMessagesQueue.Add(new NightMessageObject(blueprint));
		updateNightMessage();
	}
	
	
	/// <summary>
	/// Skips a quest task already in the queue, compared by reference.
	/// </summary>
	public void RegisterGeneratedQuestMessage(QuestTaskData questTask)
	{
		for (int i = 0; i < nightObjectMessagesQueue.size; ++i)
		{
			if (nightObjectMessagesQueue[i].quest == questTask)
			{
				return;
			}
		}
		nightObjectMessagesQueue.Add(new NightMessageObject(questTask));
		updateNightMessage();
	}
	
	
	/// <summary>
	/// Removes the quest's message only when it is at the head of the queue, and zeroes
	/// nightObjectMessageEndTime with it. A match further back is left in place, and the search
	/// stops at the first match.
	/// </summary>
	public void RemoveGeneratedQuestMessage(QuestTaskData questTask)
	{
		for (int i = 0; i < nightObjectMessagesQueue.size; ++i)
		{
			NightMessageObject nightObject = nightObjectMessagesQueue[i];
			if (nightObject.quest != null && nightObject.quest == questTask)
			{
				if (i == 0)
				{
					nightObjectMessageEndTime = 0f;
					nightObjectMessagesQueue.RemoveAt(0);
				}
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Skips a descriptor already in the queue, compared by reference.
	/// </summary>
	public void RegisterSecondaryQuestMessage(QuestTaskDescriptor descriptor)
	{
		for (int i = 0; i < nightObjectMessagesQueue.size; ++i)
		{
			if (nightObjectMessagesQueue[i].secondaryQuestDescriptor == descriptor)
			{
				return;
			}
		}
		nightObjectMessagesQueue.Add(new NightMessageObject(descriptor));
		updateNightMessage();
	}
	
	
	/// <summary>
	/// Follows the same head-only rule as RemoveGeneratedQuestMessage. The message is removed and
	/// the end time zeroed only if the match is at index 0.
	/// </summary>
	public void RemoveSecondaryQuestMessage(QuestTaskDescriptor descriptor)
	{
		for (int i = 0; i < nightObjectMessagesQueue.size; ++i)
		{
			NightMessageObject nightObject = nightObjectMessagesQueue[i];
			if (nightObject.secondaryQuestDescriptor != null && nightObject.secondaryQuestDescriptor == descriptor)
			{
				if (i == 0)
				{
					nightObjectMessageEndTime = 0f;
					nightObjectMessagesQueue.RemoveAt(0);
				}
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Leaves the queue unchanged. If the item's message is at the head, only
	/// nightObjectMessageEndTime is zeroed, and a match further back has no effect.
	/// </summary>
	public void OnBookOrArtifactMovedToWarehouse(Item item)
	{
		for (int i = 0; i < nightObjectMessagesQueue.size; ++i)
		{
			NightMessageObject nightObject = nightObjectMessagesQueue[i];
			if (nightObject.item != null && nightObject.item == item)
			{
				if (i == 0)
				{
					nightObjectMessageEndTime = 0f;
				}
				break;
			}
		}
	}
	
	
	/// <summary>
	/// CurrentTarget is cleared on every call. A vanishingTime of 0 removes the target. With
	/// bForceUpdate, any existing entry is replaced by a new UITargetData. Otherwise, an existing
	/// entry just gets the new vanishing time.
	/// </summary>
	public void RegisterTarget(IUITarget target, float vanishingTime, bool bForceUpdate = false)
	{
		CurrentTarget = null;
		
		UITargetData targetData = null;
		for (int i = 0; i < targetsList.size; ++i)
		{
			UITargetData candidate = targetsList.buffer[i];
			if (candidate.Target == target)
			{
				if (vanishingTime == 0f || bForceUpdate)
				{
					targetsList.RemoveAt(i);
					if (vanishingTime == 0f)
					{
						updateTargets();
						return;
					}
				}
				else
				{
					targetData = candidate;
				}
				break;
			}
		}
		
		// A new entry is made when no existing one was kept. A negative vanishingTime on an
		// unknown target changes nothing, and updateTargets is not called.
		if (vanishingTime > 0)
		{
			if (targetData == null)
			{
				targetData = new UITargetData();
				targetData.Target = target;
				targetsList.Add(targetData);
			}
			targetData.VanishingTime = vanishingTime;
			updateTargets();
		}
	}
	
	
	/// <summary>
	/// Animates the crosshair scale toward fStretch. With a delay, the request is only stored, and
	/// if an animation is running the start is pushed back by that animation's remaining time. An
	/// immediate call cancels any pending delayed request.
	/// </summary>
	public void AnimateCrosshair(float fStretch, float delay = 0f)
	{
		if (delay > 0f)
		{
			delayedCrosshairAnimationTime = Time.time + delay ;
			delayedCrosshairAnimationStretch = fStretch;

			if (crosshairInterpolator.IsActive)
				delayedCrosshairAnimationTime += crosshairInterpolator.Duration - crosshairInterpolator.TimePassed;
				
			return;
		}
		else if (delayedCrosshairAnimationTime > 0f)
		{
			delayedCrosshairAnimationTime = 0f;
		}

		// Growing uses the stretching duration and shrinking uses the shrinking duration, chosen
		// by comparing the target with crosshairScaleFactor.
		float duration = fStretch > crosshairScaleFactor ? GameSettings.S.HUDCrosshairStretchingDuration : GameSettings.S.HUDCrosshairShrinkingDuration;
		// A running animation is taken over from its current value. In the same direction, or for
		// almost the same target, the time already spent is subtracted. For example, 0.3 - 0.1
		// gives 0.2. On a reversal, the duration is scaled by the fraction already played. For
		// example, 0.3 × (0.1 / 0.4) gives 0.075.
		if (crosshairInterpolator.IsActive)
		{
			crosshairInterpolator.StartValue = crosshairInterpolator.GetValue(0f);

			if (fCrosshairStretchAnimation * fStretch > 0.0001f || Mathf.Abs(fCrosshairStretchAnimation - fStretch) < 0.01f)
				duration -= crosshairInterpolator.TimePassed;
			else
				duration *= crosshairInterpolator.TimePassed / crosshairInterpolator.Duration;
				
			crosshairInterpolator.Stop();
		}
		else
		{
			crosshairInterpolator.StartValue = crosshairScaleFactor;
		}

		crosshairInterpolator.TargetValue = fStretch;
		crosshairInterpolator.Duration = duration;
		// When the start value already equals the target, the interpolator stays stopped and
		// fCrosshairStretchAnimation is not updated.
		if (crosshairInterpolator.TargetValue == crosshairInterpolator.StartValue)
		{
			//	if same do nothing
			return;
		}
		
		crosshairInterpolator.Start();

		fCrosshairStretchAnimation = fStretch;
	}
	
	
	/// <summary>
	/// The target is floored to whole pixels. Duration grows with the distance travelled. For
	/// example, 50 units with a maxCrosshairDistance of 100 and a baseDuration of 2 gives 1 s.
	/// </summary>
	public void ChangeCrosshairPosition(Vector2 pos, float baseDuration = 2f)
	{
		initialCrosshairPosition = new Vector2(Crosshair.cachedTransform.localPosition.x, Crosshair.cachedTransform.localPosition.y);
		targetCrosshairPosition.x = Mathf.Floor(pos.x);
		targetCrosshairPosition.y = Mathf.Floor(pos.y);
		float distance = (targetCrosshairPosition - initialCrosshairPosition).magnitude;
		float duration = distance * baseDuration / maxCrosshairDistance;
		crosshairPositionInterpolator.Stop();
		// A baseDuration of 0 snaps the crosshair using the unfloored pos, because the running
		// move was stopped above. Otherwise the interpolator goes from 0 to 1 and the two stored
		// positions are read elsewhere.
		if (baseDuration == 0f)
		{
			UI.RepositionXY(Crosshair, pos.x, pos.y, true);
		}
		else
		{
			crosshairPositionInterpolator.StartValue = 0f;
			crosshairPositionInterpolator.TargetValue = 1f;
			crosshairPositionInterpolator.Duration = duration;
			crosshairPositionInterpolator.Start();
		}
	}
	
	
	/// <summary>
	/// Disables the fire button and fills its second sprite completely. fireButtonCooldownTime and
	/// fireButtonCooldownEndTime hold the data needed to drain that fill over time.
	/// </summary>
	public void SetAttackButtonCooldown(float cooldownTime)
	{
		FireButton.IsDisabled = true;
		fireButtonCooldownTime = cooldownTime;
		fireButtonCooldownEndTime = Time.time + cooldownTime;
		FireButton.GetSprite(1).fillAmount = 1f;
	}
	
	
	/// <summary>
	/// Uses the visible debuff button already tracking this mob. If there is none, it takes the
	/// first hidden button. If every button is visible and tracking another mob, nothing is shown.
	/// </summary>
	public void OnClickerSound(Transform mob, float period)
	{
		UIDebuffButton debuffButton = null;
		for (int debuffIndex = 0; debuffIndex < debuffButtonsList.size; ++debuffIndex)
		{
			UIDebuffButton candidate = debuffButtonsList.buffer[debuffIndex];
			if (candidate.Visible && candidate.MobController == mob)
			{
				debuffButton = candidate;
				break;
			}
			else if (!candidate.Visible && debuffButton == null)
			{
				debuffButton = candidate;
			}
		}
		if (debuffButton != null)
		{
			debuffButton.MobController = mob;
			debuffButton.Count = 1;
			debuffButton.ClickerSoundPeriod = period;
			debuffButton.ClickerSoundStartTime = Time.time;
			debuffButton.Alpha = 1f;
			debuffButton.Visible = true;
			DebuffsGroup.Reposition(true);
			clickerNotificationsList.Add(debuffButton);
		}
	}
	
	
	/// <summary>
	/// Looks for another primary-slot weapon whose ammo amount is above zero, skipping the slot
	/// currently in use. If none is found, it equips whatever is in slot 5, which may be null.
	/// </summary>
	public void WeaponIsOutOfAmmo()
	{
		WeaponItem currentItem = WeaponButtons[0].CurrentWeapon;
		WeaponItem weaponWithAmmo = null;
		for (int i = 0; i < PrimaryWeaponSlots.Length; ++i)
		{
			int slotID = PrimaryWeaponSlots[i];
			if (currentItem != null && currentItem.SlotID == slotID)
			{
				continue;
			}
			WeaponItem otherWeapon = (WeaponItem)GameClient.player.InventorySlots.GetItemForSlot(slotID);
			if (otherWeapon == null)
			{
				continue;
			}
			WeaponBehavior otherWeaponBehavior = FPSPlayer.Instance.FindWeapon(otherWeapon);
			Item ammo = otherWeaponBehavior != null ? otherWeaponBehavior.Ammo : null;
			if (ammo != null && ammo.Amount > 0)
			{
				weaponWithAmmo = otherWeapon;
				break;
			}
		}
		if (weaponWithAmmo == null)
		{
			weaponWithAmmo = (WeaponItem)GameClient.player.InventorySlots.GetItemForSlot(5);
		}
		GameClient.player.InventorySlots.SetWeapon(weaponWithAmmo);
	}
	
	
	/// <summary>
	/// Shows the localized plasma text with the new amount. It hides again after
	/// PlasmaDisplayDuration, measured from this call.
	/// </summary>
	public void OnPlasmaAmountChange(int plasmaAmount)
	{
		PlasmaAmountLabel.text = Locale.Instance.Get("UI/Plasma", null) + " " + plasmaAmount;
		PlasmaAmountLabel.Visible = true;
		plasmaAmountLabelVanishingTime = Time.time + GameSettings.S.PlasmaDisplayDuration;
	}
	
	
	/// <summary>
	/// Pain overlays are pooled. A new one gets an OnFaded delegate that pushes it back into
	/// painCache, so no explicit free call is needed.
	/// </summary>
	public void StartPainEffect(Color color, float fadeTime, string maskTextureName="DefaultMask")
	{
		UIPain painEffect = null;
		if (painCache.size > 0)
		{
			painEffect = painCache.Pop();
		}
		else
		{
			painEffect = UI.AddUIObject<UIPain>(PainPanel.cachedGameObject, PainPrefab);
			painEffect.OnFaded = delegate(UIPain painInstance)
			{
				painCache.Add(painInstance);
			};
		}
		painEffect.FadeIn(color, fadeTime, maskTextureName);
	}
	
	
	/// <summary>
	/// A virus blackout is green with the default mask, and any other type is black with no mask.
	/// </summary>
	public void StartBlackout(float maxAlpha, float fadeLength, float delayBetweenBlinks, BlackoutTypes blackoutType)
	{
		Color color = blackoutType == BlackoutTypes.VIRUS ? Color.green : Color.black;
		string maskTextureName = blackoutType == BlackoutTypes.VIRUS ? "DefaultMask" : null;
		StartBlackout(maxAlpha, fadeLength, delayBetweenBlinks, color, maskTextureName);
	}
	
	
	/// <summary>
	/// Runs the blink coroutine right away if the HUD object is active in the hierarchy. If not, it
	/// queues the coroutine in nonStartedCoroutines.
	/// </summary>
	public void StartBlackout(float maxAlpha, float fadeLength, float delayBetweenBlinks, Color color, string maskTextureName=null)
	{
		// A new blackout stops the one before it.
		StopBlackout(true);
		bBlackout = true;
		BlackoutTexture.color = color;
		// A null or empty mask name unloads the texture, leaving a plain colored overlay.
		if (maskTextureName != null && maskTextureName.Length > 0)
		{
			UI.LoadDynamicTexture(BlackoutTexture, "/HUD/" + maskTextureName);
		}
		else
		{
			UITexturesManager.Unload(BlackoutTexture);
		}
		blackoutRoutine = DoBlackout(maxAlpha, fadeLength, delayBetweenBlinks);
		if (CachedGameObject.activeInHierarchy)
		{
			StartCoroutine(blackoutRoutine);
		}
		else
		{
			nonStartedCoroutines.Enqueue(blackoutRoutine);
		}
	}
	
	
	/// <summary>
	/// Without bForce, only the flag is cleared, and the coroutine ends at its next bBlackout
	/// check. The panel alpha is zeroed in both cases.
	/// </summary>
	public void StopBlackout (bool bForce = false)
	{
		bBlackout = false;
		BlackoutPanel.alpha = 0f;
		if (bForce && blackoutRoutine != null)
		{
			StopCoroutine(blackoutRoutine);
			blackoutRoutine = null;
			blackoutFadeInterpolator.Stop();
		}
	}
	
	
	/// <summary>
	/// Each blink fades in to maxAlpha, holds, then fades out and loops while bBlackout is true.
	/// All timings are multiplied by BlackoutSpeedFactor, which is read again every frame, so a
	/// change takes effect in the middle of a fade.
	/// </summary>
	private System.Collections.IEnumerator DoBlackout(float maxAlpha, float fadeLength, float delayBetweenBlinks)
	{
		BlackoutPanel.alpha = 0f;
		PlayerData pd = GameClient.player.PlayerData;
		while (bBlackout)
		{
			blackoutFadeInterpolator.Duration = fadeLength * pd.BlackoutSpeedFactor;
			blackoutFadeInterpolator.Start();
			while (bBlackout && blackoutFadeInterpolator.IsActive)
			{
				BlackoutPanel.alpha = maxAlpha * blackoutFadeInterpolator.GetValue(0f);
				blackoutFadeInterpolator.Duration = fadeLength * pd.BlackoutSpeedFactor;
				yield return 0;
			}
			yield return new WaitForSeconds(delayBetweenBlinks * pd.BlackoutSpeedFactor);
			// This second fade restarts the interpolator with the duration left over from the
			// fade-in. The loop below then refreshes that duration each frame.
			blackoutFadeInterpolator.Start();
			while (bBlackout && blackoutFadeInterpolator.IsActive)
			{
				BlackoutPanel.alpha = maxAlpha * (1f - blackoutFadeInterpolator.GetValue(0f));
				blackoutFadeInterpolator.Duration = fadeLength * pd.BlackoutSpeedFactor;
				yield return 0;
			}
			BlackoutPanel.alpha = 0f;
		}
	}
	
	
	/// <summary>
	/// Only records when the player should die. The death itself is triggered elsewhere, once
	/// Time.time passes this value.
	/// </summary>
	public void KillPlayer(float delay)
	{
		playerDeathTime = Time.time + delay;
	}
	
	
	/// <summary>
	/// Belt slot IDs start at 20. If the item about to expire is on the belt, another instance with
	/// the same ID takes its slot. If no other instance exists, the slot is left alone.
	/// </summary>
	public void OnBeforeItemExpiration(Item item)
	{
		for (int i = 0; i < slotButtons.size; ++i)
		{
			int slotID = 20 + i;
			Item beltItem = GameClient.player.InventorySlots.GetItemForSlot(slotID);
			if (beltItem == item)
			{
				List<Item> otherItems = GameClient.player.Inventory.GetItemsByID(beltItem.ID);
				Item nextItem = null;
				if (otherItems != null && otherItems.Count > 0)
				{
					for (int j = 0; j < otherItems.Count; ++j)
					{
						Item candidate = otherItems[j];
						if (candidate != item)
						{
							nextItem	= candidate;
							break;
						}
					}
				}
				if (nextItem != null)
				{
					GameClient.player.InventorySlots.RemoveItem(beltItem);
					GameClient.player.InventorySlots.InsertItem(nextItem, slotID, true);
				}
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Buttons are shown when forced, outside story mode, or when the inventory is available. A
	/// hidden button keeps its old data. Phase 0 marks a filled slot and phase 1 an empty one, and
	/// the text shows the total amount the player holds of that item.
	/// </summary>
	public void UpdateBelt(bool bForceVisibility=false)
	{
		for (int index = 0; index < slotButtons.size; ++index)
		{
			UICustomButton button = slotButtons.buffer[index];
			Item item = GameClient.player.InventorySlots.GetItemForSlot(20 + index);
			button.Visible = bForceVisibility || GlobalPlayerData.S.CurrentGameMode != GameModes.STORY || GameClient.player.PlayerData.IsInventoryAvailable;
			button.IsClickable = item != null;
			if (button.Visible)
			{
				button.Phase = item != null ? 0 : 1;
				button.DynamicIconSubFolder = "Items";
				button.DynamicIcon = item != null ? item.IconName : null;
				button.UserData = item;
				button.GetTexture(0).color = item != null && item.IsBroken ? UIColors.Instance.BrokenItemColor : Color.white;
				button.Text = item != null ? "x" + GameClient.player.Inventory.GetTotalAmount(item.ID) : string.Empty;
			}
		}
		updateBeltCooldowns();
	}
	
	
	/// <summary>
	/// A cooldown end time of 0 or more means the remedy is still cooling down. The blocker fill
	/// shows the remaining share. For example, an end of 15 at time 12 with a cooldown of 10 gives
	/// 0.3.
	/// </summary>
	private void updateBeltCooldowns()
	{
		GameClient.player.PlayerData.UpdateCooldowns();
		for (int index = 0; index < slotButtons.size; ++index)
		{
			UICustomButton button = slotButtons.buffer[index];
			if (button.Visible)
			{
				if (button.UserData != null)
				{
					RemedyItem remedy = button.UserData as RemedyItem;
					button.GetTexture(0).color = ((Item)button.UserData).IsBroken ? UIColors.Instance.BrokenItemColor : Color.white;
					if (remedy != null)
					{
						float itemCooldown = GameClient.player.PlayerData.GetItemCooldownEndTime(remedy.ID);
						button.IsDisabled = itemCooldown >= 0;
						if (button.IsDisabled)
						{
							UISprite blocker = button.GetSprite(1);
							blocker.fillAmount = (itemCooldown - Time.time) / remedy.CooldownTime;
						}
					}
					else
					{
						button.IsDisabled = false;
					}
				}
				else
				{
					button.IsDisabled = false;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Infinite health shows ∞ as the label. In god mode, the normal color is always used, whatever
	/// the hit points.
	/// </summary>
	public void UpdateHealth()
	{
		hitPoints = Mathf.RoundToInt(FPSPlayer.Instance.hitPoints);
		PlayerHealthLabel.text = FPSPlayer.Instance.IsInvulnerable ? '∞'.ToString() : hitPoints.ToString();
		if (!FPSPlayer.GodMode && hitPoints <= GameSettings.S.HUDCriticalPlayerHealthValue)
		{
			PlayerHealthLabel.color = UIColors.Instance.CrititcalPlayerHealthColor;
		}
		else if (!FPSPlayer.GodMode && hitPoints <= GameSettings.S.HUDLowPlayerHealthValue)
		{
			PlayerHealthLabel.color = UIColors.Instance.LowPlayerHealthColor;
		}
		else
		{
			PlayerHealthLabel.color = UIColors.Instance.NormalPlayerHealthColor;
		}
	}
	
	
	/// <summary>
	/// Shows progress within the current radiation band, not across the full range. For example,
	/// with change places [30, 60], a max of 100 and radiation 45, the band is 30–60, giving 50.
	/// Radiation 10 gives the band 0–30, which shows 33. Radiation 80 gives 60–100, which shows 50.
	/// </summary>
	public void UpdateVirusPercent()
	{
		RadiationController rc = RadiationController.Contoroller;
		
		float radiation = rc.CurrentRadiation;
		
		if (radiation > rc.MaxRadiation) 
			radiation = rc.MaxRadiation;
		
		float max = 0.0f, min = 0.0f;
		for (int i = 0; i < rc.RadiationChangePlaces.Count; i++)
		{
			float changePlace = rc.RadiationChangePlaces[i];
			if (radiation > changePlace)
			{
				min = changePlace;
				max = (i + 1 < rc.RadiationChangePlaces.Count) ? rc.RadiationChangePlaces[i + 1] : rc.MaxRadiation;
			}
			else if (i == 0 && radiation < changePlace)
			{
				min = 0f;
				max = changePlace;
				break;
			}
		}
		
		// When no band was found, which happens with an empty list or radiation exactly at the
		// first change place, min and max stay 0 and the label shows 0 instead of dividing by
		// zero.
		float progress = (min == 0.0f && max == 0.0f) ? 0.0f : (radiation - min) / (max - min);
		
		PlayerVirusLabel.text = Mathf.RoundToInt(progress * 100).ToString();
	}
	
	
	public void UpdateVirusGrade(int grade)
	{
		VirusGradeIcon.Phase = grade;
	}
	
	
	/// <summary>
	/// The critical threshold is checked before the low one, and anything above both is white. The
	/// alias is cleared so the label shows the plain number.
	/// </summary>
	public void UpdateMorale(int percent)
	{
		PlayerMoraleLabel.text = percent.ToString();
		PlayerMoraleLabel.Alias = null;
		Color moraleColor = Color.white;
		if (percent <= GameSettings.S.HUDCriticalPlayerMoraleValue)
		{
			moraleColor = UIColors.Instance.CriticalPlayerMoraleColor;
		}
		else if (percent <= GameSettings.S.HUDLowPlayerMoraleValue)
		{
			moraleColor = UIColors.Instance.LowPlayerMoraleColor;
		}
		PlayerMoraleLabel.color = moraleColor;
	}
	
	
	/// <summary>
	/// Follows the same threshold order as UpdateMorale, using the satiation settings and colors.
	/// </summary>
	public void UpdateSatiation(int percent)
	{
		PlayerSatiationLabel.text = percent.ToString();
		PlayerSatiationLabel.Alias = null;
		Color satiationColor = Color.white;
		if (percent <= GameSettings.S.HUDCriticalPlayerSatiationValue)
		{
			satiationColor = UIColors.Instance.CriticalPlayerSatiationColor;
		}
		else if (percent <= GameSettings.S.HUDLowPlayerSatiationValue)
		{
			satiationColor = UIColors.Instance.LowPlayerSatiationColor;
		}
		PlayerSatiationLabel.color = satiationColor;
	}
	
	
	/// <summary>
	/// The run button shows only with stamina left, sprinting allowed and no movement blocks.
	/// </summary>
	public void UpdateStamina(int percent)
	{
		PlayerStaminaLabel.text = percent.ToString();
		RunButton.Visible = percent > 0 && 
							!FPSPlayer.Instance.DisfunctionData.DisableSprint && 
							GameClient.player.PlayerData.MovementBlocksCount <= 0;
	}
	
	
	/// <summary>
	/// This and the three methods below start their icon-size pulse only if it is not already
	/// running, so repeated calls do not restart it.
	/// </summary>
	public void PlayCriticalHealthChangeAnimation()
	{
		if (!healthIconSizeInterpolator.IsActive)
		{
			healthIconSizeInterpolator.Start();
		}
	}
	
	
	public void PlayCriticalMoraleChangeAnimation()
	{
		if (!moraleIconSizeInterpolator.IsActive)
		{
			moraleIconSizeInterpolator.Start();
		}
	}
	
	
	public void PlayCriticalSatiationChangeAnimation()
	{
		if (!satiationIconSizeInterpolator.IsActive)
		{
			satiationIconSizeInterpolator.Start();
		}
	}
	
	
	public void PlayCriticalVirusChangeAnimation()
	{
		if (!virusIconSizeInterpolator.IsActive)
		{
			virusIconSizeInterpolator.Start();
		}
	}
	
	
	/// <summary>
	/// The current weight is divided by 1000 and shown to one decimal place, so 12345 shows as
	/// 12.3, against StrengthValue rounded to a whole number.
	/// </summary>
	public void UpdateWeight(bool isRed)
	{
		InventoryWeightLabel.text = (GameClient.player.Inventory.CurrentWeight/1000.0f).ToString("0.0") + " / " + GameClient.player.PlayerData.StrengthValue.ToString("0") + " " + Locale.Instance.Get("UI/Characteristics/Kg", null);
		InventoryButton.GetTexture(0).color = isRed ? Color.red : Color.white;
	}
	
	
	/// <summary>
	/// Returns true only when the index is in range and the slot is visible and filled, in which
	/// case it acts as a click on that slot.
	/// </summary>
	public bool UseBeltSlot(int index)
	{
		if (index < 0 || index >= slotButtons.size)
		{
			return false;
		}
		
		UICustomButton button = slotButtons.buffer[index];
		if (button.Visible && button.UserData != null)
		{
			onSlotButtonClick(button);
			return true;
		}
		return false;
	}
	
	
}
