/*
 * Refreshes the HUD each time its private update methods run, reading game state (player data, the
 * day clock, the radiation debuff, nearby constructions and mobs, registered targets) and writing
 * widget sizes, alphas, rotations, positions and text. Many widgets follow one pattern: an
 * interpolator drives the animation only while IsActive, and GetValue is read before IsActive is
 * checked again, so a finished animation snaps to its resting value. Construction and mob
 * indicators come from pools that are handed out from index zero on each pass, and every unused
 * entry is hidden afterwards. The health, satiation, morale and virus icon sizes are written both
 * by updateHUDAnimations and by updateStatus, so the value that shows depends on which runs last.
 */
using System;
using System.Collections.Generic;
using Debuffs;
using UnityEngine;

public partial class HUD : CachedMonoBehaviour
{
	/// <summary>
	/// Scales each animated widget from its stored default size by the current interpolator value.
	/// For example, a 64x64 default and a value of 1.25 give 80x80. Widgets whose interpolator is
	/// idle keep whatever size was last written.
	/// </summary>
	private void updateHUDAnimations()
	{
		if (healthIconSizeInterpolator.IsActive)
		{
			float scale = healthIconSizeInterpolator.GetValue();
			// IsActive is checked again after GetValue, so if the animation has ended by this
			// point the widget lands on exactly its default size.
			if (!healthIconSizeInterpolator.IsActive)
			{
				scale = 1f;
			}
			HealthIcon.width = Mathf.RoundToInt(defaultHealthIconSize.x * scale);
			HealthIcon.height = Mathf.RoundToInt(defaultHealthIconSize.y * scale);
		}
		if (moraleIconSizeInterpolator.IsActive)
		{
			float scale = moraleIconSizeInterpolator.GetValue();
			if (!moraleIconSizeInterpolator.IsActive)
			{
				scale = 1f;
			}
			MoraleIcon.width = Mathf.RoundToInt(defaultMoraleIconSize.x * scale);
			MoraleIcon.height = Mathf.RoundToInt(defaultMoraleIconSize.y * scale);
		}
		if (satiationIconSizeInterpolator.IsActive)
		{
			float scale = satiationIconSizeInterpolator.GetValue();
			if (!satiationIconSizeInterpolator.IsActive)
			{
				scale = 1f;
			}
			SatiationIcon.width = Mathf.RoundToInt(defaultSatiationIconSize.x * scale);
			SatiationIcon.height = Mathf.RoundToInt(defaultSatiationIconSize.y * scale);
		}
		if (virusIconSizeInterpolator.IsActive)
		{
			float scale = virusIconSizeInterpolator.GetValue();
			if (!virusIconSizeInterpolator.IsActive)
			{
				scale = 1f;
			}
			VirusIcon.width = Mathf.RoundToInt(defaultVirusIconSize.x * scale);
			VirusIcon.height = Mathf.RoundToInt(defaultVirusIconSize.y * scale);
		}
		if (inventoryButtonInterpolator.IsActive)
		{
			float scale = inventoryButtonInterpolator.GetValue();
			// The button's texture is resized rather than the button, so the button keeps its own
			// layout size.
			UITexture buttonTexture = InventoryButton.GetTexture();
			if (!inventoryButtonInterpolator.IsActive)
			{
				scale = 1f;
			}
			buttonTexture.width = Mathf.RoundToInt(defaultInventoryButtonDynamicTextureSize.x * scale);
			buttonTexture.height = Mathf.RoundToInt(defaultInventoryButtonDynamicTextureSize.y * scale);
		}
		if (recipesButtonInterpolator.IsActive)
		{
			float scale = recipesButtonInterpolator.GetValue();
			UITexture buttonTexture = StoreButton.GetTexture();
			if (!recipesButtonInterpolator.IsActive)
			{
				scale = 1f;
			}
			buttonTexture.width = Mathf.RoundToInt(defaultRecipesButtonDynamicTextureSize.x * scale);
			buttonTexture.height = Mathf.RoundToInt(defaultRecipesButtonDynamicTextureSize.y * scale);
		}
		if (tasksButtonInterpolator.IsActive)
		{
			float scale = tasksButtonInterpolator.GetValue();
			UITexture buttonTexture = GlobalTasksButton.GetTexture();
			if (!tasksButtonInterpolator.IsActive)
			{
				scale = 1f;
			}
			buttonTexture.width = Mathf.RoundToInt(defaultTasksButtonDynamicTextureSize.x * scale);
			buttonTexture.height = Mathf.RoundToInt(defaultTasksButtonDynamicTextureSize.y * scale);
		}
		if (timeIndicatorInterpolator.IsActive)
		{
			float scale = timeIndicatorInterpolator.GetValue();
			if (!timeIndicatorInterpolator.IsActive)
			{
				scale = 1f;
			}
			// The background and the arrow share one scale so they stay in proportion to each
			// other.
			TimeIndicatorBackground.width = Mathf.RoundToInt(defaultTimeIndicatorBackgroundTextureSize.x * scale);
			TimeIndicatorBackground.height = Mathf.RoundToInt(defaultTimeIndicatorBackgroundTextureSize.y * scale);
			TimeIndicatorArrow.width = Mathf.RoundToInt(defaultTimeIndicatorArrowTextureSize.x * scale);
			TimeIndicatorArrow.height = Mathf.RoundToInt(defaultTimeIndicatorArrowTextureSize.y * scale);
		}
		// Empties the whole queue on every call. Anything enqueued while the queue drains, even
		// from a coroutine's first step, is also started in this same loop.
		while (nonStartedCoroutines.Count > 0)
		{
			StartCoroutine(nonStartedCoroutines.Dequeue());
		}
	}

