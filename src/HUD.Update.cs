/*
 * Runs the HUD's per-frame work from Unity's Update: it expires timed labels and buttons, moves
 * popup and crosshair animations, refreshes anomaly outburst countdowns, and hands queued quest
 * reports, quest messages and tips to the info box and window system. Most timers are absolute
 * Time.time deadlines where 0 means "not scheduled". When a deadline is reached, the matching
 * block acts and sets the deadline back to 0, so it fires once. Queues are handled head-first, and
 * the head is removed only after it is shown. Quest reports and tips wait until no window is
 * animating or open and no craft, QTE or placement controller exists. At most one tip is shown per
 * frame.
 */
using System;
using System.Collections.Generic;
using Storage;
using UnityEngine;

/// <summary>
/// Класс, содержащий данные, относящиеся к игровому интерфейсу.
/// </summary>
public partial class HUD : CachedMonoBehaviour
{
#region Event Handlers

	/// <summary>
	/// Called every frame.
	/// </summary>
	private void Update()
	{
		// bFirstUpdate is cleared only inside this branch. If no CraftController exists on the
		// first frame, the check repeats every frame until one appears, and the looping craft
		// sound then starts once.
		if (bFirstUpdate && CraftController.Instance != null)
		{
			// Если игрок запустил крафт сразу, а не из инвентаря, то сразу же установим соответствующий звук
			AudioClip CraftSound = FPSPlayer.Instance.GetRandomCraftSound();
			if (CraftSound != null)
			{
				// Looping is set before the clip and Play so the craft sound keeps repeating for
				// as long as this source is not stopped elsewhere.
				SpecialSoundsSource.loop = true;
				SpecialSoundsSource.clip = CraftSound;
				SpecialSoundsSource.Play();
			}

			bFirstUpdate = false;
		}

		// Отключаем сообщения
		if (messageHideTime > 0.0f && Time.time >= messageHideTime)
		{
			// Hiding the current message schedules the next queued one for one second later. This
			// gives a fixed gap between consecutive messages, e.g. hide at t=12.0 means the next
			// is eligible at t=13.0.
			MessageLabel.Visible = false;
			messageHideTime = 0.0f;
			messageShowTime = Time.time + 1.0f;
		}
		//
		// Выводим новое сообщение, если на то есть время
		if (messagesList.size > 0 && MessageLabel.Visible == false && messageShowTime > 0.0f && Time.time >= messageShowTime)
		{
			// Only the queue head is shown, and only while the label is hidden. The next message
			// therefore waits for this one's own hide deadline to pass.
			processMessage(messagesList.buffer[0]);
			messagesList.RemoveAt(0);
			messageShowTime = 0.0f;
		}
		//
		// Отключаем метку информационного сообщения
		if (infoMessageClosureTime != 0.0f && Time.time >= infoMessageClosureTime)
		{
			infoMessageClosureTime = 0.0f;
			// The deadline is cleared before HideInfoMessage is called, so the hide is not
			// repeated on later frames.
			HideInfoMessage();
		}
		//
		// Отключаем кулдаун на стрельбу
		if (fireButtonCooldownEndTime > 0.0f)
		{
			if (Time.time >= fireButtonCooldownEndTime)
			{
				// When the cooldown ends, the button is re-enabled and the end time is zeroed, so
				// the sprite fill below stops updating.
				FireButton.IsDisabled = false;
				fireButtonCooldownEndTime = 0.0f;
			} else
			{
				UISprite CooldownSprite = FireButton.GetSprite((int)UIWeaponButton.SpriteIndexes.COOLDOWN);
				// The fill is the remaining fraction of the cooldown. For example, a 2 s cooldown
				// ending at t=10.0 gives (10.0-9.5)/2 = 0.25 at t=9.5, so the sprite empties
				// linearly to 0.
				CooldownSprite.fillAmount = (fireButtonCooldownEndTime - Time.time) / fireButtonCooldownTime;
			}
		}
		//
		// Отключение видимости элементов индикации сохранения
		if (saveIndicatorVanishingTime != 0.0f && Time.time >= saveIndicatorVanishingTime)
		{
			SaveIndicatorLabel.Visible = false;
			SaveIndicatorTexture.Visible = false;
			SaveIndicatorOverlayTexture.Visible = false;
			saveIndicatorVanishingTime = 0.0f;
		}
		//
		// Проверка необходимости смены спрайта прицела
		if (crosshairChangeTime > 0.0f && Time.time >= crosshairChangeTime)
		{
			// The crosshair sprite phase switches to crosshairType only after the scheduled delay.
			// This lets a change be requested ahead of time.
			Crosshair.Phase = (int)crosshairType;
			crosshairChangeTime = 0.0f;
		}
		//
		// Вычисление позиции прицела
		if (crosshairPositionInterpolator.IsActive)
		{
			// The interpolator factor blends linearly from the initial to the target crosshair
			// position, separately for x and y. A factor of 0.5 places the crosshair halfway
			// between them.
			float InterpolatorFactor = crosshairPositionInterpolator.GetValue(0.0f);
			float CrosshairXPosition = initialCrosshairPosition.x + (targetCrosshairPosition.x - initialCrosshairPosition.x) * InterpolatorFactor;
			float CrosshairYPosition = initialCrosshairPosition.y + (targetCrosshairPosition.y - initialCrosshairPosition.y) * InterpolatorFactor;
			UI.RepositionXY(Crosshair, CrosshairXPosition, CrosshairYPosition);
		}
		//
		// Смерть игрока при спавне в аномалии
		if (MessageLabel.Visible == false && playerDeathTime > 0.0f && Time.time >= playerDeathTime)
		{
			// The kill waits until the message label is hidden, so any message on screen is seen
			// first. A fixed damage of 1000000000 is applied with no source, type or direction,
			// and the deadline is then cleared so it happens once.
			FPSPlayer.Instance.ApplyDamage(null, 1000000000.0f, Debuffs.DamageType.NOTYPE, DeathReason.UNKNOWN, false, CharacterDamage.DamageDirection.UNKNOWN_SIDE, false, Color.red);
			playerDeathTime = 0.0f;
		}

		//
		// Проверка необходимости отображения времени до конца выброса при его наступлении
		bool bResetSimpleAnomalyOutburst = false;
		// While a security system is active, its TTL replaces the outburst countdown in the same
		// label. The flag set here skips the outburst countdown update below, so it does not
		// overwrite or hide that text.
		if (SecuritySystemTrigger.ActiveSecuritySystem != null)
		{
			bResetSimpleAnomalyOutburst = true;
			OutburstCountdownLabel.text = DayController.RSecondsToString(SecuritySystemTrigger.ActiveSecuritySystem.TTL);
			OutburstCountdownLabel.Visible = true;
		}

        //
        // Синхронизация с данными о выбросах
        if (Time.time >= outburstRefreshTime)
        {
            // Outburst data and labels refresh at most every 0.1 s, not every frame, because of
            // the string building and locale lookups below.
            updateAnomalyOutburst();
            outburstRefreshTime = Time.time + 0.1f;
            //
            // Показать/скрыть метку сообщения о появлении аномалии
            if (OutburstController.isInstantiated() == false || OutburstController.S.IsStarted == false || OutburstController.S.IsInOutburst == true)
            {
                AnomalyOutburstWarningLabel.Visible = false;
            } else
            {
                String Message = Locale.Instance.Get("UI/HUD/TimeTillAnomalyOutburst");
                // Seconds are converted to game days by dividing by the day length, then split
                // into days, hours and minutes. For example, 1525 s with a day length of 1200 s
                // gives 1.2708 days: 1 day, remainder times 24 = 6.5 gives 6 h, remainder times 60
                // = 30 min. A component of 0 replaces its placeholder with an empty string.
                float TimeTillOutburst = OutburstController.S.SecondsTillOutburst / DayController.S.DayLength;
                int DaysTillOutburst = Mathf.FloorToInt(TimeTillOutburst);
                Message = Message.Replace("{d}", DaysTillOutburst <= 0 ? String.Empty : (" " + DaysTillOutburst + " " + Locale.Instance.Get("UI/HUD/Days")));
                //
                TimeTillOutburst = (TimeTillOutburst - DaysTillOutburst)*24.0f;
                int HoursTillOutburst = Mathf.FloorToInt(TimeTillOutburst);
                Message = Message.Replace("{h}", HoursTillOutburst <= 0 ? String.Empty : (" " + HoursTillOutburst + " " + Locale.Instance.Get("UI/HUD/Hours")));
                //
                TimeTillOutburst = (TimeTillOutburst - HoursTillOutburst)*60.0f;
                int MinutesTillOutburst = Mathf.FloorToInt(TimeTillOutburst);
                Message = Message.Replace("{m}", MinutesTillOutburst <= 0 ? String.Empty : (" " + MinutesTillOutburst + " " + Locale.Instance.Get("UI/HUD/Minutes")));
                //
                AnomalyOutburstWarningLabel.text = Message;
                AnomalyOutburstWarningLabel.Visible = true;
            }
			//
			// Показать/скрыть метку отсчёта времени одного выброса
			if (bResetSimpleAnomalyOutburst == false)
			{
				// The single-outburst countdown is shown only during an outburst. It is also
				// hidden if OutburstSecondsLeft is negative.
				if (OutburstController.isInstantiated() == false || OutburstController.S.IsStarted == false || OutburstController.S.IsInOutburst == false)
				{
					OutburstCountdownLabel.Visible = false;
				} else
				{
					OutburstCountdownLabel.Visible = OutburstController.S.OutburstSecondsLeft >= 0.0f;
					// Remaining real seconds are scaled to game minutes as seconds times 1440
					// divided by the day length. For example, 30 s left with a 1200 s day gives 36
					// minutes, floored for display.
					float OutburstMinutesLeft = OutburstController.S.OutburstSecondsLeft*24.0f*60.0f/DayController.S.DayLength;
					OutburstCountdownLabel.text = Locale.Instance.Get("UI/HUD/TimeTillAnomalyOutburstEnd") + " " + Mathf.FloorToInt(OutburstMinutesLeft) + " " + Locale.Instance.Get("UI/HUD/Minutes");
				}
			}
        }
		//
		// Отключаем метку, показывающую число строительных предметов различной категории
		if (plasmaAmountLabelVanishingTime > 0.0f && Time.time >= plasmaAmountLabelVanishingTime)
		{
			PlasmaAmountLabel.Visible = false;
			plasmaAmountLabelVanishingTime = 0.0f;
		}
		//
		// Скрытие окна информации о задании
		if (taskDetailsClosureTime != 0.0f && Time.time >= taskDetailsClosureTime)
		{
			// Unchecking the active task button is how the task details window is closed when its
			// timer runs out.
			ActiveTaskCheckButton.IsChecked = false;
			taskDetailsClosureTime = 0.0f;
		}

		//
		// Показываем метаемые
		if (throwablesListShowTime != 0.0f && Time.time >= throwablesListShowTime)
		{
			// Each show/hide timer for the throwables, weapons and quests lists fires once and is
			// then zeroed. Because the weapons-list hide is handled before its show, a hide and a
			// show that both come due on the same frame end with the list shown.
			showThrowablesList();
			throwablesListShowTime = 0.0f;
		}

		//
		// Скрываем список оружия
		if (weaponsListHideTime != 0.0f && Time.time >= weaponsListHideTime)
		{
			hideWeaponsList();
			weaponsListHideTime = 0.0f;
		}
		//
		// Показываем список оружия
		if (weaponsListShowTime != 0.0f && Time.time >= weaponsListShowTime)
		{
			showWeaponsList();
			weaponsListShowTime = 0.0f;
		}
		//
		// Показываем список заданий
		if (questsListShowTime != 0.0f && Time.time >= questsListShowTime)
		{
			showQuestsList();
			questsListShowTime = 0.0f;
		}
		//
		// Определяем готовность кнопки метания к следующему действию
		if (nextThrowTime != 0.0f && Time.time >= nextThrowTime)
		{
			// Only the first throwable button is made clickable again once the throw delay has
			// passed.
			ThrowableButtons[0].IsClickable = true;
			nextThrowTime = 0.0f;
		}
		//
		// Синхронизируем кнопки с реальностью ситуации
		UIWeaponButton FireWeaponButton = WeaponButtons[0];
		// The fire button mirrors the broken state of the weapon in the first weapon slot, and it
		// is left unchanged when that slot is empty.
		if (FireWeaponButton.CurrentWeapon != null)
		{
            FireWeaponButton.IsBroken = FireWeaponButton.CurrentWeapon.IsBroken;
            FireButton.IsBroken = FireWeaponButton.IsBroken;
		}
		//
		// Repositioning all items.
		if (FPSPlayer.Instance != null && FPSPlayer.Instance.IsInitialized)
		{
			// Recalculate popup messages timings.
			if (bRecalculatePopupMessagesTimings == true)
			{
				// A recalculation restarts every active popup animation from now. The updated
				// entry is stored back into the buffer, and lastPopupMessageTime marks this
				// restart.
				for (int i = 0; i < popupMessagesList.size; i++)
				{
					PopupMessageData MessageData = popupMessagesList.buffer[i];

					MessageData.factorInterpolator.Start();
					MessageData.ActivationTime = Time.time;
					popupMessagesList.buffer[i] = MessageData;
				}
				lastPopupMessageTime = Time.time;
			} // if
			//
			// Updating popup messages.
			for (int i = popupMessagesList.size - 1; i >= 0; i--)
			{
                PopupMessageData MessageData = popupMessagesList.buffer[i];
                Vector2 popupLabelPosition = MessageData.PopupLabel.CachedTransform.localPosition;
                // Each animation type blends linearly from defaultPopupLabelPos toward its target
                // by the interpolator factor, where 0 is the start and 1 is the target.
                float factor = MessageData.factorInterpolator.GetValue(0.0f);
				switch (MessageData.AnimationType)
				{
					case PopupMessageAnimationTypes.FROM_CENTER_TO_CHARACTERISTICS:
                        popupLabelPosition.x
                            = defaultPopupLabelPos.x
							+ ( CharacteristicsTarget.localPosition.x - defaultPopupLabelPos.x ) * factor;
                        popupLabelPosition.y
                            = defaultPopupLabelPos.y
                            + ( CharacteristicsTarget.localPosition.y - defaultPopupLabelPos.y ) * factor;
						break;
						//
					case PopupMessageAnimationTypes.FROM_CENTER_TO_MENU:
                        popupLabelPosition.x
                            = defaultPopupLabelPos.x
                            + ( MenuTarget.localPosition.x - defaultPopupLabelPos.x ) * factor;
                        popupLabelPosition.y
                            = defaultPopupLabelPos.y
                            + ( MenuTarget.localPosition.y - defaultPopupLabelPos.y ) * factor;
						break;
						//
					case PopupMessageAnimationTypes.FROM_CENTER_TO_PLACEHOLDER_MENU:
                        popupLabelPosition.x
                            = defaultPopupLabelPos.x
							+ ( ConstructionMenuTarget.localPosition.x - defaultPopupLabelPos.x ) * factor;
                        popupLabelPosition.y
                            = defaultPopupLabelPos.y
                            + ( ConstructionMenuTarget.localPosition.y - defaultPopupLabelPos.y ) * factor;
						break;
						//
					case PopupMessageAnimationTypes.FROM_CENTER_TO_TOP:
                        // This type moves only y, toward the fixed value 416, and keeps the
                        // label's current x. The inventory and learned-recipe types below move the
                        // same way.
                        popupLabelPosition.y
                            = defaultPopupLabelPos.y
                            + ( 416.0f - defaultPopupLabelPos.y ) * factor;
						break;
						//
					case PopupMessageAnimationTypes.FROM_CENTER_TO_WEAPON_SELECTOR:
                        popupLabelPosition.x
                            = defaultPopupLabelPos.x
                            + ( WeaponSelectorTarget.localPosition.x - defaultPopupLabelPos.x )
                            * factor;
                        popupLabelPosition.y
                            = defaultPopupLabelPos.y
                            + ( WeaponSelectorTarget.localPosition.y - defaultPopupLabelPos.y )
                            * factor;
						break;
						//
					case PopupMessageAnimationTypes.FROM_CENTER_TO_INVENTORY:
					case PopupMessageAnimationTypes.LEARNED_RECIPE:
                        popupLabelPosition.y
                            = defaultPopupLabelPos.y
                            + ( 416.0f - defaultPopupLabelPos.y ) * factor;
						break;
						//
					default:
						break;
				} // switch
				  //
				  // Если интерполятор отжил своё, то отключаем сообщение, предварительно внеся его кеш.
				if (MessageData.factorInterpolator.IsActive == false)
				{
					//
					// Запуск анимации для кнопки инвентаря.
					if (MessageData.AnimationType == PopupMessageAnimationTypes.FROM_CENTER_TO_INVENTORY &&
						InventoryButton.Visible == true &&
						inventoryButtonInterpolator.IsActive == false)
					{
						inventoryButtonInterpolator.Start();
					} else if (MessageData.AnimationType == PopupMessageAnimationTypes.LEARNED_RECIPE)
					{
						//
						// Выделяем кнопку, чтобы игрок обратил внимание на новый рецепт
						if (UIHilight.Instance == null)
						{
							// The highlight targets the HUD recipes button from the bottom, with
							// arguments -1 and 5.0f.
							UIHilight.AddToScene(QuestTaskDescriptor.UIHilightedElementTypes.HUD_RECIPES_BUTTON, QuestTaskDescriptor.UIHilightTypes.BOTTOM, -1, 5.0f);
						}
						//
						// Запуск анимации для кнопки крафта.
						if (recipesButtonInterpolator.IsActive == false)
						{
							recipesButtonInterpolator.Start();
						}
					} // else if
					//
					// Кэширование элементов.
					MessageData.PopupLabel.Visible = false;
                    MessageData.PopupLabel.BackgroundIcon.Visible = false;
                    MessageData.PopupLabel.OverlayIcon.Visible = false;
                    cachedPopupLabelsList.Add( MessageData.PopupLabel );
					popupMessagesList.RemoveAt(i);
				} else
				{
                    // A label that is still animating gets its new x/y from the switch above.
                    Useful.RepositionXY(
                        MessageData.PopupLabel.CachedTransform,
                        popupLabelPosition.x,
                        popupLabelPosition.y );
				}
			} // for
			  //
			  // Returning delayed messages to the queue.
			if (bRecalculatePopupMessagesTimings == true)
			{
				// The delayed queue is first copied to a local list and then cleared. Every
				// delayed message is then handed back to ShowPopupMessage with the final argument
				// true, whatever its activation time.
				List<DelayedPopupMessageData> DelayedMessagesCopy = new List<DelayedPopupMessageData>();
				for (int i = 0; i < delayedPopupMessages.size; i++)
				{
					DelayedMessagesCopy.Add(delayedPopupMessages[i]);
				}

				delayedPopupMessages.Clear();
				for (int i = 0; i < DelayedMessagesCopy.Count; i++)
				{
					DelayedPopupMessageData MessageData = DelayedMessagesCopy[i];
					ShowPopupMessage(MessageData.animationType, MessageData.message, MessageData.TTL, MessageData.color, MessageData.iconFolder, MessageData.iconName, MessageData.backgroundSpriteName, MessageData.overlaySpriteName, MessageData.AlignType, true);
				}
			} else
			{
				// Without a recalculation, only delayed messages whose activation time has passed
				// are shown, with the final argument false. Walking backwards allows removal
				// inside the loop.
				for (int i = delayedPopupMessages.size - 1; i >= 0; i--)
				{
					DelayedPopupMessageData MessageData = delayedPopupMessages.buffer[i];
					if (Time.time >= MessageData.activationTime)
					{
						ShowPopupMessage(MessageData.animationType, MessageData.message, MessageData.TTL, MessageData.color, MessageData.iconFolder, MessageData.iconName, MessageData.backgroundSpriteName, MessageData.overlaySpriteName, MessageData.AlignType, false);
						delayedPopupMessages.RemoveAt(i);
					}
				} // for
			} // else
			  //
			bRecalculatePopupMessagesTimings = false;
		} // if
		//
		// Вычисление необходимости отключения быстрых ярлычков крафта
		updateVanishingCraftShortcuts();
		//
		// Отображение отсроченных трёхмерных сообщений
		for (int i = delayed3DLabelsList.size - 1; i >= 0; i--)
		{
			// Delayed 3D labels are shown with a delay of 0 once their activation time passes, and
			// then removed. The loop walks backwards for the same reason as above.
			Delayed3DLabel DelayedLabelData = delayed3DLabelsList.buffer[i];
			if (Time.time >= DelayedLabelData.activationTime)
			{
				Show3DLabel(DelayedLabelData.hostPosition, DelayedLabelData.hostHeight, DelayedLabelData.text, DelayedLabelData.color, 0.0f, DelayedLabelData.bTopMost);
				delayed3DLabelsList.RemoveAt(i);
			}
		}
		//
		// Updating progress indication of a special case quest.
		if (activeTask != null)
		{
            // For learn-recipe tasks the progress widgets are shown or hidden every frame. The
            // background stays hidden while the completion icon is visible. Hold-out tasks only
            // update progress that is already visible.
            if ( activeTask.Type == TaskTypes.LEARN_RECIPE )
			{
				bool bProgressRequired = activeTask != null && activeTask.IsProgressRequired();
				ActiveTaskProgressBackground.Visible = bProgressRequired && !ActiveTaskCompletionIcon.Visible;
				ActiveTaskProgressLabel.Visible = bProgressRequired;
				updateTaskProgress();
			} else if (ActiveTaskProgressLabel.Visible == true && activeTask.Type == TaskTypes.HOLD_OUT)
			{
				updateTaskProgress();
			}
		}
		//
		// Обновление спрайта индикатора сохранения.
		if (SaveIndicatorTexture.Visible == true)
		{
			// unscaledDeltaTime keeps the save indicator spinning while timeScale is 0. The angle
			// decreases by 100 degrees per real second.
			saveIndicatorDegrees -= Time.unscaledDeltaTime * 100.0f;
			Useful.SetRotationZ(SaveIndicatorTexture.cachedTransform, saveIndicatorDegrees);
		}
		//
		// Опрос анимаций элементов интерфейса
		updateHUDAnimations();
		//
		// Update UI elements.
		// Обновление состояния элементов интерфейса
		PauseLabel.Visible = Time.timeScale == 0.0f;
        // The durability bar is shown only when the first weapon slot holds a weapon. Its bar
        // phase switches sprites for broken and intact weapons.
        SelectedWeaponDurabilityProgressBar.Visible = WeaponButtons[ 0 ].CurrentWeapon != null;
        if( SelectedWeaponDurabilityProgressBar.Visible )
        {
            UIWeaponItem weaponItem = WeaponButtons[ 0 ].CurrentWeapon;
            SelectedWeaponDurabilityProgressBar.SetProgress( weaponItem.Durability );
            SelectedWeaponDurabilityProgressBar.Bar.Phase
                = weaponItem.IsBroken
                ? ( int )UIWeaponItem.Phases.BROKEN
                : ( int )UIWeaponItem.Phases.NOT_BROKEN;
		} // if
        // These per-frame refreshes run on every frame, whether or not the player is initialized.
        updateActiveTask();
		updateArrowIndicators();
		updateAnomalyIndicators();
		updateBeltCooldowns();
		updateClickerNotifications();
		updateCompass();
		updateCrosshair();
		updateDamageMarks();
		updateEnemyAlertNotifications();
        updateRadiationShelterNotifications();
        updateConstructionIndicators();
		updateFishingMiniGame();
		updateMobIndicators();
		updateStatus();
		updateTargets();
		checkRecipes();
		determineNearbyConstruction();
		updateNightMessage();
		//
		// Processing quests' reports.
		if (completedQuestTasksWhichNeedReporting.size > 0 || questTasksWhichNeedDeliveryStartReporting.size > 0)
		{
			if ( !UIWindowsManager.IsAnimating
			&&	 UIWindowsManager.TopWindow == null
            && UIWindowsManager.IsStackEmpty
			&&	 QTEController.Instance == null
			&&	 CraftController.Instance == null
			&&	 PlaceholderPlacementController.Instance == null
			&&	 FPSPlayer.ReportCorruptedGlobalSave == false
			&&	 FPSPlayer.ReportCorruptedSave == false
			&&	 FPSPlayer.ReportSaveVersionsMismatch == false
			&&	 FPSPlayer.ReportSuccessfulIAPTransactionsRecovery == false
			&&	 FPSPlayer.ReportFailedIAPTransactionsRecovery == false )
			{
				bool bCompletedQuestTask = completedQuestTasksWhichNeedReporting.size > 0;
				QuestTaskData questTask = bCompletedQuestTask ? completedQuestTasksWhichNeedReporting[0] : questTasksWhichNeedDeliveryStartReporting[0];
				QuestTaskDescriptor questDescriptor = QuestTasksSettings.S.GetQuestDescriptor(questTask.ID);
				//
				// Checking if we should show this quest or we should wait a little more
				bool bShowQuest = true;
				// A non-zero DeactivationTime means the completion sound is playing. The report is
				// held until realtimeSinceStartup passes it, so pausing does not stretch the wait.
				if (bCompletedQuestTask == true && questTask != null && questTask.DeactivationTime > 0.0f)
				{
					if (Time.realtimeSinceStartup >= questTask.DeactivationTime)
					{
						bShowQuest = true;
					} else
					{
						bShowQuest = false;
					}
				}
				//
				// Playing completion sound.
				if (bCompletedQuestTask == true && questDescriptor != null && questDescriptor.CompletionSoundPath.Length > 0 && questTask.DeactivationTime == 0.0f)
				{
					AudioClip Sound = Resources.Load<AudioClip>(questDescriptor.CompletionSoundPath);
					if (Sound != null)
					{
						NGUITools.PlaySound(Sound);
						questTask.DeactivationTime = Time.realtimeSinceStartup + Sound.length;
						bShowQuest = false;
					} else
					{
						Debug.LogError("Failed to load audio clip " + questDescriptor.CompletionSoundPath + "!");
					}
				}
				//
				// Generated quest task does not have an information box.
				if (bShowQuest == true && bCompletedQuestTask == true && questTask != null && questTask.IsGeneratedQuest == true)
				{
					bShowQuest = false;
				}
				//
				// Showing quest message.
				if (bShowQuest == true)
				{
					// The locale key is built from the task identifier plus "/CompletionMessage"
					// or "/DeliveryMessage". A missing or empty entry takes the no-box branch
					// further down.
					string MessageKey = "QuestTasks/" + QuestTaskIdentifiers.S.GetValue(questTask.ID) + (bCompletedQuestTask == true ? "/CompletionMessage" : "/DeliveryMessage");
					if ( Locale.Instance.ContainsKey(MessageKey) && Locale.Instance.Get(MessageKey).Length > 0 )
					{
						// Registering quest track.
						if (bCompletedQuestTask == true)
						{
							// For a completed task, the log gets the description, the delivery
							// message if its locale text is non-empty, and the conclusion, in that
							// order.
							GameClient.player.PlayerData.RegisterLogEntry( Helper.MessageTypes.QUEST, LogEntry.EntryTypes.QUEST_TASK_DESCRIPTION, questTask.ID);
							//
							// Перемещаем доставку в лог вручную, потому что с QuestMessages её туда невозможно добавить автоматом
							string DeliveryMessageKey = "QuestTasks/" + QuestTaskIdentifiers.S.GetValue(questTask.ID) + "/DeliveryMessage";
							if (Locale.Instance.ContainsKey(DeliveryMessageKey) && Locale.Instance.Get(DeliveryMessageKey).Length > 0)
							{
								GameClient.player.PlayerData.RegisterLogEntry( Helper.MessageTypes.QUEST, LogEntry.EntryTypes.QUEST_TASK_DELIVERY_MESSAGE, questTask.ID);
							}
							GameClient.player.PlayerData.RegisterLogEntry( Helper.MessageTypes.QUEST, LogEntry.EntryTypes.QUEST_TASK_CONCLUSION, questTask.ID);

						} // if
						//
						// Showing quest information.
						UIInfoBoxSettings Settings = new UIInfoBoxSettings();
						string Title = string.Empty;
						if (questTask.Title.Length > 0)
						{
							// The title is formatted with the task title and followed by a blank
							// line. If the task has no title, the message body stands alone.
							Title = string.Format( Locale.Instance.Get(bCompletedQuestTask == true ? "UI/CompletedQuestMessageTitle" : "UI/QuestDeliveryMessageTitle"), questTask.Title);
							if (Title.Length > 0)
							{
								Title += "\n\n";
							}
						}
						//
						Settings.MessageType = Helper.MessageTypes.QUEST;
						Settings.BackgroundType = bCompletedQuestTask == true ? UIInfoBox.BackgroundTypes.QUEST : UIInfoBox.BackgroundTypes.QUEST_DELIVERY;
						// A literal backslash-n in the localized text is turned into a real line
						// break.
						Settings.Message = Title + Locale.Instance.Get(MessageKey).Replace("\\n", "\n");
						Settings.ButtonText = Locale.Instance.Get("UI/Global/Ok");
						if (questDescriptor != null && questDescriptor.MessageIconPath.Length > 0)
						{
							Settings.CustomIconPostfix = "/" + questDescriptor.MessageIconPath;
						}
						if (bCompletedQuestTask == true)
						{
							// For completed tasks, pressing OK opens the completion window.
							// Delivery reports only close the box.
							Settings.OnButtonClick = () =>
							{
								showQuestTaskCompletionWindow(questTask);
							};
							//
							// embed the quest dialogs
							embedQuestDialogs(Settings, questDescriptor, questTask, false); 
						}
						UIInfoBox.Show(Settings, null);
					} else
					{
						// Registering quest track.
						if (bCompletedQuestTask == true)
						{
							// Without message text, a completed task logs its description and
							// delivery message but no conclusion, and opens the completion window
							// at once. A delivery report without text is simply dropped.
							GameClient.player.PlayerData.RegisterLogEntry( Helper.MessageTypes.QUEST, LogEntry.EntryTypes.QUEST_TASK_DESCRIPTION, questTask.ID);
							string DeliveryMessageKey = "QuestTasks/" + QuestTaskIdentifiers.S.GetValue(questTask.ID) + "/DeliveryMessage";
							if (Locale.Instance.ContainsKey(DeliveryMessageKey) && Locale.Instance.Get(DeliveryMessageKey).Length > 0)
							{
								GameClient.player.PlayerData.RegisterLogEntry( Helper.MessageTypes.QUEST, LogEntry.EntryTypes.QUEST_TASK_DELIVERY_MESSAGE, questTask.ID);
							}
							//
							// Switching to completion menu directly.
							showQuestTaskCompletionWindow(questTask);
						}
					} // if
					  //
					  // Removing task'completed one.
					if (bCompletedQuestTask == true)
					{
						// The report is removed from whichever queue it was taken from, once it
						// has been shown.
						completedQuestTasksWhichNeedReporting.RemoveAt(0);
					} else
					{
						questTasksWhichNeedDeliveryStartReporting.RemoveAt(0);
					}
				} else if (questTask.IsGeneratedQuest == true)
				{
					// Generated quest task does not have an information box.
					// But if task is completed, it's not on top panel too, so we should show window for it.
					// Removing task'completed one.
					completedQuestTasksWhichNeedReporting.RemoveAt(0);
					// The generated task is removed from the completed queue and passed to
					// OnPlayerAbandonedSecondaryQuestTask, and then the contract window opens in
					// completion mode for it.
					OnPlayerAbandonedSecondaryQuestTask(questTask);
					ContractWindow.Contract = questTask;
					ContractWindow.Mode = ContractWindow.Modes.COMPLETION;
					UIWindowsManager.OpenWindow<ContractWindow>(UIWindow.AnimationTypes.FADE_AND_SCALE);
				} // if
			} // if
		} // if
		//
		// Processing optional quests completion rewards.
		for (int i = 0; i < optionalQuestsWhichNeedCompletion.size; i++)
		{
			// All pending optional quest completions are handed to the tasks manager in one frame,
			// and then the list is cleared.
			GameClient.player.tasksManager.CompleteQuestTask(optionalQuestsWhichNeedCompletion.buffer[i]);
		}
		optionalQuestsWhichNeedCompletion.Clear();
		//
		// Processing not shown quest tasks.
		if (nonShownQuestTasksList.size > 0)
		{
			// The head task is retried every frame until showQuestTaskDescription returns true.
			// ShowUnlockedRecipes is then cleared on it before it is removed.
			if (showQuestTaskDescription(nonShownQuestTasksList.buffer[0]) == true)
			{
				nonShownQuestTasksList.buffer[0].ShowUnlockedRecipes = false;
				nonShownQuestTasksList.RemoveAt(0);
			}
		}
		//
		// Processing quest messages.
		if (questMessagesList.size > 0)
		{
			// One quest message at most is tried per frame.
			QuestMessageData MessageData = questMessagesList.buffer[0];
			// Same retry rule: the head message is removed only after showQuestMessage reports
			// success; it stays the head, so it is not queued again.
			if (showQuestMessage(MessageData.Message, MessageData.bUseInfoBox, false) == true)
			{
                questMessagesList.RemoveAt( 0 );
            }
		}
		//
		// Обновление метки числа информационных сообщений, находящихся в очереди
		if (InfoMessageLabel.Visible == true)
		{
			// The queue counter and its background appear only when more info messages are waiting
			// behind the one shown.
			int QueuedMessagesCount = getQueuedInfoMessagesCount();
			InfoMessageQueueLabel.Visible = QueuedMessagesCount > 0;
			InfoMessageQueueLabelBackground.Visible = QueuedMessagesCount > 0;
            InfoMessageQueueLabel.text = QueuedMessagesCount.ToString();
        }
        //
        // Showing some delayed tips and advices
        if (UIWindowsManager.IsAnimating == false &&
			UIWindowsManager.TopWindow == null &&
            UIWindowsManager.IsStackEmpty &&
            QTEController.Instance == null &&
            CraftController.Instance == null &&
			PlaceholderPlacementController.Instance == null &&
            FPSPlayer.ReportCorruptedGlobalSave == false &&
            FPSPlayer.ReportCorruptedSave == false &&
            FPSPlayer.ReportSaveVersionsMismatch == false)
        {
            // Show to player a rating window
            if ( !GlobalPlayerData.S.HasPlayerRatedGame
                 && GameClient.player.PlayerData.Day == GameSettings.S.RatingWindowDay )
            {
                var settings = new UIInfoBoxSettings
                {
                    Mode = UIMessageBox.Modes.YES_NO,
                    BackgroundType = UIInfoBox.BackgroundTypes.RATING,
                    Message = Locale.Instance.Get( "UI/GameRating/Description" ),
                    ButtonText = Locale.Instance.Get( "UI/GameRating/Later" ),
                    RightButtonText = Locale.Instance.Get( "UI/GameRating/Rate" ),
                    OnButtonClick = () =>
                    {
                        GlobalPlayerData.S.HasPlayerRatedGame = true;
                    },
                    OnRightButtonClick = () =>
                    {
                        GlobalPlayerData.S.HasPlayerRatedGame = true;
                        NativePlugin.SendToReviewApp( GameSettings.S.AppID );
                    }
                };
                UIInfoBox.Show( settings );
            }
            else if (FPSPlayer.ReportSuccessfulIAPTransactionsRecovery == true)
            {
                UI.ShowSimpleMessageBox(Locale.Instance.Get("UI/IAP/SuccessfullyRestoredTransactions"), UIMessageBox.BackgroundTypes.DEFAULT, () =>
                {
                    // Each IAP flag is cleared only when its box's callback runs.
                    FPSPlayer.ReportSuccessfulIAPTransactionsRecovery = false;
                });
            }
            else if (FPSPlayer.ReportFailedIAPTransactionsRecovery == true)
            {
                UI.ShowSimpleMessageBox(Locale.Instance.Get("UI/IAP/FailedToRestoreTransactions"), UIMessageBox.BackgroundTypes.SUICIDE, () =>
                {
                    FPSPlayer.ReportFailedIAPTransactionsRecovery = false;
                });
            }
            else if (GlobalPlayerData.S.CurrentGameMode == GameModes.STORY2 &&
                GameClient.player.PlayerData.STORY2HouseQuestsReportTime > 0.0f &&
                Time.time >= GameClient.player.PlayerData.STORY2HouseQuestsReportTime)
            {
                // Each of the two story-mode reports is shown and logged once its time passes. Its
                // report time is then zeroed so it is not repeated.
                string Key = "UI/OptionalQuests/HouseQuestsActivated";
                Helper.MessageTypes MessageType = Helper.MessageTypes.LIGHTBULB;
                UI.ShowSimpleInfoBox(Locale.Instance.Get(Key), MessageType, UIInfoBox.BackgroundTypes.QUEST_COMPLETION);
                GameClient.player.PlayerData.RegisterLogEntry(MessageType, LogEntry.EntryTypes.HELPER_MESSAGE, Key);
                GameClient.player.PlayerData.STORY2HouseQuestsReportTime = 0.0f;
            }
            else if (GlobalPlayerData.S.CurrentGameMode == GameModes.STORY2 &&
                GameClient.player.PlayerData.STORY2SparksQuestsReportTime > 0.0f &&
                Time.time >= GameClient.player.PlayerData.STORY2SparksQuestsReportTime)
            {
                string Key = "UI/OptionalQuests/SparksQuestsActivated";
                Helper.MessageTypes MessageType = Helper.MessageTypes.LIGHTBULB;
                UI.ShowSimpleInfoBox(Locale.Instance.Get(Key), MessageType, UIInfoBox.BackgroundTypes.QUEST_COMPLETION);
                GameClient.player.PlayerData.RegisterLogEntry(MessageType, LogEntry.EntryTypes.HELPER_MESSAGE, Key);
                GameClient.player.PlayerData.STORY2SparksQuestsReportTime = 0.0f;
            }
            else if (HelperSystem.S.QueuedMessagesCount > 0 && IsInfoMessageBeingShown() == false)
            {
                // The helper's tips come in turn, each once the box before it is closed.
                string Key = HelperSystem.S.DequeueMessage();
                Helper.MessageTypes MessageType = Helper.MessageTypes.LIGHTBULB;
                UI.ShowSimpleInfoBox(Locale.Instance.Get(Key), MessageType, UIInfoBox.BackgroundTypes.DEFAULT);
                GameClient.player.PlayerData.RegisterLogEntry(MessageType, LogEntry.EntryTypes.HELPER_MESSAGE, Key);
            }
            else if (beltItemInfoShowTime != 0.0f && Time.time >= beltItemInfoShowTime)
            {
                // UserData of the pressed belt button is cast to Item, and the info window opens
                // only for a non-null item. The timer and the pressed button are cleared in either
                // case.
                if (pressedBeltButton != null)
                {
                    Item CurrentItem = (Item)pressedBeltButton.UserData;
                    if (CurrentItem != null)
                    {
                        UI.ShowItemInformationWindow(CurrentItem);
                    }
                }
                beltItemInfoShowTime = 0.0f;
                pressedBeltButton = null;
            }
            else if (timeIndicatorShowTime != 0.0f && Time.time >= timeIndicatorShowTime)
            {
                UI.ShowSimpleMessageBox(Locale.Instance.Get("UI/TimeIndicatorInfo"), UIMessageBox.BackgroundTypes.DEFAULT);
                timeIndicatorShowTime = 0.0f;
            }
            else if (healthCharacteristicInfoShowTime != 0.0f && Time.time >= healthCharacteristicInfoShowTime)
            {
                UI.ShowSimpleMessageBox(Locale.Instance.Get("UI/CharacteristicsInfo/Health"), UIMessageBox.BackgroundTypes.DEFAULT);
                healthCharacteristicInfoShowTime = 0.0f;
            }
            else if (satiationCharacteristicInfoShowTime != 0.0f && Time.time >= satiationCharacteristicInfoShowTime)
            {
                UI.ShowSimpleMessageBox(Locale.Instance.Get("UI/CharacteristicsInfo/Satiation"), UIMessageBox.BackgroundTypes.DEFAULT);
                satiationCharacteristicInfoShowTime = 0.0f;
            }
            else if (moraleCharacteristicInfoShowTime != 0.0f && Time.time >= moraleCharacteristicInfoShowTime)
            {
                UI.ShowSimpleMessageBox(Locale.Instance.Get("UI/CharacteristicsInfo/Morale"), UIMessageBox.BackgroundTypes.DEFAULT);
                moraleCharacteristicInfoShowTime = 0.0f;
            }
            else if (staminaCharacteristicInfoShowTime != 0.0f && Time.time >= staminaCharacteristicInfoShowTime)
            {
                UI.ShowSimpleMessageBox(Locale.Instance.Get("UI/CharacteristicsInfo/Stamina"), UIMessageBox.BackgroundTypes.DEFAULT);
                staminaCharacteristicInfoShowTime = 0.0f;
            }
            else if (virusCharacteristicInfoShowTime != 0.0f && Time.time >= virusCharacteristicInfoShowTime)
            {
                // The radiation text key ends with the current radiation state, so each state can
                // have its own text.
                UI.ShowSimpleMessageBox(Locale.Instance.Get("UI/CharacteristicsInfo/Radiation/" + Debuffs.RadiationDamage.curRadationState), UIMessageBox.BackgroundTypes.DEFAULT);
                virusCharacteristicInfoShowTime = 0.0f;
            }
            else
            {
                // Uncheck the menu buttons
                GlobalTasksButton.IsChecked = false;
                InventoryButton.IsChecked = false;
                SettingsButton.IsChecked = false;
                StoreButton.IsChecked = false;
            } // else
        } // if
    } // Update
#endregion
} // class HUD
