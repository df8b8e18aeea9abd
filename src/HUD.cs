/*
 * Drives several heads-up display features of the HUD: popup messages that are shown at once or
 * queued behind earlier ones of the same animation group, a resizable info box, and a choice of
 * which crafting station is nearest the player. It also runs the night-message banner, which shows
 * queued object notices or an outburst or campfire hint with a button or an on-screen direction
 * indicator, and it shows pooled 3D labels, clocks, progress bars and buttons above world objects.
 * Popup labels and 3D objects are reused from cache lists, and free methods put them back, so
 * callers should hand back what they register.
 */
using UnityEngine;
using System;


/// <summary>
/// This class is responsible for displaying current heads up display page. It also contains all useful functions called before, and after page animation.
/// </summary>
public partial class HUD : CachedMonoBehaviour
{
	/// <summary>
	/// Checks both the popups on screen and the delayed queue. The match is exact, case-sensitive
	/// string equality, so the same text with other wording or casing counts as a new message.
	/// </summary>
	public bool IsPopupMessageShownOrQueued(string message)
	{
		for (int i = 0; i < popupMessagesList.size; i++)
		{
			HUD.PopupMessageData popupMessageData = popupMessagesList.buffer[i];
			if (popupMessageData.PopupLabel.Label.text == message)
				return true;
		}
		
		for (int i = 0; i < delayedPopupMessages.size; i++)
		{
			HUD.DelayedPopupMessageData delayedPopupMessageData = delayedPopupMessages.buffer[i];
			if (delayedPopupMessageData.message == message)
				return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Uses the FROM_CENTER_TO_TOP animation; all other arguments pass through unchanged.
	/// </summary>
	public void ShowPopupMessage(string message, float TTL, Color color, string iconFolder = "", string iconName = "", string backgroundSpriteName = "", string overlaySpriteName = "", UIPopupLabel.IconAlignTypes alignType = UIPopupLabel.IconAlignTypes.LEFT, bool bForce = true)
	{
		ShowPopupMessage(PopupMessageAnimationTypes.FROM_CENTER_TO_TOP, message, TTL, color, iconFolder, iconName, backgroundSpriteName, overlaySpriteName, alignType, bForce);
	}
	
	public void ShowPopupMessage(PopupMessageAnimationTypes animationType, string message, float TTL, Color color, string iconFolder = "", string iconName = "", string backgroundSpriteName = "", string overlaySpriteName = "", UIPopupLabel.IconAlignTypes alignType = UIPopupLabel.IconAlignTypes.LEFT, bool bForce = true)
	{
		// With bForce true, the message is queued instead of shown whenever any popup is still on
		// screen or the game is paused (timeScale 0, where Unity's Time.time stops). With bForce
		// false, it is always shown at once, even over others.
		if (bForce && (popupMessagesList.size > 0 || Time.timeScale == 0.0f))
		{
			float nextActivationTime = popupMessagesList.size == 0 || !arePopupAnimationTypesEqual(lastPopupMessageAnimationType, animationType) ? Time.time : lastPopupMessageTime;
			DelayedPopupMessageData? lastDelayedMessage = null;
			if (delayedPopupMessages.size > 0)
			{
				// Searches from the newest queued entry for one in the same animation group. The
				// new message is scheduled after that entry has run for TTL times
				// NextPopupMessageDelayFactor. For example, activation 10, TTL 2 and a factor of
				// 0.5 give 11.
				for (int i = delayedPopupMessages.size - 1; i >= 0; i--)
				{
					var delayedMessage = delayedPopupMessages.buffer[i];
					if (arePopupAnimationTypesEqual(delayedMessage.animationType, animationType))
					{
						lastDelayedMessage = delayedMessage;
						break;
					}
				}
				
				if (lastDelayedMessage != null)
					nextActivationTime = lastDelayedMessage.Value.activationTime + lastDelayedMessage.Value.TTL * NextPopupMessageDelayFactor;
			}
			
			// With nothing of this group queued, the newest visible popup of the group sets the
			// slot, using its interpolator Duration instead of TTL. If there is none, the message
			// becomes due now.
			if (lastDelayedMessage == null)
			{
				PopupMessageData? lastMessage = null;
				for (int i = popupMessagesList.size - 1; i >= 0; i--)
				{
					var shownMessage = popupMessagesList.buffer[i];
					if (arePopupAnimationTypesEqual(shownMessage.AnimationType, animationType))
					{
						lastMessage = shownMessage;
						break;
					}
				}
				
				if (lastMessage != null)
					nextActivationTime = lastMessage.Value.ActivationTime + lastMessage.Value.factorInterpolator.Duration * NextPopupMessageDelayFactor;
				else
					nextActivationTime = Time.time;
			}

			delayedPopupMessages.Add(new DelayedPopupMessageData(animationType, message, iconFolder, iconName, backgroundSpriteName, overlaySpriteName, alignType, TTL, color, nextActivationTime));
		}
		else
		{
			// Shows at once. A pooled label is reused when one is free; otherwise a new one is
			// made from PopupLabelPrefab under PopupLabelsParent.
			bool cachedExists = cachedPopupLabelsList.size > 0;

			UIPopupLabel popupLabel = cachedExists ? cachedPopupLabelsList.Pop() : UI.AddUIObject<UIPopupLabel>(PopupLabelsParent, PopupLabelPrefab);
			popupLabel.Label.text = message;
			popupLabel.Label.color = color;

			//increase font size for high resolution
			if (!cachedExists && Useful.IsIPhoneResolution())
				popupLabel.Label.fontSize = 44;
			
			popupLabel.Visible = true;
			popupLabel.SetDynamicIcon(iconFolder, iconName, backgroundSpriteName, overlaySpriteName, alignType);
			
			// A reused label keeps the position it had before, so it is moved back to the default
			// start point like a new one.
			Useful.RepositionXY(popupLabel.CachedTransform, defaultPopupLabelPos.x, defaultPopupLabelPos.y, true);
			
			PopupMessageData popupMessageData = new PopupMessageData(animationType, popupLabel, TTL);
			popupMessagesList.Add(popupMessageData);
			
			// Records when and with which animation the latest immediate popup started.
			lastPopupMessageTime = Time.time;
			lastPopupMessageAnimationType = animationType;
		}
	}
	
	
	/// <summary>
	/// Two types match when they are identical or when both fall on the same side of the default
	/// group. So FROM_CENTER_TO_TOP and LEARNED_RECIPE match, and any two types outside the group
	/// also match each other.
	/// </summary>
	private bool arePopupAnimationTypesEqual(PopupMessageAnimationTypes animationType, PopupMessageAnimationTypes anotherAnimationType)
	{
		return animationType == anotherAnimationType || (isDefaultAnimation(animationType) == isDefaultAnimation(anotherAnimationType));
	}
	
	/// <summary>
	/// The default group is exactly FROM_CENTER_TO_TOP, FROM_CENTER_TO_INVENTORY and
	/// LEARNED_RECIPE.
	/// </summary>
	private bool isDefaultAnimation(PopupMessageAnimationTypes animationType)
	{
		return animationType == HUD.PopupMessageAnimationTypes.FROM_CENTER_TO_TOP || animationType == HUD.PopupMessageAnimationTypes.FROM_CENTER_TO_INVENTORY || animationType == HUD.PopupMessageAnimationTypes.LEARNED_RECIPE;
	}
	
	
	// info box
	
	public void ShowInfoMessage(string message, float autoClosurePeriod = -1)
	{
		InfoMessageLabel.text = message;
		
		// The badge counts messages still waiting after this one. Its text is only rewritten when
		// the count is positive, but the badge is hidden at zero.
		int infoMessagesLeft = getQueuedInfoMessagesCount();
		if (infoMessagesLeft > 0)
			InfoMessageQueueLabel.text = infoMessagesLeft.ToString();
		
		// The background grows or shrinks by how far the printed text height differs from the
		// default. For example, printed 130 against a default of 100 gives a delta of 30, so a
		// default background of 200 becomes 230.
		float delta = Mathf.Round(InfoMessageLabel.printedSize.y - defaultInfoMessageLabelHeight);
		InfoMessageBackground.height = Mathf.RoundToInt(defaultInfoMessageBackgroundHeight + delta);
		
		InfoMessageBackground.Visible = true;
		InfoMessageLabel.Visible = true;
		InfoMessageCollisionControl.BoxCollision.enabled = true;
		
		InfoMessageQueueLabelBackground.Visible = infoMessagesLeft > 0;
		InfoMessageQueueLabel.Visible = infoMessagesLeft > 0;
		
		// A negative period (the default -1) leaves any earlier closure time as it was. A period
		// of 0 makes the box due to close immediately.
		if (autoClosurePeriod >= 0)
			infoMessageClosureTime = Time.time + autoClosurePeriod;
	}
	
	public void HideInfoMessage()
	{
		InfoMessageBackground.Visible = false;
		InfoMessageLabel.Visible = false;
		InfoMessageCollisionControl.BoxCollision.enabled = false;
		
		InfoMessageQueueLabelBackground.Visible = false;
		InfoMessageQueueLabel.Visible = false;
	}
	
	public bool IsInfoMessageBeingShown()
	{
		// Label visibility is the only state read, so it must stay in step with ShowInfoMessage
		// and HideInfoMessage.
		return InfoMessageLabel.Visible;
	}
	
	private int getQueuedInfoMessagesCount()
	{
		// Adds the helper system's queue to the quest messages whose bUseInfoBox flag is false.
		int infoMessagesCount = HelperSystem.S.QueuedMessagesCount;
		
		for (int i = 0; i < questMessagesList.size; i++)
		{
			if (!questMessagesList.buffer[i].bUseInfoBox)
				infoMessagesCount++;
		}

		return infoMessagesCount;
	}
	
	
	// construction list for hud button
	
	private void determineNearbyConstruction()
	{
		// The list is rebuilt on every call, so entries from an earlier frame never linger.
		nearestConstructionsList.Clear();
		
		// A nearby construction placeholder overrides every station. A different placeholder than
		// the remembered one raises bForceNearbyConstructionUpdate.
		if (ConstructionPlaceholderTrigger.NearestPlaceholder != null)
		{
			if (nearestPlaceholderTrigger != ConstructionPlaceholderTrigger.NearestPlaceholder)
				bForceNearbyConstructionUpdate = true;

			NearbyConstructionType = RecipeData.Types.CONSTRUCTION;
			return;
		}
		
		// Standing in a puddle comes second and also skips the distance comparison.
		if (FPSPlayer.Instance.IsInPuddle)
		{
			NearbyConstructionType = RecipeData.Types.PUDDLE;
			return;
		}

		Vector3 playerPosition = FPSPlayer.Instance.CachedTransform.position;
		PlayerData playerData = GameClient.player.PlayerData;

		// Each station flag the player data reports adds one entry with the distance that the
		// station's GetNearest writes out.
		if (playerData.IsAroundCamp)
		{
			float distance = 0.0f;
			Campfire.GetNearest(playerPosition, true, out distance);
			nearestConstructionsList.Add(new NearestConstructionData(distance, RecipeData.Types.CAMPFIRE));
		}
		
		if (playerData.IsNearFireplace)
		{
			float distance = 0.0f;
			Fireplace.GetNearest(playerPosition, true, out distance);
			nearestConstructionsList.Add(new NearestConstructionData(distance, RecipeData.Types.FIREPLACE));
		}

		if (playerData.IsNearStove)
		{
			float distance = 0.0f;
			Stove.GetNearest(playerPosition, true, out distance);
			nearestConstructionsList.Add(new NearestConstructionData(distance, RecipeData.Types.STOVE));
		}

		if (playerData.IsNearFumatory)
		{
			float distance = 0.0f;
			Fumatory.GetNearest(playerPosition, true, out distance);
			nearestConstructionsList.Add(new NearestConstructionData(distance, RecipeData.Types.FUMATORY));
		}

		if (playerData.IsNearPotStill)
		{
			float distance = 0.0f;
			PotStill.GetNearest(playerPosition, true, out distance);
			nearestConstructionsList.Add(new NearestConstructionData(distance, RecipeData.Types.POT_STILL));
		}
		
		if (playerData.IsNearAnvil)
		{
			float distance = 0.0f;
			Anvil.GetNearest(playerPosition, out distance);
			nearestConstructionsList.Add(new NearestConstructionData(distance, RecipeData.Types.ANVIL));
		}

		if (playerData.IsNearWorkbench)
		{
			float distance = 0.0f;
			Workbench.GetNearest(playerPosition, out distance);
			nearestConstructionsList.Add(new NearestConstructionData(distance, RecipeData.Types.WORKBENCH));
		}

		if (playerData.IsNearMetalWorkbench)
		{
			float distance = 0.0f;
			MetalWorkbench.GetNearest(playerPosition, out distance);
			nearestConstructionsList.Add(new NearestConstructionData(distance, RecipeData.Types.METAL_WORKBENCH));
		}

		// With no station nearby, the type falls back to DEFAULT. Otherwise, whichever entry
		// NearestConstructionsComparator sorts first wins.
		if (nearestConstructionsList.size == 0)
		{
			NearbyConstructionType = RecipeData.Types.DEFAULT;
		}
		else
		{
			nearestConstructionsList.Sort(NearestConstructionsComparator);
			NearbyConstructionType = nearestConstructionsList[0].Type;
		}
	}
	
	
	
	// night message
	
	private void updateNightMessage()
	{
		// check for notification removal
		if (nightObjectMessagesQueue.size > 0 && nightObjectMessageEndTime != 0)
		{
			// An end time of 0 means the front entry's display timer has not started yet. The
			// front is dropped once its time runs out or its object counts as processed.
			if (Time.time >= nightObjectMessageEndTime || isNightMessageObjectProcessed(nightObjectMessagesQueue[0]))
			{
				nightObjectMessageEndTime = 0;
				nightObjectMessagesQueue.RemoveAt(0);
			}
		}
		
		int index = 0;
		// Removes processed entries anywhere in the queue. The index only advances when nothing
		// was removed, because removal shifts later entries down. If the front is removed, its
		// timer is cleared so the next front gets a full duration.
		while (index < nightObjectMessagesQueue.size)
		{
			NightMessageObject messageObject = nightObjectMessagesQueue[index];
			if (isNightMessageObjectProcessed(messageObject))
			{
				nightObjectMessagesQueue.RemoveAt(index);

				if (index == 0)
					nightObjectMessageEndTime = 0;
			}
			else
				index++;
		}
		
		// show night message if not shown before
		if (nightObjectMessagesQueue.size > 0)
		{
			// The front entry is shown in this priority order: blueprint, quest, secondary quest,
			// then an artifact or book item.
			NightMessageObject messageObject = nightObjectMessagesQueue[0];
			if (messageObject.blueprint != null)
			{
				showOverridenNightMessage(string.Format(Locale.Instance.Get("UI/BlueprintMessage"), messageObject.blueprint.Title), blueprint: messageObject.blueprint);
			}
			else if (messageObject.quest != null)
			{
				showOverridenNightMessage(string.Format(Locale.Instance.Get("UI/SecondaryQuest"), messageObject.quest.HilightedTitle), quest: messageObject.quest);
			}
			else if (messageObject.secondaryQuestDescriptor != null)
			{
				showOverridenNightMessage(string.Format(Locale.Instance.Get("UI/SecondaryQuest"), messageObject.secondaryQuestDescriptor.QuestTitle), secondaryQuestDescriptor: messageObject.secondaryQuestDescriptor);
			}
			else if (messageObject.item.Type == Item.Types.ARTIFACT)
			{
				// Lowercases the first letter so the title reads naturally inside the sentence,
				// for example "Amulet" becomes "amulet".
				string itemTitle = messageObject.item.Title.Substring(0, 1).ToLower() + messageObject.item.Title.Substring(1, messageObject.item.Title.Length - 1);
				string message = string.Format(Locale.Instance.Get("UI/InactiveArtifactMessage"), itemTitle);
				showOverridenNightMessage(message, item: messageObject.item);
			}
			else if (messageObject.item.Type == Item.Types.BOOK)
			{
				BookItem book = (BookItem)messageObject.item;
				// Books with linked recipes get a different text from plain unread books.
				showOverridenNightMessage(Locale.Instance.Get(book.LinkedRecipeIDs.Count > 0 ? "UI/UnreadRecipeBookMessage" : "UI/UnreadBookMessage"), item: messageObject.item);
			}

			// The timer starts once per front entry. Returning here means queued object notices
			// suppress the tips and hints below.
			if (nightObjectMessageEndTime == 0)
				nightObjectMessageEndTime = Time.time + GameSettings.S.HUDNightMessageDuration;
			
			return;
		}
		
		// A construction tip comes before the sanctuary notice and the timed hints.
		if (nearbyConstructionType == RecipeData.Types.CONSTRUCTION)
		{
			showOverridenNightMessage(Locale.Instance.Get("UI/Craft/ConstructionsTip"));
			return;
		}
		
		if (GameClient.player.PlayerData.IsNearSanctuary)
		{
			foreach (Sanctuary sanctuary in Sanctuary.AllSanctuaries)
			{
				if (sanctuary.IsPlayerInside && sanctuary.OffersSurgeProtection)
				{
					showOverridenNightMessage(Locale.Instance.Get("UI/ImprovedSanctuaryNotification"));
					return;
				}
			}
		}

		NightMessageModes mode = NightMessageModes.NONE;

		// -1 marks a limit not yet computed. The game-hour setting is converted to real seconds
		// once and then reused.
		if (timeTillOutburstInSecondsLimit == -1)
			timeTillOutburstInSecondsLimit = DayController.GHoursToRSeconds(GameSettings.S.OutburstMessageTimeTillOutburst);

		// The outburst hint wins over the campfire hint. It applies only when an outburst has
		// started, is not yet in progress, and is within the limit.
		if (OutburstController.isInstantiated() && OutburstController.S.IsStarted && !OutburstController.S.IsInOutburst && OutburstController.S.SecondsTillOutburst <= timeTillOutburstInSecondsLimit)
		{
			mode = NightMessageModes.OUTBURST;
		}
		else if (Useful.GetCurrentMapType() == MapTypes.DEFAULT_MAP)
		{
			// The hour window wraps midnight. For example, a minimum of 20 and a maximum of 6
			// cover hours 20 to 23 and 0 to 5.
			if (DayController.S.CurrentHour >= GameSettings.S.NightMessageMinHour || DayController.S.CurrentHour < GameSettings.S.NightMessageMaxHour)
			{
				// Up to NightMessageLastDay the hint can show every day. After that, it shows only
				// on a day other than the one it was last shown.
				if (GameClient.player.PlayerData.Day <= GameSettings.S.NightMessageLastDay || GameClient.player.PlayerData.Day != lastShownCampfireNightMessageDay)
				{
					if (CraftController.Instance == null && PlaceholderPlacementController.Instance == null)
					{
						if (!GameClient.player.PlayerData.IsAroundCamp && !GameClient.player.PlayerData.IsNearFireplace)
						{
							mode = NightMessageModes.CAMPFIRE;
						}
					}
				}
			}
		}
		
		if (mode != NightMessageModes.NONE)
		{
			// Switching directly between outburst and campfire mode restarts the cycle, so the new
			// text gets a full visible period.
			if (oldNightMessageMode != NightMessageModes.NONE && oldNightMessageMode != mode)
				resetNightMessage();
			
			// Cycles NONE, then VISIBLE for HUDNightMessageDuration, then HIDDEN for
			// HUDNightMessageInterval, then VISIBLE again. The day is recorded each time a visible
			// period ends.
			switch (nightMessageState)
			{
			case NightMessageStates.NONE:
				nightMessageState = NightMessageStates.VISIBLE;
				nightMessageTime = Time.time + GameSettings.S.HUDNightMessageDuration;
				break;
			case NightMessageStates.VISIBLE:
				if (Time.time >= nightMessageTime)
				{
					nightMessageState = NightMessageStates.HIDDEN;
					nightMessageTime = Time.time + GameSettings.S.HUDNightMessageInterval;
					lastShownCampfireNightMessageDay = GameClient.player.PlayerData.Day;
				}
				break;
			case NightMessageStates.HIDDEN:
				if (Time.time >= nightMessageTime)
				{
					nightMessageState = NightMessageStates.VISIBLE;
					nightMessageTime = Time.time + GameSettings.S.HUDNightMessageDuration;
				}
				break;
			}
		}
		else resetNightMessage();

		RecipeData recipe = null;
		CachedMonoBehaviour target = null;
		bool isStationTarget = false;
		
		if (mode != NightMessageModes.NONE)
		{
			// The outburst target is the nearest built sanctuary whose item matches the configured
			// recipe's result. The label text depends on whether one exists.
			if (mode == NightMessageModes.OUTBURST)
			{
		 		recipe = RecipesManager.S[GameSettings.S.OutburstMessageSanctuaryIdentifier];
				Sanctuary nearestSanctuary = null;

				foreach (Sanctuary sanctuary in Sanctuary.AllSanctuaries)
				{
					if (sanctuary.ItemID == recipe.ResultingItemID)
					{
						if (nearestSanctuary == null || sanctuary.SquareDistanceToPlayer < nearestSanctuary.SquareDistanceToPlayer)
							nearestSanctuary = sanctuary;
					}
				}

				if (nearestSanctuary != null)
					target = nearestSanctuary;

				NightMessageLabel.text = Locale.Instance.Get(target == null ? "UI/HUD/OutburstMessage/SanctuaryNotBuilt" : "UI/HUD/OutburstMessage/PlayerIsNotNearSanctuary");
			}
			else if (mode == NightMessageModes.CAMPFIRE)
			{
		 		// The campfire target is the nearest active fireplace. A campfire is only
		 		// considered when no fireplace is active.
		 		recipe = RecipesManager.S[GameSettings.S.NightMessageCampfireIdentifier];
				Fireplace nearestFireplace = null;

				foreach (Fireplace fireplace in Fireplace.AllFireplaces)
				{
					if (fireplace.IsActive)
					{
						if (nearestFireplace == null || fireplace.SquareDistanceToPlayer < nearestFireplace.SquareDistanceToPlayer)
							nearestFireplace = fireplace;
					}
				}

				if (nearestFireplace != null)
				{
					target = nearestFireplace;
				}
				else
				{
					Campfire nearestCampfire = null;
					foreach (Campfire campfire in Campfire.AllCampfires)
					{
						if (campfire.IsActive)
						{
							if (nearestCampfire == null || campfire.SquareDistanceToPlayer < nearestCampfire.SquareDistanceToPlayer)
								nearestCampfire = campfire;
						}
					}

					if (nearestCampfire != null)
						target = nearestCampfire;
				}

				NightMessageLabel.text = Locale.Instance.Get(target == null ? "UI/HUD/NightMessage/CampfireNotBuilt" : "UI/HUD/NightMessage/PlayerIsNotNearCampfire");
			}

			// With nothing built, the nearest placeholder for the same resulting item becomes the
			// target and is marked as a station, which changes the indicator's look.
			if (target == null)
			{
				ConstructionPlaceholderTrigger nearestPlaceholder = null;
				for (int i = 0; i < ConstructionPlaceholderTrigger.AllPlaceholders.Count; i++)
				{
					ConstructionPlaceholderTrigger trigger = ConstructionPlaceholderTrigger.AllPlaceholders[i];
					if (trigger.Placeholder.Recipe.ResultingItemID == recipe.ResultingItemID)
					{
						if (nearestPlaceholder == null || trigger.SquareDistanceToPlayer < nearestPlaceholder.SquareDistanceToPlayer)
							nearestPlaceholder = trigger;
					}
				}
				
				if (nearestPlaceholder != null)
				{
					target = nearestPlaceholder;
					isStationTarget = true;
				}
			}
		}
		
		// begin with HUD message
		bool showIndicator = mode != NightMessageModes.NONE && target != null;
		// The button offers building only when a hint is active and there is nothing to point at.
		// Otherwise, the direction indicator is used.
		NightMessageButton.Visible = mode != NightMessageModes.NONE && !showIndicator;
		// While hidden, the indicator is suppressed if its target is the placeholder just placed.
		// The button stays hidden too, because its visibility was already decided.
		if (showIndicator && ConstructionPlaceholderTrigger.LastPlacedPlaceholder != null && nightMessageState == NightMessageStates.HIDDEN)
		{
			if (ConstructionPlaceholderTrigger.LastPlacedPlaceholder.CachedGameObject == target.CachedGameObject)
				showIndicator = false;
		}

		if (NightMessageButton.Visible)
		{
			// Looks the item up in the shops first and then in the artifact descriptions. UserData
			// is cleared, which the click handler reads as a request to build.
			Item item = ShopsManager.S.GetAnyShopItem(recipe.ResultingItemID);
			if (item == null)
				item = ArtifactsDescriptions.S.GetItemByID(recipe.ResultingItemID);

			NightMessageButton.DynamicIconSubFolder = "Items";
			NightMessageButton.DynamicIcon = item.IconName;
			NightMessageButton.SetSpritesForLayer(1, "dummy", null, null, null);
			NightMessageButton.UserData = null;

			UITexture dynamicIcon = NightMessageButton.GetTexture(0);
			dynamicIcon.width = Mathf.RoundToInt(defaultNightMessageButtonIconSize.x);
			dynamicIcon.height = Mathf.RoundToInt(defaultNightMessageButtonIconSize.y);
			UI.RepositionXY(dynamicIcon, defaultNightMessageButtonIconPos.x, defaultNightMessageButtonIconPos.y);
		}
		
		// The label and background appear only in the VISIBLE state, while the button and
		// indicator ignore the state.
		NightMessageLabel.Visible = mode != NightMessageModes.NONE && nightMessageState == NightMessageStates.VISIBLE;
		NightMessageBackground.Visible = mode != NightMessageModes.NONE && nightMessageState == NightMessageStates.VISIBLE;
		if (NightMessageLabel.Visible)
		{
			NightMessageLabel.pivot = UIWidget.Pivot.Center;
			NightMessageLabel.width = defaultNightMessageLabelWidth;
			Useful.RepositionX(NightMessageLabel.cachedTransform, xDefaultNightMessageLabelPosition);
		}
		
		// ...and finish with indicator
		bool forceShowIndicator = showIndicator != NightMessageIndicator.Visible;
		NightMessageIndicator.Visible = showIndicator;
		NightMessageIndicatorCollision.BoxCollision.enabled = showIndicator;
		if (NightMessageIndicator.Visible)
		{
			// Setting the target's height to the player's keeps the angle measured in the
			// horizontal plane.
			Vector3 targetPosition = target.CachedTransform.position;
			clampObjectPosition(ref targetPosition);
			targetPosition.y = FPSPlayer.Instance.CachedTransform.position.y;
			float angle = Useful.GetAngleBetweenTwoObjects(FPSPlayer.Instance.CachedTransform, targetPosition);
			Useful.SetRotationZ(NightMessageIndicator.ArrowIndicator.cachedTransform, -angle);
			NightMessageIndicator.Rotate(angle, NightMessageIndicatorRadius);
			
			if (forceShowIndicator)
			{
				Item item = ShopsManager.S.GetAnyShopItem(recipe.ResultingItemID);
				if (item == null)
					item = ArtifactsDescriptions.S.GetItemByID(recipe.ResultingItemID);
				
				UI.LoadDynamicTexture(NightMessageIndicator.DynamicTexture, "/Items/" + item.IconName);
				// Station targets copy the placeholder indicator's look; other targets use the
				// quest indicator color and shader.
				NightMessageIndicator.ArrowIndicator.Phase = isStationTarget ? 1 : 0;
				NightMessageIndicator.Circle.color = isStationTarget ? PlaceholderIndicator.DynamicTexture.color : UIColors.Instance.QuestIndicatorColor;
				NightMessageIndicator.DynamicTexture.color = isStationTarget ? PlaceholderIndicator.DynamicTexture.color : Color.white;
				NightMessageIndicator.DynamicTexture.shader = isStationTarget ? PlaceholderIndicator.DynamicTexture.shader : defaultQuestIndicatorTextureShader;
			}
		}
		
		// Remembered for resetNightMessage and for choosing the recipe when the build button is
		// clicked.
		oldNightMessageMode = mode;
	}


	/// <summary>
	/// An artifact counts as processed once it has a positive SlotID or is no longer in the
	/// inventory, and a book once it is read. Anything else is never processed here and leaves the
	/// queue only by timeout or a click.
	/// </summary>
	private bool isNightMessageObjectProcessed(NightMessageObject messageObject)
	{
		if (messageObject.item != null && messageObject.item.Type == Item.Types.ARTIFACT)
			return messageObject.item.SlotID > 0 || GameClient.player.Inventory.GetItemsByID(messageObject.item.ID) == null;
		else if (messageObject.item != null && messageObject.item.Type == Item.Types.BOOK)
			return ((BookItem)messageObject.item).IsRead;
		
		return false;
	}


	/// <summary>
	/// With an attached object, the label is centered and the button shows its icon. Quest tasks
	/// get a 50 by 50 task icon at the origin, while items and blueprints use the default icon size
	/// and position. Without an object, the label is left-aligned at x 0 and 20 wider, with no
	/// button. The indicator is always hidden.
	/// </summary>
	private void showOverridenNightMessage(string message, Item item = null, BlueprintData blueprint = null, QuestTaskData quest = null, QuestTaskDescriptor secondaryQuestDescriptor = null)
	{
		NightMessageLabel.pivot = UIWidget.Pivot.Center;
		if (item != null || blueprint != null || quest != null || secondaryQuestDescriptor != null)
		{
			NightMessageLabel.width = defaultNightMessageLabelWidth;
			Useful.RepositionX(NightMessageLabel.cachedTransform, xDefaultNightMessageLabelPosition);
			UITexture dynamicIcon = NightMessageButton.GetTexture(0);
			
			if (quest != null || secondaryQuestDescriptor != null)
			{
				TaskTypes taskType = quest != null ? quest.Type : secondaryQuestDescriptor.TaskType;
				int targetID = quest != null ? quest.TargetID : secondaryQuestDescriptor.TargetID;
				
				string backgroundSprite = string.Empty;
				string icon = UI.GetTaskIcon(taskType, targetID, out NightMessageButton.DynamicIconSubFolder, out backgroundSprite);
				
				NightMessageButton.DynamicIcon = icon;
				NightMessageButton.SetSpritesForLayer(1, backgroundSprite, null, null, null);
				
				if (quest != null)
				{
					NightMessageButton.UserData = quest;
				}
				else
				{
					NightMessageButton.UserData = secondaryQuestDescriptor;
				}
				
				dynamicIcon.width = 50;
				dynamicIcon.height = 50;
				UI.RepositionXY(dynamicIcon, 0, 0);
			}
			else
			{
				NightMessageButton.DynamicIconSubFolder = "Items";
				NightMessageButton.DynamicIcon = blueprint != null ? blueprint.IconName : item.IconName;
				NightMessageButton.SetSpritesForLayer(1, "dummy", null, null, null);
				
				if (blueprint != null)
				{
					NightMessageButton.UserData = blueprint;
				}
				else
				{
					NightMessageButton.UserData = item;
				}
				
				dynamicIcon.width = Mathf.RoundToInt(defaultNightMessageButtonIconSize.x);
				dynamicIcon.height = Mathf.RoundToInt(defaultNightMessageButtonIconSize.y);
				UI.RepositionXY(dynamicIcon, defaultNightMessageButtonIconPos.x, defaultNightMessageButtonIconPos.y);
			}
		}
		else
		{
			Useful.RepositionX(NightMessageLabel.cachedTransform, 0);
			NightMessageLabel.pivot = UIWidget.Pivot.Left;
			NightMessageLabel.width = defaultNightMessageLabelWidth + 20;
		}
		
		NightMessageLabel.text = message;
		
		NightMessageLabel.Visible = true;
		NightMessageBackground.Visible = true;
		NightMessageButton.Visible = item != null || blueprint != null || quest != null || secondaryQuestDescriptor != null;
		
		NightMessageIndicator.Visible = false;
		NightMessageIndicatorCollision.BoxCollision.enabled = false;
		
		// Keeps the regular cycle at NONE while an override is showing, so it starts fresh with a
		// full visible period afterwards.
		resetNightMessage();
	}


	private void resetNightMessage()
	{
		// Leaving the campfire mode counts as having shown it today, which limits it to once per
		// day after NightMessageLastDay.
		if (oldNightMessageMode == NightMessageModes.CAMPFIRE)
			lastShownCampfireNightMessageDay = GameClient.player.PlayerData.Day;
		
		nightMessageState = NightMessageStates.NONE;
		nightMessageTime = 0.0f;
	}
	
	private void onNightMessageButtonClick(UICustomButton button)
	{
		// UserData is checked in order as a quest task, a secondary quest descriptor, a blueprint
		// and then an item. When it is null, every check fails and the final branch builds the
		// hinted construction.
		QuestTaskData questTaskData = button.UserData as QuestTaskData;
		QuestTaskDescriptor secondaryQuestDescriptor = questTaskData == null ? button.UserData as QuestTaskDescriptor : null;
		BlueprintData blueprint = questTaskData == null && secondaryQuestDescriptor == null ? button.UserData as BlueprintData : null;
		Item item = questTaskData == null && secondaryQuestDescriptor == null && blueprint == null ? (Item)button.UserData : null;
		
		if (questTaskData != null)
		{
			ContractWindow.Contract = questTaskData;
			ContractWindow.Mode = ContractWindow.Modes.CONFIRMATION;
			UIWindowsManager.OpenWindow<ContractWindow>();
			
			// Handled entries leave the queue and clear the timer so the next entry starts fresh.
			nightObjectMessagesQueue.RemoveAt(0);
			nightObjectMessageEndTime = 0;
		}
		else if (secondaryQuestDescriptor != null)
		{
			QuestTaskData task = GameClient.player.tasksManager.GenerateQuestTask(secondaryQuestDescriptor);
			GameClient.player.tasksManager.ProcessCustomQuestTaking(secondaryQuestDescriptor);
			OnTakeOptionalQuest(task);
			
			nightObjectMessagesQueue.RemoveAt(0);
			nightObjectMessageEndTime = 0;
		}
		else if (blueprint != null)
		{
			BlueprintWindow.Blueprint = blueprint;
			UIWindowsManager.OpenWindow<BlueprintWindow>();
			
			nightObjectMessagesQueue.RemoveAt(0);
			nightObjectMessageEndTime = 0;
		}
		else if (item != null)
		{
			if (item.Type == Item.Types.ARTIFACT)
			{
				// When auto-equip succeeds, the item window opens in picked-artifact mode;
				// otherwise, the inventory button is checked.
				if (GameClient.player.AutoEquipArtifact(item.ID, true))
				{
					ItemInfoWindow.PickedArtifactMode = true;
					UI.ShowItemInformationWindow(item);
				}
				else
					InventoryButton.IsChecked = true;
				
				nightObjectMessagesQueue.RemoveAt(0);
				nightObjectMessageEndTime = 0;
			}
			else if (item.Type == Item.Types.BOOK)
			{
				// Books stay queued after a click; isNightMessageObjectProcessed removes them once
				// they are read.
				UI.ShowItemInformationWindow(item);
			}
		}
		else
		{
			// The recipe follows the last mode: the sanctuary recipe for an outburst, the campfire
			// recipe otherwise.
			int recipeID = oldNightMessageMode == NightMessageModes.OUTBURST ? GameSettings.S.OutburstMessageSanctuaryIdentifier : GameSettings.S.NightMessageCampfireIdentifier;
			RecipeData recipe = RecipesManager.S[recipeID];
			Item resultingItem = ShopsManager.S.GetAnyShopItem(recipe.ResultingItemID);
			
			GameClient.player.BuildConstructionPlaceholder(resultingItem, recipe);
		}
	}
	
	private void onNightMessageIndicatorCollisionClick()
	{
		openMiniMapWindow();
	}
	
	
	// used ingredients feed
	
	public void ShowUsedIngredientsMessages(RecipeData recipe)
	{
		// Each ingredient gets a one-second popup such as "Title -3". With bForce at its default,
		// these queue one after another. Ingredients found in neither the shops nor the artifact
		// descriptions are skipped.
		foreach (var pair in recipe.RequiredIngredientsMap)
		{
			Item item = ShopsManager.S.GetAnyShopItem(pair.Key);
			if (item == null)
				item = ArtifactsDescriptions.S.GetItemByID(pair.Key);
			
			if (item != null)
				ShowPopupMessage(item.Title + " -" + pair.Value, 1, UIColors.Instance.ExpiredItemMessageColor, "Items", item.IconName, string.Empty, string.Empty);
		}
	}
	
	
	// 3D hud objects
	
	public void Show3DLabel(Vector3 hostPostion, float hostHeight, string text, Color color, float delay = 0f, bool bTopMost = false)
	{
		// With no delay, the label starts animating at once. Otherwise, it is stored with an
		// absolute due time of now plus the delay.
		if (delay <= 0f)
		{
			ThreeDimensionalLabel label = get3DLabel(bTopMost);
			label.Label.text = text;
			label.Label.color = color;
			label.StartAnimation(hostPostion, hostHeight);
			label.Visible = true;
		}
		else
		{
			Delayed3DLabel label = new Delayed3DLabel(hostPostion, hostHeight, text, color, Time.time + delay, bTopMost);
			delayed3DLabelsList.Add(label);
		}
	}
	
	public ThreeDimensionalLabel ShowStatic3DTimeLabel(Vector3 hostPostion, float yOffset, Color color, bool bTopMost = false)
	{
		// The label is initialized with a position and offset, not animated, so it stays until
		// FreeStatic3DLabel hides it.
		ThreeDimensionalLabel label = get3DLabel(bTopMost);
		label.Label.color = color;
		label.Initialize(hostPostion, yOffset);
		label.Visible = true;
		
		return label;
	}
	
	public ThreeDimensionalClock Register3DClock(Vector3 hostPostion, float yOffset, Color color, TimeRequestDelegate callback)
	{
		ThreeDimensionalClock clock = get3DClock();
		// The callback is set before UpdateTime so the first displayed time already comes from it.
		clock.TimeRequestCallback = callback;
		clock.TimeLabel.color = color;
		
		clock.Initialize(hostPostion, yOffset);
		clock.UpdateTime();
		clock.Visible = true;
		
		return clock;
	}
	
	public ThreeDimensionalLabel Register3DTimeLabel(Vector3 hostPostion, float yOffset, Color color, TimeRequestDelegate callback, bool bTopMost = false)
	{
		ThreeDimensionalLabel label = get3DLabel(bTopMost);
		// Sets the callback before the first UpdateTime, as Register3DClock does.
		label.TimeRequestCallback = callback;
		label.Label.color = color;
		
		label.Initialize(hostPostion, yOffset);
		label.UpdateTime();
		label.Visible = true;
		
		return label;
	}
	
	public ThreeDimensionalProgress Register3DProgress(Vector3 hostPostion, float yOffset, Color color, ProgressDataRequestDelegate callback)
	{
		ThreeDimensionalProgress progress = get3DProgress();
		// The callback must be in place before UpdateProgress reads it.
		progress.ProgressRequestCallback = callback;
		progress.ProgressLabel.color = color;
		
		progress.Initialize(hostPostion, yOffset);
		progress.UpdateProgress();
		progress.Visible = true;
		
		return progress;
	}
	
	public ThreeDimensionalButton Register3DButton(ThreeDimensionalButtonTypes buttonType, Vector3 hostPostion, float yOffset)
	{
		ThreeDimensionalButton button = get3DButton(buttonType);
		// The type is assigned again after get3DButton, so the returned button always carries the
		// requested type.
		button.Type = buttonType;
		
		button.Initialize(hostPostion, yOffset);
		button.Visible = true;
		
		return button;
	}

	
	public void FreeStatic3DLabel(ThreeDimensionalLabel label)
	{
		// Hides the label and returns it to the pool matching its IsTopMost flag, so later
		// top-most requests can reuse it.
		label.Visible = false;
		
		if (label.IsTopMost)
			cachedTopMostThreeDimensionalLabels.Add(label);
		else
			cachedThreeDimensionalLabels.Add(label);
	}
	
	public void FreeStatic3DClock(ThreeDimensionalClock clock)
	{
		// Hides the clock and returns it to the clock pool; the caller should stop using it
		// afterwards.
		clock.Visible = false;
		cachedThreeDimensionalClocks.Add(clock);
	}
}