	/// <summary>
	/// With no DayController, the arrow rests at 90 degrees and the label is blank.
	/// </summary>
	private void updateAnomalyOutburst()
	{
		if (DayController.S != null)
		{
			float curMinutes = DayController.S.curMinutes;
			float clockMinutes = 0f;
			if (curMinutes >= 0f)
			{
				TimeSpan timeSpan = TimeSpan.FromSeconds(curMinutes);
				clockMinutes = (float)timeSpan.Minutes * 60f + (float)timeSpan.Seconds;
				// The localized template has {x} replaced by the player's current day number.
				AnomalyOutburstLabel.text = Locale.Instance.Get("UI/HUD/TheDay").Replace("{x}", GameClient.player.PlayerData.Day.ToString());
			}
			else
			{
				AnomalyOutburstLabel.text = string.Empty;
			}
			// curMinutes goes into FromSeconds, and only the Minutes and Seconds parts are kept,
			// so clockMinutes stays in 0..3599 and whole hours are dropped. For example, 750 gives
			// 12 min 30 s, so clockMinutes is 750, and 750 / 1440 * 360 = 187.5 degrees puts the
			// arrow at 90 - 187.5 = -97.5. A negative curMinutes leaves clockMinutes at 0, so the
			// arrow rests at 90 degrees and the label is cleared.
			float angle = Mathf.Clamp01(clockMinutes / 1440f) * 360f;
			Useful.SetRotationZ(TimeIndicatorArrow.cachedTransform, 90f - angle);
		}
		else
		{
			Useful.SetRotationZ(TimeIndicatorArrow.cachedTransform, 90f);
			AnomalyOutburstLabel.text = string.Empty;
		}
	}

	private void updateCompass()
	{
		// With radar on, the compass turns opposite to the player's yaw, so a yaw of 30 gives -30.
		// With radar off, it jumps to a new random angle on every call.
		float heading = ((!GameClient.player.PlayerData.DisableRadar) ? (0f - FPSPlayer.Instance.CachedTransform.eulerAngles.y) : UnityEngine.Random.Range(0f, 360f));
		Useful.SetRotationZ(Compass.cachedTransform, heading);
	}

	private void updateCrosshair()
	{
		// A positive delayedCrosshairAnimationTime marks a pending animation. It is reset to 0
		// after firing so it runs only once.
		if (delayedCrosshairAnimationTime > 0f && Time.time >= delayedCrosshairAnimationTime)
		{
			AnimateCrosshair(delayedCrosshairAnimationStretch);
			delayedCrosshairAnimationTime = 0f;
		}
		if (crosshairInterpolator.IsActive)
		{
			// While the interpolator is idle, CrosshairScaleFactor keeps its last value.
			CrosshairScaleFactor = crosshairInterpolator.GetValue();
		}
	}

