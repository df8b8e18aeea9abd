public partial class HUD : CachedMonoBehaviour {
	/// <summary>
	/// Throttled to one refresh per 0.1 s by nextArrowIndicatorsUpdateTime, which is set at the
	/// end. It drives two HUD arrows: PlaceholderIndicator, for the most recently placed
	/// construction placeholder, and QuestIndicator, for the active task's target. Each arrow's
	/// visibility is recomputed from scratch on every refresh.
	/// </summary>
	private void updateArrowIndicators ()
	{
		// Without a player there is no transform to measure angles from, so the method returns
		// before touching either indicator.
		if (UnityEngine.Time.time < nextArrowIndicatorsUpdateTime || FPSPlayer.Instance == null)
		{
			return;
		}

		System.Collections.Generic.List<UnityEngine.Vector3> killBotPositions = null;
		System.Collections.Generic.List<UnityEngine.Vector3> getItemPositions = null;

		// A completed but undelivered task that has a completion zone points the quest arrow at
		// that zone rather than at the task's own target.
		bool bCompletionOfQuest = activeTask != null && activeTask.CompletionZoneID >= 0 && activeTask.State == BaseTaskData.States.COMPLETED && !activeTask.IsDelivered;
		// The quest arrow is a candidate only while the outburst countdown is hidden and
		// indication is allowed. The task must also be ACTIVE, or in the completed-but-undelivered
		// state above. Later branches may still clear bShow.
		bool bShow = activeTask != null && !OutburstCountdownLabel.Visible && !activeTask.IsIndicationForbidden && (activeTask.State == BaseTaskData.States.ACTIVE || bCompletionOfQuest);
		bool bShowPlaceholderArrow = false;

		var lastPlacedPlaceholder = ConstructionPlaceholderTrigger.LastPlacedPlaceholder;
		var player = FPSPlayer.Instance.CachedTransform;

		// The placeholder arrow is suppressed while crafting or placement controllers exist. It is
		// also suppressed when the placeholder's own label is already visible.
		if (lastPlacedPlaceholder != null && CraftController.Instance == null && PlaceholderPlacementController.Instance == null && !lastPlacedPlaceholder.IsLabelVisible())
		{
			UnityEngine.Vector3 targetPosition = lastPlacedPlaceholder.CachedTransform.position;
			// The target may be redirected to a zone passage marker when it lies on another map.
			// Its height is then set to the player's, so the angle is measured in the horizontal
			// plane only.
			clampObjectPosition(ref targetPosition);

			targetPosition.y = player.position.y;
			var angle = Useful.GetAngleBetweenTwoObjects(player, targetPosition);
			// The arrow sprite is rotated by the negated angle. Rotate then moves the indicator
			// along a circle of ArrowIndicatorsRadius using the same angle.
			Useful.SetRotationZ(PlaceholderIndicator.ArrowIndicator.cachedTransform, -angle);
			bShowPlaceholderArrow = true;

			int placeholderResultItemId = lastPlacedPlaceholder.Placeholder.Recipe.ResultingItemID;
			PlaceholderIndicator.Rotate(angle, ArrowIndicatorsRadius);

			// curPlaceholderIconID caches which item's icon is loaded, so the texture is reloaded
			// only when the placeholder's resulting item changes.
			if (curPlaceholderIconID != placeholderResultItemId)
			{
				Item currentRecipeItem = ShopsManager.S.GetAnyShopItem(placeholderResultItemId);
				UI.LoadDynamicTexture(PlaceholderIndicator.DynamicTexture, "/Items/" + currentRecipeItem.IconName);

				curPlaceholderIconID = placeholderResultItemId;
			}
		}

		if (bShow)
		{
			System.Collections.Generic.List<UnityEngine.Vector3> targetPositions = null;
			// Only KILL_MOB and FIND_ITEM take a position list here; every other type leaves
			// targetPositions null.
			switch (activeTask.Type)
			{
				case TaskTypes.KILL_MOB:
					targetPositions = killBotPositions;
					break;
				case TaskTypes.FIND_ITEM:
					targetPositions = getItemPositions;
					break;
			}

			// With no positions and no completion zone, bShow is cleared. Because of this, the
			// else-if chain below falls through to the per-type branches.
			if ((targetPositions == null || targetPositions.Count == 0) && !bCompletionOfQuest)
			{
				bShow = false;
			}

			if (bCompletionOfQuest)
			{
				// A missing completion zone hides the quest arrow. Once the player has entered the
				// zone, the arrow is hidden as well.
				var zone = QuestZoneTrigger.GetZone(activeTask.CompletionZoneID);
				if (zone != null)
				{
					bShow = !QuestZoneTrigger.HasPlayerEnteredZone(zone.ID);

					if (bShow)
					{
						UnityEngine.Vector3 targetPosition = zone.CachedTransform.position;
						clampObjectPosition(ref targetPosition);

						targetPosition.y = player.position.y;
						var angle = Useful.GetAngleBetweenTwoObjects(player, targetPosition);
						Useful.SetRotationZ(QuestIndicator.ArrowIndicator.cachedTransform, -angle);
						QuestIndicator.Rotate(angle, ArrowIndicatorsRadius);

						// The value -13 in curQuestIndicatorItemID records that the generic quest
						// icon and default colours are loaded. A zone target does not reload them
						// every refresh, and any item icon replaces the marker.
						if (curQuestIndicatorItemID != -13)
						{
							UI.LoadDynamicTexture(QuestIndicator.DynamicTexture, "/Info/" + "QuestIcon");
							QuestIndicator.Circle.color = UIColors.Instance.QuestIndicatorColor;
							QuestIndicator.DynamicTexture.shader = defaultQuestIndicatorTextureShader;
							QuestIndicator.DynamicTexture.color = UnityEngine.Color.white;

							curQuestIndicatorItemID = -13;
						}
					}
				}
				else
				{
					bShow = false;
				}
			}
			else if (bShow)
			{
				// The nearest candidate is found by squared distance, which avoids a square root
				// per point. The player's height is zeroed first.
				UnityEngine.Vector3 playerPosition = player.position;
				playerPosition.y = 0f;

				// The first point seeds target, but sqrDist starts at infinity. The loop therefore
				// re-checks index 0 and always replaces both values.
				UnityEngine.Vector3 target = targetPositions[0];
				float sqrDist = float.PositiveInfinity;
				for (int i = 0; i < targetPositions.Count; i++)
				{
					UnityEngine.Vector3 pos = targetPositions[i];
					float curSqrDist = (pos - playerPosition).sqrMagnitude;

					if (curSqrDist < sqrDist)
					{
						target = pos;
						sqrDist = curSqrDist;
					}
				}

				// sqrSphereRadius is a squared radius and is compared against a squared distance.
				// For example, a radius of 5 stored as 25 hides the arrow at any distance under 5
				// units.
				if (sqrDist < sqrSphereRadius) // if player is near point - don't show arrow
				{
					bShow = false;
				}
				else
				{
					var angle = Useful.GetAngleBetweenTwoObjects(player, target);
					Useful.SetRotationZ(QuestIndicator.ArrowIndicator.cachedTransform, -angle);
					QuestIndicator.Rotate(angle, ArrowIndicatorsRadius);
				}
			}
			else if (activeTask.Type == TaskTypes.BLOW_ITEM || activeTask.Type == TaskTypes.SLEEP || (activeTask.Type == TaskTypes.USE_ITEM && !activeTask.IsIndicationForbidden))
			{
				int itemID = activeTask.TargetID;
				Item trgItem = ShopsManager.S.GetAnyShopItem(itemID);

				// For a SLEEP task whose target item is a sanctuary, the arrow points at the first
				// sanctuary in AllSanctuaries with that item ID. If none matches, bShow stays
				// false.
				if (activeTask.Type == TaskTypes.SLEEP && trgItem != null && trgItem.Type == Item.Types.SANCTUARY)
				{
					foreach (var item in Sanctuary.AllSanctuaries)
					{
						if (item.ItemID == itemID)
						{
							UnityEngine.Vector3 targetPosition = item.CachedTransform.position;
							clampObjectPosition(ref targetPosition);

							targetPosition.y = player.position.y;
							var angle = Useful.GetAngleBetweenTwoObjects(player, targetPosition);
							Useful.SetRotationZ(QuestIndicator.ArrowIndicator.cachedTransform, -angle);
							QuestIndicator.Rotate(angle, ArrowIndicatorsRadius);

							if (curQuestIndicatorItemID != itemID)
							{
								Item iconItem = ShopsManager.S.GetAnyShopItem(itemID);
								UI.LoadDynamicTexture(QuestIndicator.DynamicTexture, "/Items/" + iconItem.IconName);
								QuestIndicator.Circle.color = UIColors.Instance.QuestIndicatorColor;
								QuestIndicator.DynamicTexture.shader = defaultQuestIndicatorTextureShader;
								QuestIndicator.DynamicTexture.color = UnityEngine.Color.white;

								curQuestIndicatorItemID = activeTask.TargetID;
							}

							bShow = true;
							break;
						}
					}
				}
				else if (trgItem != null && trgItem.Type == Item.Types.SIMPLE_CONSTRUCTION)
				{
					foreach (var item in SimpleConstruction.AllSimpleConstructions)
					{
						// Only constructions with a positive activation time are eligible. They
						// must also be not yet activated, not occupied by the player, and of the
						// target item type.
						if (item.ActivationTime > 0.0f && !item.IsActivated && !item.HasPlayerInside && item.ItemID == itemID)
						{
							UnityEngine.Vector3 targetPosition = item.CachedTransform.position;
							clampObjectPosition(ref targetPosition);

							targetPosition.y = player.position.y;
							var angle = Useful.GetAngleBetweenTwoObjects(player, targetPosition);
							Useful.SetRotationZ(QuestIndicator.ArrowIndicator.cachedTransform, -angle);
							QuestIndicator.Rotate(angle, ArrowIndicatorsRadius);

							if (curQuestIndicatorItemID != itemID)
							{
								Item iconItem = ShopsManager.S.GetAnyShopItem(itemID);
								UI.LoadDynamicTexture(QuestIndicator.DynamicTexture, "/Items/" + iconItem.IconName);
								QuestIndicator.Circle.color = UIColors.Instance.QuestIndicatorColor;
								QuestIndicator.DynamicTexture.shader = defaultQuestIndicatorTextureShader;
								QuestIndicator.DynamicTexture.color = UnityEngine.Color.white;

								curQuestIndicatorItemID = activeTask.TargetID;
							}

							bShow = true;
							break;
						}
					}
				}

				// A matching construction placeholder is the fallback when no sanctuary or
				// construction was found. The fallback is skipped if the placeholder arrow is
				// already showing this same item, which avoids two arrows for one target.
				if (!bShow && (!bShowPlaceholderArrow || curPlaceholderIconID != itemID))
				{
					var allPlaceholders = ConstructionPlaceholderTrigger.AllPlaceholders;
					for (int i = 0; i < allPlaceholders.Count; i++)
					{
						var placeholder = allPlaceholders[i];
						// The recipe is looked up by the placeholder's RecipeID. A placeholder
						// counts when that recipe produces the task's target item and its label is
						// not already on screen.
						RecipeData recipe = RecipesManager.S[placeholder.Placeholder.RecipeID];

						if (recipe.ResultingItemID == itemID && !placeholder.IsLabelVisible())
						{
							UnityEngine.Vector3 targetPosition = placeholder.CachedTransform.position;
							clampObjectPosition(ref targetPosition);

							targetPosition.y = player.position.y;
							var angle = Useful.GetAngleBetweenTwoObjects(player, targetPosition);
							Useful.SetRotationZ(QuestIndicator.ArrowIndicator.cachedTransform, -angle);
							QuestIndicator.Rotate(angle, ArrowIndicatorsRadius);

							if (curQuestIndicatorItemID != itemID)
							{
								Item iconItem = ShopsManager.S.GetAnyShopItem(itemID);
								UI.LoadDynamicTexture(QuestIndicator.DynamicTexture, "/Items/" + iconItem.IconName);
								QuestIndicator.Circle.color = UIColors.Instance.QuestIndicatorColor;
								// Here the quest arrow copies the placeholder arrow's shader and
								// colour, so it looks like a placeholder indicator rather than the
								// default white quest style.
								QuestIndicator.DynamicTexture.shader = PlaceholderIndicator.DynamicTexture.shader;
								QuestIndicator.DynamicTexture.color = PlaceholderIndicator.DynamicTexture.color;
								curQuestIndicatorItemID = itemID;
							}

							bShow = true;
							break;
						}
					}
				}
			}
			else if (activeTask.Type == TaskTypes.REACH_ZONE)
			{
				// REACH_ZONE uses TargetID as a zone ID. The arrow stays hidden when the zone is
				// missing or the player has already entered it.
				QuestZoneTrigger zone = QuestZoneTrigger.GetZone(activeTask.TargetID);
				if (zone != null)
				{
					bShow = !QuestZoneTrigger.HasPlayerEnteredZone(zone.ID);
					if (bShow)
					{
						UnityEngine.Vector3 targetPosition = zone.CachedTransform.position;
						clampObjectPosition(ref targetPosition);

						targetPosition.y = player.position.y;
						var angle = Useful.GetAngleBetweenTwoObjects(player, targetPosition);
						Useful.SetRotationZ(QuestIndicator.ArrowIndicator.cachedTransform, -angle);
						QuestIndicator.Rotate(angle, ArrowIndicatorsRadius);

						if (curQuestIndicatorItemID != -13)
						{
							UI.LoadDynamicTexture(QuestIndicator.DynamicTexture, "/Info/" + "QuestIcon");
							QuestIndicator.Circle.color = UIColors.Instance.QuestIndicatorColor;
							QuestIndicator.DynamicTexture.shader = defaultQuestIndicatorTextureShader;
							QuestIndicator.DynamicTexture.color = UnityEngine.Color.white;
							curQuestIndicatorItemID = -13;
						}
					}
				}
			}
			else if (activeTask.Type == TaskTypes.TAKE_ARTIFACT && !activeTask.IsIndicationForbidden)
			{
				// MarkeredItems is shared with SpawnRandomizerServer and is pruned in place here.
				// Destroyed transforms compare equal to null under Unity's object equality.
				BetterList<UnityEngine.Transform> goTransforms = SpawnRandomizerServer.MarkeredItems;
				if (goTransforms.size > 0)
				{
					UnityEngine.Vector3 playerPos = player.position;
					// Destroyed entries at the head are dropped first, so index 0 can seed the
					// nearest-item search with a live transform.
					while (goTransforms.size > 0 && goTransforms[0] == null)
						goTransforms.RemoveAt(0);
					if (goTransforms.size > 0)
					{
						UnityEngine.Transform itemTransform = SpawnRandomizerServer.MarkeredItems[0];
						float minDist = float.MaxValue;
						UnityEngine.Vector3 nearestPosition = UnityEngine.Vector3.zero;

						nearestPosition = itemTransform.position;
						minDist = (playerPos - itemTransform.position).sqrMagnitude;

						// The scan starts at 1 because index 0 seeded minDist. A destroyed entry
						// is removed and i is decremented, so the element shifted into slot i is
						// still examined.
						for (int i = 1; i < goTransforms.size; ++i)
						{
							itemTransform = goTransforms[i];
							if (itemTransform != null)
							{
								float dist = (playerPos - itemTransform.position).sqrMagnitude;
								if (dist < minDist)
								{
									nearestPosition = itemTransform.position;
									minDist = (playerPos - itemTransform.position).sqrMagnitude;
								}
							}
							else
							{
								goTransforms.RemoveAt(i);
								--i;
							}
						}

						clampObjectPosition(ref nearestPosition);

						nearestPosition.y = player.position.y;
						var angle = Useful.GetAngleBetweenTwoObjects(player, nearestPosition);
						Useful.SetRotationZ(QuestIndicator.ArrowIndicator.cachedTransform, -angle);
						QuestIndicator.Rotate(angle, ArrowIndicatorsRadius);

						if (curQuestIndicatorItemID != activeTask.TargetID)
						{
							// The icon comes from shop items first and falls back to artifact
							// descriptions when the shop has no such ID.
							Item iconItem = ShopsManager.S.GetAnyShopItem(activeTask.TargetID);
							if (iconItem == null) {
								iconItem = ArtifactsDescriptions.S.GetItemByID(activeTask.TargetID);
							}
							UI.LoadDynamicTexture(QuestIndicator.DynamicTexture, "/Items/" + iconItem.IconName);
							QuestIndicator.Circle.color = UIColors.Instance.QuestIndicatorColor;
							QuestIndicator.DynamicTexture.shader = defaultQuestIndicatorTextureShader;
							QuestIndicator.DynamicTexture.color = UnityEngine.Color.white;

							curQuestIndicatorItemID = activeTask.TargetID;
						}
						bShow = true;
					}
				}
			}
		}

		// Both visibility flags are written on every refresh, so a hidden arrow really turns off.
		QuestIndicator.Visible = bShow;
		PlaceholderIndicator.Visible = bShowPlaceholderArrow;

		// Layout rule: a lone arrow is centred at x = 0. When both show, the quest arrow sits at
		// -ArrowIndicatorsXOffset and the placeholder arrow at +ArrowIndicatorsXOffset.
		if (bShow && !bShowPlaceholderArrow)
		{
			Useful.RepositionX(QuestIndicator.CachedTransform, 0.0f, true);
		}
		else if (bShowPlaceholderArrow && !bShow)
		{
			Useful.RepositionX(PlaceholderIndicator.CachedTransform, 0.0f, true);
		}
		else if (bShow && bShowPlaceholderArrow)
		{
			Useful.RepositionX(QuestIndicator.CachedTransform, -ArrowIndicatorsXOffset, true);
			Useful.RepositionX(PlaceholderIndicator.CachedTransform, ArrowIndicatorsXOffset, true);
		}

		nextArrowIndicatorsUpdateTime = UnityEngine.Time.time + 0.1f;
	}

	/// <summary>
	/// Rewrites objectPosition in place so the arrow leads to a zone passage when the target lies
	/// on a different map section than the player. Maps are numbered by
	/// MiniMapWindow.GetCurrentMapData, with -1 meaning no map was found for the player.
	/// </summary>
	private void clampObjectPosition (ref UnityEngine.Vector3 objectPosition)
	{
		// On a SECONDARY map, several indexed passage markers link consecutive map sections.
		// Otherwise at most one marker, ZonesPassageMarker.Instance, is used.
		bool bSecondaryMap = Useful.GetCurrentMapType() == MapTypes.SECONDARY;
		UnityEngine.Vector3 playerPosition = FPSPlayer.Instance.CachedTransform.position;

		// Check whether item is located on a map different from player's map
		if (bSecondaryMap)
		{
			int playerMapIndex = -1, objectMapIndex = -1;

			MiniMapWindow.GetCurrentMapData(objectPosition, out objectMapIndex);
			MiniMapWindow.GetCurrentMapData(playerPosition, out playerMapIndex);

			if (playerMapIndex != -1 && playerMapIndex != objectMapIndex)
			{
				// The passage index sits between two map indices. Moving toward a lower map uses
				// playerIndex - 1, and moving toward a higher map uses playerIndex. For example,
				// player 2 and object 0 give passage 1, while player 0 and object 2 give passage
				// 0.
				int criticalZonePassageIdx = playerMapIndex > objectMapIndex ? playerMapIndex - 1 : playerMapIndex;
				var criticalZonePassage = ZonesPassageMarker.GetMarkerByIndex(criticalZonePassageIdx);
				if (criticalZonePassage != null)
				{
					float sqrDistance = (playerPosition - criticalZonePassage.CachedTransform.position).sqrMagnitude;
					// The value 400 is 20 squared, so the comparison needs no square root. When
					// the player is within 20 units of the first passage, a target two or more
					// maps away is pointed at the next passage along instead.
					if (sqrDistance > 400.0f)
					{
						// If distance from player to critical zone passage is more then 20 units, mark critical zone passage
						objectPosition = criticalZonePassage.CachedTransform.position;
					}
					else if (UnityEngine.Mathf.Abs(playerMapIndex - objectMapIndex) > 1)
					{
						// If any artifact is 2 zones away - mark secondary zone passage
						criticalZonePassageIdx = playerMapIndex > objectMapIndex ? criticalZonePassageIdx - 1 : criticalZonePassageIdx + 1;
						// Without a second marker the arrow keeps its target.
						criticalZonePassage = ZonesPassageMarker.GetMarkerByIndex(criticalZonePassageIdx);

						// A missing second marker yields 0, which fails the > 400 test and leaves
						// objectPosition unchanged.
						sqrDistance = criticalZonePassage != null ? (playerPosition - criticalZonePassage.CachedTransform.position).sqrMagnitude : 0.0f;
						if (sqrDistance > 400.0f)
						{
							// If distance from player to critical zone passage is more then 20 units, mark critical zone passage
							objectPosition = criticalZonePassage.CachedTransform.position;
						}
					}
				}
			}
		}
		else if (ZonesPassageMarker.Instance != null)
		{
			float sqrDistance = (playerPosition - ZonesPassageMarker.Instance.CachedTransform.position).sqrMagnitude;
			// The value 100 is 10 squared. Within 10 units of the single passage marker the target
			// is never redirected. Beyond that it is redirected only when the player's map is
			// known and differs from the object's.
			if (sqrDistance >= 100.0f) // if player is marking passage and is far away we may need to clamp quest indicator
			{
				int playerMapIndex = -1, objectMapIndex = -1;
				MiniMapWindow.GetCurrentMapData(playerPosition, out playerMapIndex);
				MiniMapWindow.GetCurrentMapData(objectPosition, out objectMapIndex);

				if (playerMapIndex != -1 && playerMapIndex != objectMapIndex)
				{
					objectPosition = ZonesPassageMarker.Instance.CachedTransform.position;
				}
			}
		}
	}

	/// <summary>
	/// Projects a world point through the player's camera onto the HUD, taking into account that
	/// the camera image is shown on a textured mesh viewed by G.S.ViewPortCamera. Returns false,
	/// with x and y still 0 from the initialisation below, when the point lies outside either field
	/// of view. Otherwise it returns UI coordinates clamped to a centre ± radius box.
	/// </summary>
	public bool GetScreenCordinates (UnityEngine.Vector3 targetPosition, UnityEngine.Vector2 center, UnityEngine.Vector2 radius,
										out float x, out float y)
	{
		UnityEngine.Camera viewPortCamera = G.S.ViewPortCamera;
		UnityEngine.MeshRenderer renderer = G.S.ViewRenderedTextureMeshRenderer;

		UnityEngine.Vector3 rendererSize = renderer.bounds.size;
		UnityEngine.Vector3 rendererScale = renderer.transform.localScale;

		x = 0f;
		y = 0f;

		// The mesh's bounds size is multiplied by its local scale before being compared with the
		// viewport camera's orthographic height.
		rendererSize.y *= rendererScale.y;
		rendererSize.x *= rendererScale.x;

		//HorizFOV = 2*atan (aspect * (height / 2) / distance)
		//VertFOV = 2*atan ((dim.width / 2) / distance)

		UnityEngine.Camera mainCamera = FPSPlayer.Instance.mainCamera;
		UnityEngine.Transform mainCamTransform = FPSPlayer.Instance.mainCamTransform;
		// In camera-local space, +z is forward, x is right and y is up, so Atan2 of x or y over z
		// gives the horizontal or vertical angle off the view axis.
		UnityEngine.Vector3 localTarget = mainCamTransform.InverseTransformPoint(targetPosition);

		// fieldOfView is vertical.
		float halfFOV = (mainCamera.fieldOfView * UnityEngine.Mathf.Deg2Rad) / 2.0f;
		// The visible vertical half-angle is narrowed or widened by the ratio of the viewport
		// height (2 × orthographicSize) to the mesh height. If the mesh fills the viewport
		// exactly, the ratio is 1 and vert equals half the camera FOV.
		float vert = UnityEngine.Mathf.Atan(UnityEngine.Mathf.Tan(halfFOV) * (viewPortCamera.orthographicSize * 2.0f / rendererSize.y));
		// The horizontal half-angle comes from the vertical one: tan(horz) = tan(vert) × aspect.
		float horz = UnityEngine.Mathf.Atan(UnityEngine.Mathf.Tan(vert) * (viewPortCamera.aspect));

		float azimuth = UnityEngine.Mathf.Atan2(localTarget.x, localTarget.z);
		float azimuthAbs = UnityEngine.Mathf.Abs(azimuth);

		if (azimuthAbs > horz) // If its out of HFov display arrow with opasity
		{
			return false;
		}
		// Taking tan(angle) / tan(halfFOV) maps the view edge to ±1, which is the
		// perspective-correct screen fraction. It is then scaled by half the UI root's active
		// width around center.x.
		x = UnityEngine.Mathf.Clamp((UnityEngine.Mathf.Tan(azimuth) / UnityEngine.Mathf.Tan(horz)), -1f, 1f);
		x = center.x + x * UIRoot.Root.activeWidth * 0.5f;

		float elevation = UnityEngine.Mathf.Atan2(localTarget.y, localTarget.z);
		float elevationAbs = UnityEngine.Mathf.Abs(elevation);

		if (elevationAbs > vert) //If its out of VFov display arrow with opasity
		{
			return false;
		}
		y = UnityEngine.Mathf.Clamp((UnityEngine.Mathf.Tan(elevation) / UnityEngine.Mathf.Tan(vert)), -1f, 1f);

		if (azimuthAbs <= horz)
		{
			y = center.y + y * UIRoot.Root.activeHeight * 0.5f;
		}
		else
		{
			return false;
		}
		// The final position is kept inside the ellipse-bounding box center ± radius, so
		// indicators stay within their panel area.
		x = UnityEngine.Mathf.Min(UnityEngine.Mathf.Max(x, center.x - radius.x), center.x + radius.x);
		y = UnityEngine.Mathf.Min(UnityEngine.Mathf.Max(y, center.y - radius.y), center.y + radius.y);

		return true;
	}

	/// <summary>
	/// index counts indicators used so far in the current pass. Pooled sprites below
	/// constructionIndicatorsList.size are reused and made visible, and past the pool a new sprite
	/// is created and appended. index advances only when an indicator was actually placed.
	/// </summary>
	private void showConstructionIndicator (ConstructionData data, ref int index)
	{
		float x, y;
		// Aiming one unit above the construction's pivot places the marker slightly over the
		// object. Off-screen constructions get no indicator at all.
		bool bOnScreen = GetScreenCordinates(data.Trans.position + UnityEngine.Vector3.up, ConstructionIndicatorsCenterPoint, constructionIndicatorsCircleRadius, out x, out y);
		if (!bOnScreen)
		{
			return;
		}

		UISprite constructionIndicator = null;
		if (index < constructionIndicatorsList.size)
		{
			constructionIndicator = constructionIndicatorsList.buffer[index];
			constructionIndicator.Visible = true;
		}
		else
		{
			constructionIndicator = UI.AddUIObject<UISprite>(ConstructionIndicatorsPanel.cachedGameObject, ConstructionIndicatorPrefab);
			constructionIndicatorsList.Add(constructionIndicator);
		}

		// Size fades with squared distance. For example, with min 100, max 400 and distance 250,
		// the result is 1 - 0.5 = 0.5, plus 0.1 gives 0.6. The Abs makes distances below the
		// minimum shrink too, and results past the maximum clamp to 0.
		float weakeningCoefficient = 1.0f - UnityEngine.Mathf.Abs((data.SquareDistanceToPlayer - sqrConstructionIndicatorMinDistance) / (sqrConstructionIndicatorMaxDistance - sqrConstructionIndicatorMinDistance));
		weakeningCoefficient = UnityEngine.Mathf.Clamp01(UnityEngine.Mathf.Min(weakeningCoefficient + 0.1f, 1.0f));

		constructionIndicator.width = UnityEngine.Mathf.RoundToInt(DefaultConstructionIndicatorWidth * weakeningCoefficient);
		constructionIndicator.height = UnityEngine.Mathf.RoundToInt(DefaultConstructionIndicatorHeight * weakeningCoefficient);

		// Active constructions get their own arrow colour at full opacity. Inactive ones are white
		// at half opacity.
		UnityEngine.Color color = data.IsActive ? data.GetArrowColor() : UnityEngine.Color.white;
		color.a = data.IsActive ? 1.0f : 0.5f;

		// The construction type's integer value selects the sprite's Phase.
		constructionIndicator.Phase = (int) data.Type;
		constructionIndicator.color = color;

		Useful.RepositionXY(constructionIndicator.cachedTransform, x, y, false);

		++index;
	}

	public void ShowRangedMobIndicator (UnityEngine.Transform mob)
	{
		// rangedMobsMap guarantees at most one ranged indicator per mob transform.
		if (rangedMobsMap.Contains(mob))
		{
			return;
		}

		UISprite rangedMobIndicator = getRangedMobIndicator();
		rangedMobIndicator.alpha = 1.0f;

		// Ranged indicators are tracked in rangedMobIndicatorsList rather than by index, so
		// showMobIndicator neither reads nor advances this dummy counter.
		int dummyIndex = 0;
		showMobIndicator(rangedMobIndicator, mob, MobState.Attacking, 0.0f, true, ref dummyIndex);

		rangedMobIndicatorsList.Add(new RangedMobData(rangedMobIndicator, mob));
		rangedMobsMap.Add(mob);
	}

	/// <summary>
	/// Places a mob direction marker on a circle around MobIndicatorsCenterPoint. Standard markers
	/// are pooled by index in mobIndicatorsList and come from the caller's sprite only when
	/// bRangedIndicator is true.
	/// </summary>
	private void showMobIndicator (UISprite mobIndicator, UnityEngine.Transform mob, MobState mobState, float squareDistance, bool bRangedIndicator, ref int index)
	{
		float dirAngle = Useful.GetAngleBetweenTwoObjects(FPSPlayer.Instance.CachedTransform, mob.position);
		float fov = FPSPlayer.Instance.mainCamera.fieldOfView;

		// dirAngle is compared in degrees against ±fieldOfView. A standard marker is skipped while
		// the mob lies within that cone, because it is then considered in view. Ranged markers are
		// always drawn.
		bool bIsStandartIndicatorVisible = dirAngle >= -fov && dirAngle <= fov;
		if (bIsStandartIndicatorVisible && !bRangedIndicator)
		{
			return;
		}

		if (!bRangedIndicator)
		{
			// Idle or undefined mobs get no standard marker and do not consume a pool slot.
			if (mobState == MobState.Idle || mobState == MobState.Undefined)
			{
				return;
			}

			if (index < mobIndicatorsList.size)
			{
				mobIndicator = mobIndicatorsList.buffer[index];
				mobIndicator.Visible = true;
			}
			else
			{
				mobIndicator = UI.AddUIObject<UISprite>(MobIndicatorsPanel.cachedGameObject, MobIndicatorPrefab);
				mobIndicatorsList.Add(mobIndicator);
			}
		}

		float radiusDelta = 0.0f;
		if (bRangedIndicator)
		{
			// A ranged marker switches style by visibility. In view it uses phase 1, white, and
			// VisibleRangedMobsRadiusDelta. Out of view it uses phase 0, the attacking colour, and
			// InvisibleRangedMobsRadiusDelta.
			mobIndicator.Phase = bIsStandartIndicatorVisible ? 1 : 0;
			mobIndicator.color = bIsStandartIndicatorVisible ? UnityEngine.Color.white : UIColors.Instance.AttackingMobStateIndicatorColor;
			radiusDelta = bIsStandartIndicatorVisible ? VisibleRangedMobsRadiusDelta : InvisibleRangedMobsRadiusDelta;
		}
		else
		{
			// States other than Angry, Attacking or LookingForPlayer keep the colour white.
			UnityEngine.Color color = UnityEngine.Color.white;
			switch (mobState)
			{
				case MobState.Angry:
					color = UIColors.Instance.AngryMobStateIndicatorColor;
					break;
				case MobState.Attacking:
					color = UIColors.Instance.AttackingMobStateIndicatorColor;
					break;
				case MobState.LookingForPlayer:
					color = UIColors.Instance.SearchingForPlayerMobStateIndicatorColor;
					break;
			}

			// Alpha falls linearly with squared distance. For example, with min 25, max 225 and
			// distance 125, alpha is 1 - 100/200 = 0.5.
			float weakeningCoefficient = 1.0f - ((squareDistance - sqrMobIndicatorMinDistance) / (sqrMobIndicatorMaxDistance - sqrMobIndicatorMinDistance));
			color.a = weakeningCoefficient;

			mobIndicator.color = color;
		}

		// adeg = 180 - dirAngle, so a mob straight ahead (0) gives sin 0 and cos -1, putting the
		// marker at the top of the circle (center.y + r). A mob at 90 gives sin 1 and cos 0, which
		// is the right side.
		float adeg = 180.0f - dirAngle;
		float newx = MobIndicatorsCenterPoint.x + (mobIndicatorsCircleRadius + radiusDelta) * UnityEngine.Mathf.Sin(adeg * UnityEngine.Mathf.Deg2Rad);
		float newy = MobIndicatorsCenterPoint.y - (mobIndicatorsCircleRadius + radiusDelta) * UnityEngine.Mathf.Cos(adeg * UnityEngine.Mathf.Deg2Rad);

		UI.RepositionXY(mobIndicator, newx, newy, true);
		// Adding 180 turns the sprite to face along the radius toward the mob's side of the
		// circle.
		Useful.SetRotationZ(mobIndicator.cachedTransform, adeg + 180);

		if (!bRangedIndicator)
		{
			++index;
		}
	}

	/// <summary>
	/// Reuses a sprite from cachedRangedMobIndicatorsList when one is available and creates one
	/// under MobIndicatorsPanel otherwise. The caller resets its alpha.
	/// </summary>
	private UISprite getRangedMobIndicator ()
	{
		UISprite rangedMobIndicator = null;
		if (cachedRangedMobIndicatorsList.size > 0)
		{
			rangedMobIndicator = cachedRangedMobIndicatorsList.Pop();
			rangedMobIndicator.Visible = true;
		}
		else
		{
			rangedMobIndicator = UI.AddUIObject<UISprite>(MobIndicatorsPanel.cachedGameObject, RangedMobIndicatorPrefab);
		}

		return rangedMobIndicator;
	}

	private void updateAnomalyIndicators ()
	{
		// Every currently shown artifact indicator starts as a removal candidate. Artifacts still
		// reacting are taken off the set, and whatever remains is stopped afterwards.
		tempArtifactIndicatorsSet.Clear();

		foreach (var item in artifactIndicatorsMap)
		{
			tempArtifactIndicatorsSet.Add(item.Value);
		}

		// Only inventory slots 40 through 46 are scanned. Artifacts elsewhere, or with a reaction
		// state of 0 or less, lose their indicator.
		for (int i = 40; i < 47; ++i)
		{
			Item slotItem = GameClient.player.InventorySlots.GetItemForSlot(i);
			if (slotItem != null && slotItem.Type == Item.Types.ARTIFACT)
			{
				ArtifactItem artifact = (ArtifactItem)slotItem;
				if (artifact.CurrentReactionState > 0.0f)
				{
					var indicatorButton = indicateAnomaly(artifact);

					// A null result from indicateAnomaly removes nothing from the candidate set.
					if (indicatorButton != null)
					{
						tempArtifactIndicatorsSet.Remove(indicatorButton);
					}
				}
			}
		}

		foreach (var item in tempArtifactIndicatorsSet)
		{
			stopAnomalyIndication(item.Artifact);
		}
	}

	/// <summary>
	/// Walks the active clicker notifications and fades each one. The list is shrunk in place,
	/// which is why i is decremented after every removal.
	/// </summary>
	private void updateClickerNotifications ()
	{
		bool bCacheNotifications = false;
		for (int i = 0; i < clickerNotificationsList.size; ++i)
		{
			UIDebuffButton button = clickerNotificationsList.buffer[i];
			float timeFromStart = UnityEngine.Time.time - button.ClickerSoundStartTime;

			// A full ClickerSoundPeriod without a new click ends the notification; until then alpha
			// fades linearly over the period.
			if (timeFromStart >= button.ClickerSoundPeriod)
			{
				button.MobController = null;
				// Alpha is restored to 1 before hiding, because the same debuff button may be
				// handed to another notification later.
				button.Alpha = 1.0f;
				button.Visible = false;
				DebuffsGroup.Reposition(true);
				bCacheNotifications = true;

				clickerNotificationsList.RemoveAt(i);
				--i;
			}
			else
			{
				button.Alpha = 1.0f - (timeFromStart / button.ClickerSoundPeriod);
			}
		}

		// The shared availability callback runs at most once per call, after all expired buttons
		// have been freed.
		if (bCacheNotifications)
		{
			onDebuffControlBecameAvailable();
		}
	}

	private void updateEnemyAlertNotifications ()
	{
		// Mob state counts from both AI and BetterAI are summed. Attacking takes precedence, so
		// searching is reported only when no mob is attacking.
		bool bIsAnyMonsterFollowing = (AI.MobStatesCounter[(int)MobState.Attacking] + BetterAI.MobStatesCounter[(int)MobState.Attacking]) > 0;
		bool bIsAnyMonsterSearching = bIsAnyMonsterFollowing ? false :
									(AI.MobStatesCounter[(int)MobState.LookingForPlayer] + BetterAI.MobStatesCounter[(int)MobState.LookingForPlayer]) > 0;

		if (bIsAnyMonsterFollowing || bIsAnyMonsterSearching)
		{
			// The alert claims the first hidden debuff button. If every button is visible, the
			// notificator stays null and the claim is retried on the next call.
			if (enemyAlertNotificator == null)
			{
				for (int i = 0; i < debuffButtonsList.size; ++i)
				{
					UIDebuffButton button = debuffButtonsList.buffer[i];
					if (!button.Visible)
					{
						enemyAlertNotificator = button;
						enemyAlertNotificator.Count = 1;
						enemyAlertNotificator.SetCustomTexture("MonsterAlertIndicator");
						enemyAlertNotificator.Visible = true;
						DebuffsGroup.Reposition(true);
						break;
					}
				}
			}

			if (enemyAlertNotificator != null)
			{
				// Alpha is 1 when a mob is attacking and 0.5 while mobs are only searching.
				enemyAlertNotificator.Alpha = bIsAnyMonsterFollowing ? 1.0f : 0.5f;
			}
		}
		else
		{
			if (enemyAlertNotificator != null)
			{
				// Alpha is reset to 1 before the button is released, so the next user of the
				// button does not inherit the dimmed look.
				enemyAlertNotificator.Alpha = 1.0f;
				enemyAlertNotificator.Visible = false;
				enemyAlertNotificator = null;
				onDebuffControlBecameAvailable();
				DebuffsGroup.Reposition(true);
			}
		}
	}

	private void updateRadiationShelterNotifications ()
	{
		// Any modifier other than exactly 1.0 counts as active protection. The check is an exact
		// float comparison.
		bool bNotifyPlayerAboutProtection = GameClient.player.PlayerData.RadiationModificator != 1.0f;
		if (bNotifyPlayerAboutProtection)
		{
			// As with the enemy alert, the first hidden debuff button is claimed, and the claim is
			// retried on later calls if none is free.
			if (radiationShelterNotificator == null)
			{
				for (int i = 0; i < debuffButtonsList.size; ++i)
				{
					UIDebuffButton button = debuffButtonsList.buffer[i];
					if (!button.Visible)
					{
						radiationShelterNotificator = button;
						radiationShelterNotificator.Count = 1;
						radiationShelterNotificator.SetCustomBuffTexture("virusProtection");
						radiationShelterNotificator.Visible = true;
						DebuffsGroup.Reposition(true);
						break;
					}
				}
			}
		}
		else
		{
			if (radiationShelterNotificator != null)
			{
				radiationShelterNotificator.Visible = false;
				radiationShelterNotificator = null;
				onDebuffControlBecameAvailable();
				DebuffsGroup.Reposition(true);
			}
		}
	}

	private void checkRecipes ()
	{
		// A positive nextRecipesCheckTime in the future throttles the check. The check is also
		// skipped while QTE, crafting or placement controllers exist.
		if ((nextRecipesCheckTime > 0.0f && UnityEngine.Time.time < nextRecipesCheckTime) ||
			QTEController.Instance != null || CraftController.Instance != null || PlaceholderPlacementController.Instance != null)
		{
			return;
		}

		float nextCheckDelay = 0.0f;
		bool bRecipeFound = false;

		// Favourite recipes are tried first, and all recipes only if no favourite produced a
		// shortcut. The first recipe found stops the search.
		foreach (int recipeID in GameClient.player.PlayerData.FavouriteRecipeIDs)
		{
			bRecipeFound = checkRecipe(RecipesManager.S[recipeID]);

			if (bRecipeFound)
			{
				nextCheckDelay = 5.0f;
				break;
			}
		}

		if (!bRecipeFound)
		{
			foreach (var item in RecipesManager.S.RecipesMap)
			{
				bRecipeFound = checkRecipe(item.Value);

				if (bRecipeFound)
				{
					nextCheckDelay = 5.0f;
					break;
				}
			}
		}

		// After a shortcut is shown, the next check waits 5 s. Otherwise the delay is 0 and the
		// check runs again on the next call.
		nextRecipesCheckTime = UnityEngine.Time.time + nextCheckDelay;
	}

	/// <summary>
	/// Returns true only when it has just shown a new craft shortcut. It keeps the player's
	/// reported-recipes record in step with whether crafting is currently possible, so each recipe
	/// is announced once per period of availability.
	/// </summary>
	private bool checkRecipe (RecipeData recipe)
	{
		// A recipe passes this gate if the player can access it or has marked it as a favourite.
		if (!GameClient.player.CanPlayerAccessRecipe(recipe) && !GameClient.player.PlayerData.IsRecipeBeingFavourite(recipe.ID))
		{
			return false;
		}

		// Check that recipe can be shown in story mode
		if (!GameClient.player.PlayerData.IsTutorialOver &&
			GlobalPlayerData.S.CurrentGameMode == GameModes.STORY &&
			recipe.ID != GameSettings.S.RecipeShortcutAlwaysShownInTutorial)
		{
			int requiredTutorialQuestID = -1;
			// During an unfinished story-mode tutorial, a recipe other than the always-shown one
			// is hidden unless it maps to a tutorial quest and that quest is active.
			if (!GameSettings.S.TutorialQuestsNeededToUnblockShortcutsMap.TryGetValue(recipe.ID, out requiredTutorialQuestID) ||
				!GameClient.player.PlayerData.IsQuestActive(requiredTutorialQuestID))
			{
				return false;
			}
		}

		Item result = ShopsManager.S.GetAnyShopItem(recipe.ResultingItemID);

		if (result == null) {
			result = ArtifactsDescriptions.S.GetItemByID(recipe.ResultingItemID);
		}

		// The resulting item must exist in the shop or in the artifacts list, must have ShopInfo,
		// and must not require a level above the player's.
		if (result == null || result.ShopInfo == null || result.ShopInfo.RequiredLevel > GameClient.player.PlayerData.Level)
		{
			return false;
		}

		bool bRequiresCollectibles = false;
		bool bIsCloseToConstruction = GameClient.player.IsPlayerNearRequiredConstruction(recipe);
		// Crafting counts as possible only near the required construction. The collectibles check
		// is evaluated only in that case, because && short-circuits.
		bool bIsCraftingPossible = bIsCloseToConstruction && GameClient.player.DoesPlayerHaveEnoughCollectiblesForPurchase(result, recipe, out bRequiresCollectibles);

		bool bRecipeWasAvailableBeforeCheck = GameClient.player.PlayerData.WasAvailableRecipeReported(recipe.ID);

		// A new shortcut needs a recipe not already reported and crafting to be possible. Its type
		// must also match the nearby construction, unless that type is UNSET.
		if (!bRecipeWasAvailableBeforeCheck && bIsCraftingPossible && (nearbyConstructionType == RecipeData.Types.UNSET || recipe.Type == nearbyConstructionType))
		{
			for (int i = 0; i < craftShortcutButtons.size; ++i)
			{
				UICraftShortcutButton button = craftShortcutButtons.buffer[i];
				// A visible ordinary shortcut for the same resulting item blocks a duplicate. The
				// recipe stays unreported, so it is tried again on later checks.
				if ((button.Visible) && button.SpecialType == UICraftShortcutButton.SpecialTypes.NONE && button.CurrentRecipe.ResultingItemID == recipe.ResultingItemID)
				{
					return false;
				}
			}

			ShowCraftShortcutButton(recipe, result, 8.0f, false);

			GameClient.player.PlayerData.RegisterAvailableRecipeReport(recipe.ID);
			return true;
		}
		else if (bRecipeWasAvailableBeforeCheck && !bIsCraftingPossible)
		{
			GameClient.player.PlayerData.RemoveAvailableRecipeReport(recipe.ID);
			return false;
		}

		return false;
	}

	/// <summary>
	/// Shows shortcut buttons for items being crafted, followed by placeholders whose construction
	/// is in progress and not paused. The first false return from ShowCraftShortcutButton ends the
	/// whole method, so remaining entries in both loops are skipped.
	/// </summary>
	private void showEntitiesBeingCrafted ()
	{
		foreach (var item in GameClient.player.CraftedItemsMap)
		{
			for (int idx = 0; idx < item.Value.size; ++idx)
			{
				CraftedItemData craftedItem = item.Value.buffer[idx];
				if (!ShowCraftShortcutButton(craftedItem.RecipeID, craftedItem.ItemID, 0.0f, false))
				{
					return;
				}
			}
		}

		var allPlaceholders = ConstructionPlaceholderTrigger.AllPlaceholders;
		for (int i = 0; i < allPlaceholders.Count; ++i)
		{
			ConstructionPlaceholder placeholder = allPlaceholders[i].Placeholder;
			if (placeholder.IsConstructionInProgress() && !placeholder.IsCraftPaused)
			{
				if (!ShowCraftShortcutButton(placeholder.RecipeID, placeholder.ItemID, 0.0f, false))
				{
					return;
				}
			}
		}
	}
}