	private void updateConstructionIndicators()
	{
		// indicatorIndex counts the indicators handed out so far. Every pooled indicator from
		// indicatorIndex upward is hidden after the loop, so the pool never shrinks and the
		// leftovers simply turn invisible.
		int indicatorIndex = 0;
		// With radar disabled, nothing is gathered, and the loop below hides every pooled
		// indicator.
		if (!GameClient.player.PlayerData.DisableRadar)
		{
			// The list is cleared first because each Get call below appends to it. Each call is
			// given squared minimum and maximum distances.
			constructionsList.Clear();
			Anvil.GetAnvils(sqrConstructionIndicatorMinDistance, sqrConstructionIndicatorMaxDistance, ref constructionsList);
			Campfire.GetCampfires(sqrConstructionIndicatorMinDistance, sqrConstructionIndicatorMaxDistance, ref constructionsList);
			Fireplace.GetFireplaces(sqrConstructionIndicatorMinDistance, sqrConstructionIndicatorMaxDistance, ref constructionsList);
			Fumatory.GetFumatories(sqrConstructionIndicatorMinDistance, sqrConstructionIndicatorMaxDistance, ref constructionsList);
			PotStill.GetPotStills(sqrConstructionIndicatorMinDistance, sqrConstructionIndicatorMaxDistance, ref constructionsList);
			Sanctuary.GetSanctuaries(sqrConstructionIndicatorMinDistance, sqrConstructionIndicatorMaxDistance, ref constructionsList);
			SpawnerConstruct.GetSpawnerConstructs(sqrConstructionIndicatorMinDistance, sqrConstructionIndicatorMaxDistance, ref constructionsList);
			Stove.GetStoves(sqrConstructionIndicatorMinDistance, sqrConstructionIndicatorMaxDistance, ref constructionsList);
			TrapTrigger.GetTraps(sqrConstructionIndicatorMinDistance, sqrConstructionIndicatorMaxDistance, ref constructionsList);
			Turret.GetTurrets(sqrConstructionIndicatorMinDistance, sqrConstructionIndicatorMaxDistance, ref constructionsList);
			WarehouseTrigger.GetWarehouses(sqrConstructionIndicatorMinDistance, sqrConstructionIndicatorMaxDistance, ref constructionsList);
			Workbench.GetWorkbenches(sqrConstructionIndicatorMinDistance, sqrConstructionIndicatorMaxDistance, ref constructionsList);
			for (int i = 0; i < constructionsList.size; i++)
			{
				// indicatorIndex is passed by ref so the callee can claim the next pooled
				// indicator and advance the count for the hiding loop.
				showConstructionIndicator(constructionsList.buffer[i], ref indicatorIndex);
			}
		}
		for (; indicatorIndex < constructionIndicatorsList.size; indicatorIndex++)
		{
			constructionIndicatorsList.buffer[indicatorIndex].Visible = false;
		}
	}

	private void updateFishingMiniGame()
	{
		if (!bFishing)
		{
			return;
		}
		// Once a sweep lasts longer than fishingSliderTime, the start time is reset and the
		// direction flips, so the slider moves back and forth.
		if (Time.time - fishingSliderStartTime > fishingSliderTime)
		{
			fishingSliderStartTime = Time.time;
			bReverseFishingSlider = !bReverseFishingSlider;
		}
		// On the frame a sweep restarts, this is 0. Otherwise it runs from 0 up to about 1.
		float sweepProgress = (Time.time - fishingSliderStartTime) / fishingSliderTime;
		// topY is the slider centre when its top edge meets the background's top edge. For
		// example, a background at y 0 with height 200 and a slider of height 20 give 0 + 100 - 10
		// = 90. bottomY is then 90 - 200 + 20 = -90. The halves use integer division.
		float topY = FishCatchingBackground.cachedTransform.localPosition.y + (float)(FishCatchingBackground.height / 2) - (float)(FishCatchingSlider.height / 2);
		float bottomY = topY - (float)FishCatchingBackground.height + (float)FishCatchingSlider.height;
		// A forward sweep runs from top to bottom, and a reversed one runs from bottom to top. A
		// progress of 0.5 puts the slider at 0 in the example.
		float y = ((!bReverseFishingSlider) ? (topY - (topY - bottomY) * sweepProgress) : (bottomY + (topY - bottomY) * sweepProgress));
		UI.RepositionY(FishCatchingSlider, y);
	}

	private void updateMobIndicators()
	{
		// Throttled: the body runs only once nextMobIndicatorsUpdateTime is reached, and it then
		// sets the next run 0.1 seconds later.
		if (!(Time.time < nextMobIndicatorsUpdateTime))
		{
			int indicatorIndex = 0;
			if (!GameClient.player.PlayerData.DisableRadar)
			{
				nearbyMobsList.Clear();
				// Both AI kinds append to the same list within the squared maximum distance.
				AI.GetNPCSNearPlayer(sqrMobIndicatorMaxDistance, true, ref nearbyMobsList);
				BetterAI.GetNPCSNearPlayer(sqrMobIndicatorMaxDistance, true, ref nearbyMobsList);
				for (int i = 0; i < nearbyMobsList.size; i++)
				{
					NearbyMobData nearbyMobData = nearbyMobsList.buffer[i];
					// Passing a null indicator lets showMobIndicator take one from the pool
					// through indicatorIndex.
					showMobIndicator(null, nearbyMobData.Trans, nearbyMobData.State, nearbyMobData.SquareDistance, false, ref indicatorIndex);
				}
				for (int j = 0; j < rangedMobIndicatorsList.size; j++)
				{
					RangedMobData rangedMobData = rangedMobIndicatorsList.buffer[j];
					// Once a ranged mob's fade has finished, its indicator is hidden, returned to
					// the cached list and unmapped. j is stepped back so the element shifted into
					// slot j is not skipped.
					if (!rangedMobData.Interpolator.IsActive)
					{
						rangedMobData.Indicator.Visible = false;
						rangedMobIndicatorsList.RemoveAt(j);
						j--;
						cachedRangedMobIndicatorsList.Add(rangedMobData.Indicator);
						rangedMobsMap.Remove(rangedMobData.Mob);
						continue;
					}
					// Ranged mobs are always shown as attacking at distance 0, using their own
					// assigned indicator.
					showMobIndicator(rangedMobData.Indicator, rangedMobData.Mob, MobState.Attacking, 0f, true, ref indicatorIndex);
					// Fades out as the interpolator advances. For example, a value of 0.25 gives
					// an alpha of 0.75.
					rangedMobData.Indicator.alpha = 1f - rangedMobData.Interpolator.GetValue();
				}
			}
			for (; indicatorIndex < mobIndicatorsList.size; indicatorIndex++)
			{
				mobIndicatorsList.buffer[indicatorIndex].Visible = false;
			}
			nextMobIndicatorsUpdateTime = Time.time + 0.1f;
		}
	}

	private void updateDamageMarks()
	{
		// Only visible marks are faded. When the interpolator stops, their alpha stays at its last
		// value.
		if (damageMarksInterpolator.IsActive)
		{
			float alpha = 1f - damageMarksInterpolator.GetValue();
			if (LeftDamageMark.Visible)
			{
				LeftDamageMark.alpha = alpha;
			}
			if (RightDamageMark.Visible)
			{
				RightDamageMark.alpha = alpha;
			}
		}
	}

	private void updateActiveTask()
	{
		// The task timer and the button shifting apply only in second-map mode.
		if (GlobalPlayerData.S.IsSecondMapMode())
		{
			if (ActiveTaskTTLLabel.Visible)
			{
				// Only generated quests have a countdown. Zero or negative time left shows an
				// empty label.
				float timeLeft = ((activeTask != null && activeTask.IsGeneratedQuest) ? (activeTask.CompletionTime - Time.time) : 0f);
				ActiveTaskTTLLabel.text = ((timeLeft <= 0f) ? string.Empty : DayController.RSecondsToString(timeLeft));
			}
			// When the progress background is hidden, the arrow and the quest buttons move by that
			// background's height.
			bool hidden = !ActiveTaskProgressBackground.Visible;
			float yOffset = (hidden ? ActiveTaskProgressBackground.height : 0);
			UISprite arrowSprite = ActiveTaskCheckButton.GetSprite(2);
			float arrowY = yDefaultActiveTaskCheckButtonArrowSpritePos + yOffset;
			// Both are repositioned only when the arrow is off its target y, which skips redundant
			// writes on later frames.
			if (arrowSprite.cachedTransform.localPosition.y != arrowY)
			{
				UI.RepositionY(arrowSprite, arrowY);
				Useful.RepositionY(QuestButtons[0].CachedTransform.parent, yDefaultQuestButtonVariantsPos + yOffset);
			}
		}
	}

	private void updateStatus()
	{
		// Phase 0 means the radiation state is clean, and 1 means any other state.
		HealthIcon.Phase = ((Debuffs.RadiationDamage.curRadationState == RadiationDamage.State.Clean) ? 0 : 1);
		// In god mode, the low-health pulse is stopped and the icon is restored to full alpha.
		if (FPSPlayer.GodMode)
		{
			if (healthIconInterpolator.IsActive)
			{
				HealthIcon.alpha = 1f;
				healthIconInterpolator.Stop();
			}
		}
		else if ((float)hitPoints <= GameSettings.S.HUDLowPlayerHealthValue && !healthIconInterpolator.IsActive)
		{
			// If the icon is already dimmed when the pulse starts, reverse mode makes it rise from
			// its current alpha instead of jumping to full.
			healthIconInterpolator.Start();
			bReverseHealthInterpolatorMode = HealthIcon.alpha < 1f;
		}
		else if ((float)hitPoints > GameSettings.S.HUDLowPlayerHealthValue && (healthIconInterpolator.IsActive || HealthIcon.alpha < 1f))
		{
			// After recovery, reverse mode is forced so the icon returns to full alpha and size.
			// The interpolator is restarted if the icon is still dimmed.
			bReverseHealthInterpolatorMode = true;
			if (!healthIconInterpolator.IsActive)
			{
				healthIconInterpolator.Start();
			}
		}
		if (healthIconInterpolator.IsActive)
		{
			// Without reverse mode, the value is inverted so the pulse begins at full brightness
			// and fades.
			float pulse = healthIconInterpolator.GetValue();
			if (!bReverseHealthInterpolatorMode)
			{
				pulse = 1f - pulse;
			}
			// Alpha spans MinIconsAlpha to 1 and scale spans 0.8 to 1. For example, a
			// MinIconsAlpha of 0.3 and a pulse of 0.5 give an alpha of 0.65 and a scale of 0.9, so
			// a 64-pixel icon becomes 58.
			HealthIcon.alpha = MinIconsAlpha + (1f - MinIconsAlpha) * pulse;
			float scale = 0.8f + pulse * (1f - 0.8f);
			HealthIcon.width = Mathf.RoundToInt(defaultHealthIconSize.x * scale);
			HealthIcon.height = Mathf.RoundToInt(defaultHealthIconSize.y * scale);
		}
		else if (!healthIconSizeInterpolator.IsActive)
		{
			// The default size is restored only when the size interpolator is idle, so an
			// animation from updateHUDAnimations is not overridden.
			HealthIcon.width = Mathf.RoundToInt(defaultHealthIconSize.x);
			HealthIcon.height = Mathf.RoundToInt(defaultHealthIconSize.y);
		}
		// Satiation uses the same start, reverse and recover rules as health, with its own
		// threshold.
		if (GameClient.player.PlayerData.Satiation <= GameSettings.S.HUDLowPlayerSatiationValue && !satiationIconInterpolator.IsActive)
		{
			satiationIconInterpolator.Start();
			bReverseSatiationInterpolatorMode = SatiationIcon.alpha < 1f;
		}
		else if (GameClient.player.PlayerData.Satiation > GameSettings.S.HUDLowPlayerSatiationValue && (satiationIconInterpolator.IsActive || SatiationIcon.alpha < 1f))
		{
			bReverseSatiationInterpolatorMode = true;
			if (!satiationIconInterpolator.IsActive)
			{
				satiationIconInterpolator.Start();
			}
		}
		if (satiationIconInterpolator.IsActive)
		{
			float pulse = satiationIconInterpolator.GetValue();
			if (!bReverseSatiationInterpolatorMode)
			{
				pulse = 1f - pulse;
			}
			SatiationIcon.alpha = MinIconsAlpha + (1f - MinIconsAlpha) * pulse;
			float scale = 0.8f + pulse * (1f - 0.8f);
			SatiationIcon.width = Mathf.RoundToInt(defaultSatiationIconSize.x * scale);
			SatiationIcon.height = Mathf.RoundToInt(defaultSatiationIconSize.y * scale);
		}
		else if (!satiationIconSizeInterpolator.IsActive)
		{
			SatiationIcon.width = Mathf.RoundToInt(defaultSatiationIconSize.x);
			SatiationIcon.height = Mathf.RoundToInt(defaultSatiationIconSize.y);
		}
		// At night, morale is compared with a separate danger threshold.
		float moraleThreshold = ((DayController.S != null && DayController.S.CurrentDayTime == TimeOfTheDay.Night) ? GameSettings.S.HUDNightDangerousMoraleValue : GameSettings.S.HUDLowPlayerMoraleValue);
		if (GameClient.player.PlayerData.Morale <= moraleThreshold && !moraleIconInterpolator.IsActive)
		{
			moraleIconInterpolator.Start();
			bReverseMoraleInterpolatorMode = MoraleIcon.alpha < 1f;
		}
		else if (GameClient.player.PlayerData.Morale > moraleThreshold && (moraleIconInterpolator.IsActive || MoraleIcon.alpha < 1f))
		{
			bReverseMoraleInterpolatorMode = true;
			if (!moraleIconInterpolator.IsActive)
			{
				moraleIconInterpolator.Start();
			}
		}
		if (moraleIconInterpolator.IsActive)
		{
			float pulse = moraleIconInterpolator.GetValue();
			if (!bReverseMoraleInterpolatorMode)
			{
				pulse = 1f - pulse;
			}
			MoraleIcon.alpha = MinIconsAlpha + (1f - MinIconsAlpha) * pulse;
			float scale = 0.8f + pulse * (1f - 0.8f);
			MoraleIcon.width = Mathf.RoundToInt(defaultMoraleIconSize.x * scale);
			MoraleIcon.height = Mathf.RoundToInt(defaultMoraleIconSize.y * scale);
		}
		else if (!moraleIconSizeInterpolator.IsActive)
		{
			MoraleIcon.width = Mathf.RoundToInt(defaultMoraleIconSize.x);
			MoraleIcon.height = Mathf.RoundToInt(defaultMoraleIconSize.y);
		}
		// The virus pulse follows only the Radiated state, so other non-clean states set phase 1
		// without pulsing.
		bool bRadiated = Debuffs.RadiationDamage.curRadationState == RadiationDamage.State.Radiated;
		if (bRadiated && !virusIconInterpolator.IsActive)
		{
			virusIconInterpolator.Start();
			bReverseVirusInterpolatorMode = VirusIcon.alpha < 1f;
		}
		else if (!bRadiated && (virusIconInterpolator.IsActive || VirusIcon.alpha < 1f))
		{
			bReverseVirusInterpolatorMode = true;
			if (!virusIconInterpolator.IsActive)
			{
				virusIconInterpolator.Start();
			}
		}
		if (virusIconInterpolator.IsActive)
		{
			float pulse = virusIconInterpolator.GetValue();
			if (!bReverseVirusInterpolatorMode)
			{
				pulse = 1f - pulse;
			}
			VirusIcon.alpha = MinIconsAlpha + (1f - MinIconsAlpha) * pulse;
			float scale = 0.8f + pulse * (1f - 0.8f);
			VirusIcon.width = Mathf.RoundToInt(defaultVirusIconSize.x * scale);
			VirusIcon.height = Mathf.RoundToInt(defaultVirusIconSize.y * scale);
		}
		else if (!virusIconSizeInterpolator.IsActive)
		{
			VirusIcon.width = Mathf.RoundToInt(defaultVirusIconSize.x);
			VirusIcon.height = Mathf.RoundToInt(defaultVirusIconSize.y);
		}
	}

	private void updateTargets()
	{
		CurrentTarget = null;
		UITargetData nearestTarget = null;
		float nearestSqrDistance = 0f;
		Transform playerTransform = FPSPlayer.Instance.CachedTransform;
		Vector3 playerPosition = playerTransform.position;
		// Iterates backwards so RemoveAt does not skip the next entry.
		for (int i = targetsList.size - 1; i >= 0; i--)
		{
			UITargetData targetData = targetsList[i];
			// Each target expires on its own clock, either real time or scaled game time.
			float now = (targetData.Target.IsRealTime() ? Time.realtimeSinceStartup : Time.time);
			if (now >= targetData.VanishingTime)
			{
				targetsList.RemoveAt(i);
				continue;
			}
			Vector3 targetPosition = targetData.Target.GetTransform().position;
			// The player's height is set to the target's, so the distance ignores vertical
			// separation.
			playerPosition.y = targetPosition.y;
			float sqrDistance = (targetPosition - playerPosition).sqrMagnitude;
			// The nearest target within the maximum squared distance wins. The first candidate is
			// accepted even though nearestSqrDistance starts at 0.
			if (sqrDistance <= GameSettings.S.SqrHUDHealthBarMaxTargetDistance && (nearestTarget == null || sqrDistance < nearestSqrDistance))
			{
				nearestTarget = targetData;
				nearestSqrDistance = sqrDistance;
			}
		}
		if (nearestTarget != null)
		{
			// The progress callback supplies both the label text and the bar fill.
			ProgressData progressData = nearestTarget.Target.ProgressDataCallback();
			TargetHealthBarLabel.text = progressData.ProgressString;
			TargetHealthBar.SetProgress(progressData.ProgressFactor);
			Vector3 worldPos = nearestTarget.Target.GetTransform().position;
			// The anchor is raised by the target's height offset before being projected to the
			// screen.
			worldPos.y += nearestTarget.Target.GetHeightOffset();
			Vector2 screenPoint = UI.ProjectWorldPoint(FPSPlayer.Instance.mainCamera, worldPos);
			Vector3 flatTargetPosition = new Vector3(worldPos.x, playerTransform.position.y, worldPos.z);
			Vector3 directionToTarget = (flatTargetPosition - playerTransform.position).normalized;
			float facingDot = Vector3.Dot(directionToTarget, playerTransform.forward);
			// A dot product of at least 0.64 keeps targets within about 50 degrees of the player's
			// flat forward direction. The projected y must also be below 1536.
			if (facingDot >= 0.64f && facingDot <= 1f && screenPoint.y < 1536f)
			{
				// The bar is clamped inside HealthBarArea on both axes.
				if (screenPoint.x < HealthBarArea.x)
				{
					screenPoint.x = HealthBarArea.x;
				}
				else if (screenPoint.x > HealthBarArea.x + HealthBarArea.width)
				{
					screenPoint.x = HealthBarArea.x + HealthBarArea.width;
				}
				if (screenPoint.y < HealthBarArea.y)
				{
					screenPoint.y = HealthBarArea.y;
				}
				else if (screenPoint.y > HealthBarArea.y + HealthBarArea.height)
				{
					screenPoint.y = HealthBarArea.y + HealthBarArea.height;
				}
				UI.RepositionXY(TargetHealthBar, screenPoint.x, screenPoint.y);
			}
			else
			{
				// A nearest target outside this view is dropped, so no bar is shown rather than
				// falling back to another target.
				nearestTarget = null;
			}
			// CurrentTarget was cleared at the start, so it stays null whenever no target
			// qualifies.
			CurrentTarget = nearestTarget;
		}
		TargetHealthBarLabel.Visible = nearestTarget != null;
		TargetHealthBar.Visible = nearestTarget != null;
	}
}
