/*
 * HUD partial that runs the crafting shortcut buttons, the campfire and construction ingredient
 * buttons, and the on-screen message label. Shortcut buttons come from a fixed pool,
 * craftShortcutButtons, where a hidden button counts as free. ShowCraftShortcutButton fills a free
 * slot, and updateNearbyConstructionShortcuts clears or pins buttons whenever the player comes
 * near or leaves a crafting station. A removed shortcut can be handed to
 * StartVanishingCraftShortcutAnimation, which flies a copy from a second pool toward
 * RecipesTarget; updateVanishingCraftShortcuts moves that copy on each call. processMessage routes
 * task messages into MessageLabel and sets messageHideTime, and the last methods handle the
 * inventory button and the mini-map window.
 */
using NSPopUp ;
using SCPopUp ;
using Shared ;
using System ;
using System.Collections.Generic ;
using UnityEngine ;
using Object = UnityEngine.Object ;

public partial class HUD : CachedMonoBehaviour
{
	#region Public methods
	public bool ShowCraftShortcutButton ( int recipeID , int itemID , float visibilityTime , bool bPreventVanishing = false )
	{
		// Looks the recipe up by ID. The item is tried in the shops first and then in the artifact
		// descriptions, so an ID that appears in both resolves to the shop item.
		RecipeData recipe	= RecipesManager.S[ recipeID ] ;
		Item item			= ShopsManager.S.GetAnyShopItem( itemID ) ;
		if ( item == null )
			item = ArtifactsDescriptions.S.GetItemByID( itemID ) ;

		return ShowCraftShortcutButton( recipe , item , visibilityTime , bPreventVanishing ) ;
	}

	/// <summary>
	/// Returns true if the recipe is already shown or a free slot took it, and false if the pool is
	/// full or a construction header is showing. Both recipe and item must be non-null whenever an
	/// ordinary visible button exists, because their IDs are compared against it.
	/// </summary>
	public bool ShowCraftShortcutButton ( RecipeData recipe , Item item , float visibilityTime , bool bPreventVanishing = false )
	{
		if ( ConstructionHeaderLabel.Visible )
			return false ;

		// One pass over the pool counts the visible buttons, exits early on a duplicate, and
		// remembers the first hidden slot.
		int freeButtonIndex		= -1 ;
		int visibleButtonsCount	= 0 ;
		for ( int i = 0 ; i < craftShortcutButtons.size ; i++ )
		{
			UICraftShortcutButton button = craftShortcutButtons.buffer[ i ] ;
			if ( button.Visible )
			{
				visibleButtonsCount++ ;

				// Already shown.
				if ( button.SpecialType == UICraftShortcutButton.SpecialTypes.NONE && ( button.CurrentRecipe.ID == recipe.ID || button.CurrentItem.ID == item.ID ) )
					return true ;
			}
			else
			if ( freeButtonIndex == -1 )
				freeButtonIndex = i ;
		}

		if ( freeButtonIndex != -1 )
		{
			// At the limit, the new button is still shown and the pool goes over the limit. The
			// oldest non-puddle button is only allowed to vanish, so the count drops later rather
			// than now.
			if ( visibleButtonsCount >= GameSettings.S.HUDDesiredCraftShortcutsLimit )
			{
				UICraftShortcutButton oldestButton = null ;
				for ( int i = 0 ; i < craftShortcutButtons.size ; i++ )
				{
					UICraftShortcutButton button = craftShortcutButtons.buffer[ i ] ;
					if ( button.Visible && button.SpecialType != UICraftShortcutButton.SpecialTypes.PUDDLE_SHORTCUT )
					{
						// The first visible candidate is kept unless both it and a later one have
						// a nonzero VanishingTime and the later one is smaller. With times 5, 0
						// and 2, the 0 is skipped and 2 replaces 5. If the first candidate has 0,
						// it stays the pick.
						if ( oldestButton == null || ( oldestButton.VanishingTime != 0.0f && button.VanishingTime != 0.0f && button.VanishingTime < oldestButton.VanishingTime ) )
							oldestButton = button ;
					}
				}

				if ( oldestButton != null )
					oldestButton.AllowVanishing = true ;
			}

			UICraftShortcutButton freeButton = craftShortcutButtons.buffer[ freeButtonIndex ] ;
			freeButton.SetData( recipe , item , visibilityTime ) ;
			// Pinned buttons, such as the station recipes, must not time out while the player
			// stands at the station.
			if ( bPreventVanishing )
				freeButton.IsVanishingAllowed = false ;

			updateCraftHeaderText() ;
			CraftHeaderLabel.Visible = true ;
		}

		return freeButtonIndex != -1 ;
	}

	/// <summary>
	/// Lays out the remaining buttons without the given one and recomputes whether the header is
	/// needed. The button's own visibility is not changed here.
	/// </summary>
	public void HideCraftShortcutButton ( UICraftShortcutButton shortcutButton )
	{
		int visibleButtonsCount = 0 ;
		for ( int i = 0 ; i < craftShortcutButtons.size ; i++ )
		{
			UICraftShortcutButton button = craftShortcutButtons.buffer[ i ] ;
			if ( button == shortcutButton )
			{
				// Lifting the button out of the group for one Reposition makes the layout skip it.
				// Putting it back keeps it in the pool hierarchy, but after the others in sibling
				// order.
				button.CachedTransform.parent = CraftShortcutsGroup.CachedTransform.parent ;
				CraftShortcutsGroup.Reposition( true ) ;
				button.CachedTransform.parent = CraftShortcutsGroup.CachedTransform ;
			}
			else
			if ( button.Visible )
				visibleButtonsCount++ ;
		}

		updateCraftHeaderText() ;
		// The header stays only if some other button is still visible.
		CraftHeaderLabel.Visible = visibleButtonsCount > 0 ;
	}

	/// <summary>
	/// Flies a copy of a removed shortcut toward RecipesTarget. The original can then be cleared
	/// immediately while the copy animates.
	/// </summary>
	public void StartVanishingCraftShortcutAnimation ( UICraftShortcutButton shortcutButton )
	{
		UICraftShortcutButton animatedButton = null ;
		// Reuses the first hidden animated button, so the pool grows only when every copy is still
		// in flight.
		for ( int i = 0 ; i < animatedCraftShortcutButtons.size ; i++ )
		{
			UICraftShortcutButton button = animatedCraftShortcutButtons.buffer[ i ] ;
			if ( !button.Visible )
			{
				animatedButton = button ;
				break ;
			}
		}

		if ( animatedButton == null )
		{
			// New copies sit under RecipesTarget's parent, are not clickable, and interpolate from
			// 0 to 1.
			animatedButton					= UI.AddUIObject<UICraftShortcutButton>( RecipesTarget.parent.gameObject , CraftShortcutPrefab ) ;
			animatedButton.IsClickable		= false ;
			animatedButton.Interpolator		= new CustomInterpolator( GameSettings.S.HUDCraftShortcutVanishingAnimationTime , 0.0f , 1.0f , true ) ;
			animatedCraftShortcutButtons.Add( animatedButton ) ;
		}

		// A visibility time of 0 is passed because the copy's lifetime is driven by the
		// interpolator, not by the button's own timer.
		animatedButton.SetData( shortcutButton.CurrentRecipe , shortcutButton.CurrentItem , 0.0f ) ;

		Vector3 shortcutPosition = shortcutButton.CachedTransform.localPosition ;
		UI.RepositionXY( animatedButton , shortcutPosition.x , shortcutPosition.y , true ) ;

		// The start point adds the shortcut group's local offset to the button's local position,
		// which puts it in the same local space as RecipesTarget.localPosition used below.
		Transform shortcutParent = shortcutButton.CachedTransform.parent ;
		animatedButton.AnimationStartPosition.x = shortcutPosition.x + shortcutParent.localPosition.x ;
		animatedButton.AnimationStartPosition.y = shortcutPosition.y + shortcutParent.localPosition.y ;

		float deltaX			= animatedButton.AnimationStartPosition.x - RecipesTarget.localPosition.x ;
		float deltaY			= animatedButton.AnimationStartPosition.y - RecipesTarget.localPosition.y ;
		float verticalDistance	= Mathf.Abs( deltaY ) ;
		float distance			= new Vector2( deltaX , deltaY ).magnitude ;

		// The flight time scales with the ratio of straight-line distance to vertical distance, so
		// a button off to the side flies longer than one directly above or below it; one level
		// with the target flies in the base time. With a base time of 0.5, deltaX 30 and deltaY
		// 40, the distance is 50 and the duration is 0.5 * 50 / 40 = 0.625.
		animatedButton.Interpolator.Duration = GameSettings.S.HUDCraftShortcutVanishingAnimationTime * ( verticalDistance > 0.0f ? distance / verticalDistance : 1.0f ) ;
		animatedButton.Interpolator.Start() ;
		animatedButton.Visible = true ;

		// Positions the new copy right away so it does not appear for a frame at a stale place.
		updateVanishingCraftShortcuts( animatedButton ) ;
	}

	/// <summary>
	/// Fills the pool of fuel buttons in one of two modes. Next to a construction placeholder it
	/// shows one button per required ingredient. Otherwise, around camp, it shows one button per
	/// burnable item type. Buttons left unused are hidden at the end.
	/// </summary>
	public void updateCampfireFuelButtons ()
	{
		int buttonIndex = 0 ;

		ConstructionActionsLabel.Visible	= ConstructionPlaceholderTrigger.NearestPlaceholder != null ;
		ConstructionHeaderLabel.Visible		= ConstructionPlaceholderTrigger.NearestPlaceholder != null ;

		if ( ConstructionPlaceholderTrigger.NearestPlaceholder != null )
		{
			bool bAllIngredientsAdded	= true ;
			// A field, not a local, so the result stays visible to other HUD code after this call.
			bConstructionCanBeBuilt		= true ;

			ConstructionPlaceholder placeholder = ConstructionPlaceholderTrigger.NearestPlaceholder.Placeholder ;
			// Bonus recipes never count as complete here, so construction never starts
			// automatically for them, and their header is hidden.
			if ( placeholder.Recipe.IsBonusRecipe )
			{
				bAllIngredientsAdded			= false ;
				ConstructionHeaderLabel.Visible	= false ;
			}

			Item resultingItem	= ShopsManager.S.GetAnyShopItem( placeholder.Recipe.ResultingItemID ) ;
			string craftHeader	= Locale.Instance.Get( "UI/HUD/CraftHeader" ) ;
			// Drops the last two characters of the localized craft header and appends the
			// resulting item's title. The header text therefore needs at least two characters.
			ConstructionActionsLabel.text = craftHeader.Substring( 0 , craftHeader.Length - 2 ) + " " + resultingItem.Title + ":" ;

			// Ingredients take pool buttons from index 0 in map order, one button per ingredient.
			foreach ( KeyValuePair<int , int> ingredient in placeholder.Recipe.RequiredIngredientsMap )
			{
				UICustomButton fuelButton	= campfireFuelButtons.buffer[ buttonIndex ] ;
				Item ingredientItem			= ShopsManager.S.GetAnyShopItem( ingredient.Key ) ;
				if ( ingredientItem == null )
					ingredientItem = ArtifactsDescriptions.S.GetItemByID( ingredient.Key ) ;

				if ( ingredientItem != null )
				{
					int requiredAmount	= ingredient.Value ;
					int addedAmount		= placeholder.GetTotalAmount( ingredient.Key ) ;
					int inventoryAmount	= GameClient.player.Inventory.GetTotalAmount( ingredientItem.ID ) ;

					string amountText ;
					CampfireFuelButtonStates buttonState ;
					// Example: required 5, added 2, three in the inventory gives "2 / " plus the
					// coloured "5", in state INGREDIENTS_CAN_BE_ADDED. With none in the inventory,
					// the whole "2 / 5" is coloured instead, in state NO_INGREDIENTS.
					if ( addedAmount < requiredAmount )
					{
						if ( inventoryAmount > 0 )
						{
							amountText	= addedAmount + " / " + encodedInsufficientAmountColor + requiredAmount + "[-]" ;
							buttonState	= CampfireFuelButtonStates.INGREDIENTS_CAN_BE_ADDED ;
						}
						else
						{
							amountText	= encodedInsufficientAmountColor + addedAmount + " / " + requiredAmount + "[-]" ;
							buttonState	= CampfireFuelButtonStates.NO_INGREDIENTS ;
						}
					}
					else
					{
						amountText	= encodedAllIngredientsAddedColor + addedAmount + " / " + requiredAmount + "[-]" ;
						buttonState	= CampfireFuelButtonStates.INGREDIENTS_ADDED ;
					}

					// Missing ingredient: offer a recipe to craft it.
					List<Item> inventoryItems	= addedAmount < requiredAmount ? GameClient.player.Inventory.GetItemsByID( ingredientItem.ID ) : null ;
					RecipeData ingredientRecipe	= null ;
					// The list is null once the ingredient is already satisfied, so a recipe is
					// looked up in that case too, as well as when the player holds none.
					if ( inventoryItems == null || inventoryItems.Count == 0 )
					{
						recipesList.Clear() ;
						RecipesManager.S.FindRecipes( ingredientItem.ID , null , ref recipesList ) ;
						ingredientRecipe = RecipesManager.S.SelectOptimalRecipe( ref recipesList ) ;
					}

					fuelButton.Phase		= ( int )buttonState ;
					// Only ingredients still short can be clicked. The IngredientData carries the
					// item ID and the optional recipe for the click handler.
					fuelButton.IsClickable	= addedAmount < requiredAmount ;
					fuelButton.Text			= amountText ;
					fuelButton.OverlayText	= string.Empty ;
					fuelButton.DynamicIcon	= ingredientItem.IconName ;
					fuelButton.UserData		= new IngredientData( ingredientItem.ID , ingredientRecipe ) ;
					fuelButton.Visible		= true ;

					if ( addedAmount < requiredAmount )
						bAllIngredientsAdded = false ;

					// Counts what the player could still add. Required 5 with 2 added and 2 held
					// gives 4, so the construction cannot be built.
					if ( addedAmount + inventoryAmount < requiredAmount )
						bConstructionCanBeBuilt = false ;
				}
				else
				{
					// An ingredient that cannot be resolved to an item blocks both completion and
					// building. Its button is not updated, but the index still moves on.
					bAllIngredientsAdded	= false ;
					bConstructionCanBeBuilt	= false ;
				}

				buttonIndex++ ;
			}

			// Once every ingredient is in, the placeholder is released before building starts. The
			// next call then takes the camp branch instead of showing this construction again.
			if ( bAllIngredientsAdded )
			{
				ConstructionPlaceholderTrigger.NearestPlaceholder = null ;

				Item constructionItem = ShopsManager.S.GetAnyShopItem( placeholder.Recipe.ResultingItemID ) ;
				GameClient.player.StartBuildingConstruction( placeholder , constructionItem , placeholder.Recipe ) ;
			}
		}
		else
		if ( GameClient.player.PlayerData.IsAroundCamp )
		{
			// Sums amounts per item ID across the fuel types, in CampfireFuelTypesOrder. Only
			// firewood and weapons with positive thermal power count.
			campfireIngredientsMap.Clear() ;
			for ( int i = 0 ; i < CampfireFuelTypesOrder.Length ; i++ )
			{
				List<Item> items = GameClient.player.Inventory.GetItemsByType( CampfireFuelTypesOrder[ i ] ) ;
				if ( items == null )
					continue ;

				for ( int j = 0 ; j < items.Count ; j++ )
				{
					Item item			= items[ j ] ;
					float thermalPower	= 0.0f ;
					if ( item.Type == Item.Types.FIREWOOD )
						thermalPower = ( ( FirewoodItem )item ).ThermalPower ;
					else
					if ( item.Type == Item.Types.WEAPON )
						thermalPower = ( ( WeaponItem )item ).ThermalPower ;

					if ( thermalPower <= 0.0f )
						continue ;

					if ( campfireIngredientsMap.ContainsKey( item.ID ) )
						campfireIngredientsMap[ item.ID ] += item.Amount ;
					else
						campfireIngredientsMap.Add( item.ID , item.Amount ) ;
				}
			}

			foreach ( KeyValuePair<int , int> fuel in campfireIngredientsMap )
			{
				UICustomButton fuelButton	= campfireFuelButtons.buffer[ buttonIndex ] ;
				Item fuelItem				= ShopsManager.S.GetAnyShopItem( fuel.Key ) ;
				if ( fuelItem == null )
					fuelItem = ArtifactsDescriptions.S.GetItemByID( fuel.Key ) ;

				float realThermalPower = 0.0f ;
				if ( fuelItem.Type == Item.Types.FIREWOOD )
					realThermalPower = ( ( FirewoodItem )fuelItem ).RealThermalPower ;
				else
				if ( fuelItem.Type == Item.Types.WEAPON )
					realThermalPower = ( ( WeaponItem )fuelItem ).RealThermalPower ;

				fuelButton.Phase		= 0 ;
				fuelButton.IsClickable	= true ;
				fuelButton.DynamicIcon	= fuelItem.IconName ;
				// The text shows the burn time one item adds, and the overlay shows one of the
				// total held. UserData here is the plain item ID, not IngredientData as in the
				// placeholder branch.
				fuelButton.Text			= "+" + DayController.RSecondsToString( realThermalPower ) ;
				fuelButton.OverlayText	= "1 / " + fuel.Value ;
				fuelButton.UserData		= fuel.Key ;
				fuelButton.Visible		= true ;

				buttonIndex++ ;
				// Stops filling once the pool runs out, so extra fuel kinds are not shown.
				if ( buttonIndex >= campfireFuelButtons.size )
					break ;
			}
		}

		// The fuel header needs no active placeholder, a camp nearby, and at least one filled
		// button.
		CampfireFuelHeaderLabel.Visible = ConstructionPlaceholderTrigger.NearestPlaceholder == null && GameClient.player.PlayerData.IsAroundCamp && buttonIndex > 0 ;

		for ( ; buttonIndex < campfireFuelButtons.size ; buttonIndex++ )
			campfireFuelButtons[ buttonIndex ].Visible = false ;

		CampfireFuelGroup.Reposition( true ) ;
	}
	#endregion

	#region Private methods
	/// <summary>
	/// Rebuilds the shortcut pool when the player enters or leaves a station of the given type. The
	/// blocking flag suppresses every change while set.
	/// </summary>
	private void updateNearbyConstructionShortcuts ( RecipeData.Types nearbyConstructionType , bool bPlayerIsNearby )
	{
		if ( bBlockNearbyConstructionShortcutsUpdate )
			return ;

		// Both related types start equal to the station type, so an unmatched type shows only its
		// own recipes.
		RecipeData.Types relatedType		= nearbyConstructionType ;
		RecipeData.Types secondRelatedType	= nearbyConstructionType ;
		Player player						= GameClient.player ;

		// The flag comparison picks a mapping only when the event agrees with the player's current
		// state. A stove brings in campfire and fireplace recipes, and a campfire brings in
		// fireplace ones.
		if ( nearbyConstructionType == RecipeData.Types.STOVE && bPlayerIsNearby == player.PlayerData.IsNearStove )
		{
			relatedType			= RecipeData.Types.CAMPFIRE ;
			secondRelatedType	= RecipeData.Types.FIREPLACE ;
		}
		else
		if ( nearbyConstructionType == RecipeData.Types.CAMPFIRE && bPlayerIsNearby == player.PlayerData.IsNearFireplace )
			relatedType = RecipeData.Types.FIREPLACE ;
		else
		if ( nearbyConstructionType == RecipeData.Types.FIREPLACE )
			nearbyConstructionType = RecipeData.Types.CAMPFIRE ;
		else
		if ( nearbyConstructionType == RecipeData.Types.METAL_WORKBENCH && bPlayerIsNearby == player.PlayerData.IsNearMetalWorkbench )
			relatedType = RecipeData.Types.WORKBENCH ;
		else
		if ( nearbyConstructionType == RecipeData.Types.WORKBENCH && bPlayerIsNearby == player.PlayerData.IsNearMetalWorkbench )
			relatedType = RecipeData.Types.METAL_WORKBENCH ;

		if ( bPlayerIsNearby )
		{
			// Remove shortcuts that don't belong to the nearby construction.
			for ( int i = 0 ; i < craftShortcutButtons.size ; i++ )
			{
				UICraftShortcutButton button = craftShortcutButtons.buffer[ i ] ;
				if ( !button.Visible )
					continue ;

				// Special buttons (build, cancel, puddle) are always cleared on entry. Ordinary
				// ones are kept only while they show progress or belong to the station.
				if ( button.SpecialType != UICraftShortcutButton.SpecialTypes.NONE )
					button.SetData( null , null , 0.0f ) ;
				else
				if ( !button.ProgressBar.Visible )
				{
					// A construction site keeps no ordinary idle shortcut at all.
					if ( nearbyConstructionType == RecipeData.Types.CONSTRUCTION || ( button.CurrentRecipe.Type != nearbyConstructionType && button.CurrentRecipe.Type != relatedType && button.CurrentRecipe.Type != secondRelatedType ) )
					{
						Instance.StartVanishingCraftShortcutAnimation( button ) ;
						button.SetData( null , null , 0.0f ) ;
					}
				}
			}
		}

		for ( int i = 0 ; i < craftShortcutButtons.size ; i++ )
		{
			UICraftShortcutButton button = craftShortcutButtons.buffer[ i ] ;
			if ( !button.Visible )
				continue ;

			// Buttons that belong to the station are handled here and then skipped with continue.
			if ( button.SpecialType == UICraftShortcutButton.SpecialTypes.NONE && ( button.CurrentRecipe.Type == nearbyConstructionType || button.CurrentRecipe.Type == relatedType || button.CurrentRecipe.Type == secondRelatedType ) )
			{
				if ( bPlayerIsNearby )
				{
					BetterList<CraftedItemData> craftedItems ;
					player.CraftedItemsMap.TryGetValue( button.CurrentRecipe.ID , out craftedItems ) ;

					// A recipe with nothing being crafted is dropped if the player cannot afford
					// it. Anything in progress stays regardless.
					if ( craftedItems == null || craftedItems.size == 0 )
					{
						bool bRequiresCollectibles ;
						if ( !player.DoesPlayerHaveEnoughCollectiblesForPurchase( null , button.CurrentRecipe , out bRequiresCollectibles ) )
						{
							button.SetData( null , null , 0.0f ) ;
							continue ;
						}
					}

					button.IsVanishingAllowed = false ;
				}
				else
				if ( button.ProgressBar.Visible )
					button.IsVanishingAllowed = true ;
				else
					button.SetData( null , null , 0.0f ) ;

				continue ;
			}

			if ( bPlayerIsNearby || button.SpecialType != UICraftShortcutButton.SpecialTypes.NONE )
			{
				if ( button.SpecialType == UICraftShortcutButton.SpecialTypes.PUDDLE_SHORTCUT )
				{
					// A puddle shortcut stays only while NearbyConstructionType is PUDDLE and the
					// player still holds its container item.
					List<Item> items = NearbyConstructionType == RecipeData.Types.PUDDLE ? player.Inventory.GetItemsByID( button.CurrentItem.ID ) : null ;
					if ( items == null || items.Count == 0 )
						button.SetData( null , null , 0.0f ) ;
				}
				else
					button.SetData( null , null , 0.0f ) ;
			}
		}

		if ( bPlayerIsNearby )
		{
			if ( nearbyConstructionType == RecipeData.Types.CONSTRUCTION )
			{
				// Setting a parent appends the child last, so moving every button out and back
				// again restores buffer order as sibling order before the build buttons are
				// placed.
				for ( int i = 0 ; i < craftShortcutButtons.size ; i++ )
					craftShortcutButtons.buffer[ i ].CachedTransform.parent = CraftShortcutsGroup.CachedTransform.parent ;

				for ( int i = 0 ; i < craftShortcutButtons.size ; i++ )
					craftShortcutButtons.buffer[ i ].CachedTransform.parent = CraftShortcutsGroup.CachedTransform ;

				int buttonIndex = 0 ;
				// A cancel button goes first, taking slot 0, only when the trigger has no manual
				// recipe ID (-1). The build button follows and shows the recipe's craft time.
				if ( nearestPlaceholderTrigger != null && nearestPlaceholderTrigger.ManualPlaceholderRecipeID == -1 )
				{
					craftShortcutButtons.buffer[ buttonIndex ].SetCustomData( UICraftShortcutButton.SpecialTypes.BUILD_CANCEL_BUTTON , 0.0f , null , null ) ;
					buttonIndex++ ;
				}

				craftShortcutButtons.buffer[ buttonIndex ].SetCustomData( UICraftShortcutButton.SpecialTypes.BUILD_BUTTON , nearestPlaceholderTrigger.Placeholder.Recipe.ActualCraftTime , null , null ) ;
				CraftShortcutsGroup.Reposition( true ) ;
			}
			else
			if ( nearbyConstructionType == RecipeData.Types.PUDDLE )
			{
				bool bShortcutAdded				= false ;
				Dictionary<int , int> exchangeMap	= null ;
				string headerKey				= string.Empty ;
				// The zone type chooses the container-to-result exchange map and the header key.
				// Any other zone leaves the map null and adds nothing.
				switch ( FPSPlayer.Instance.PuddleZoneType )
				{
					case WaterFreeZoneTrigger.ZoneTypes.ACID :
						exchangeMap	= GameSettings.S.AcidPuddleExchangeMap ;
						headerKey	= "UI/HUD/CollectAcid" ;
						break ;
					case WaterFreeZoneTrigger.ZoneTypes.WATER :
						exchangeMap	= GameSettings.S.WaterPuddleExhchangeMap ;
						headerKey	= "UI/HUD/GatherWater" ;
						break ;
				}

				if ( exchangeMap != null )
				{
					foreach ( KeyValuePair<int , int> exchange in exchangeMap )
					{
						UICraftShortcutButton freeButton	= null ;
						bool bAlreadyShown					= false ;
						// For each container ID, checks whether a puddle button for it already
						// exists and remembers the first hidden slot.
						for ( int i = 0 ; i < craftShortcutButtons.size ; i++ )
						{
							UICraftShortcutButton button = craftShortcutButtons.buffer[ i ] ;
							if ( button.Visible )
							{
								if ( button.SpecialType == UICraftShortcutButton.SpecialTypes.PUDDLE_SHORTCUT && button.CurrentItem.ID == exchange.Key )
								{
									bAlreadyShown = true ;
									break ;
								}
							}
							else
							if ( freeButton == null )
								freeButton = button ;
						}

						if ( !bAlreadyShown && freeButton != null )
						{
							List<Item> containers = player.Inventory.GetItemsByID( exchange.Key ) ;
							if ( containers != null && containers.Count > 0 )
							{
								Item resultItem = ShopsManager.S.GetAnyShopItem( exchange.Value ) ;
								// Uses the first matching inventory item as the container and the
								// exchange value as the result.
								freeButton.SetCustomData( UICraftShortcutButton.SpecialTypes.PUDDLE_SHORTCUT , 0.0f , containers[ 0 ] , resultItem ) ;
								bShortcutAdded = true ;
							}
						}
					}
				}

				if ( bShortcutAdded )
				{
					CraftHeaderLabel.text		= Locale.Instance.Get( headerKey ) ;
					CraftHeaderLabel.Visible	= true ;
					CraftShortcutsGroup.Reposition( true ) ;
				}
			}
			else
			{
				// Skips the related types when they equal the main type, so no recipe set is shown
				// twice.
				showConstructionShortcuts( nearbyConstructionType ) ;

				if ( relatedType != nearbyConstructionType )
					showConstructionShortcuts( relatedType ) ;

				if ( secondRelatedType != nearbyConstructionType )
					showConstructionShortcuts( secondRelatedType ) ;
			}
		}
		else
			showEntitiesBeingCrafted() ;
	}

	/// <summary>
	/// Offers every station recipe the player can access or has as a favourite. An unaffordable one
	/// is offered only when this very station is crafting it.
	/// </summary>
	private void showConstructionShortcuts ( RecipeData.Types constructionType )
	{
		BetterList<RecipeData> recipes ;
		if ( !RecipesManager.S.TypeRecipesMap.TryGetValue( constructionType , out recipes ) )
			return ;

		bool bNonBlockingCraft	= !RecipeData.IsBlockingCraftType( constructionType ) ;
		float distance			= 0.0f ;
		Player player			= GameClient.player ;
		Vector3 playerPosition	= FPSPlayer.Instance.CachedTransform.position ;

		for ( int i = 0 ; i < recipes.size ; i++ )
		{
			RecipeData recipe = recipes.buffer[ i ] ;
			if ( !player.CanPlayerAccessRecipe( recipe ) && !player.PlayerData.IsRecipeBeingFavourite( recipe.ID ) )
				continue ;

			bool bRequiresCollectibles ;
			if ( !player.DoesPlayerHaveEnoughCollectiblesForPurchase( null , recipe , out bRequiresCollectibles ) )
			{
				// Not enough ingredients: show only if this construction is already crafting it.
				BetterList<CraftedItemData> craftedItems ;
				// Blocking craft types are never shown unaffordable, and neither are recipes with
				// no craft entry.
				if ( !bNonBlockingCraft || !player.CraftedItemsMap.TryGetValue( recipe.ID , out craftedItems ) )
					continue ;

				// If the map holds a null list for the recipe, the shortcut is shown without the
				// position check.
				if ( craftedItems != null )
				{
					bool bCraftedNearby = false ;
					for ( int j = 0 ; j < craftedItems.size ; j++ )
					{
						CraftedItemData craftedItem = craftedItems.buffer[ j ] ;
						switch ( recipe.Type )
						{
							case RecipeData.Types.CAMPFIRE :
							{
								ICampfireConstruction campfire = player.PlayerData.GetClosestCampfire( playerPosition , false , out distance ) ;
								// The crafted entry must be linked to exactly the position of the
								// nearest station of that type. Equality here is Unity's Vector3
								// comparison.
								if ( campfire != null && campfire.CachedTransform.position == craftedItem.NearestLinkedEntityPosition )
									bCraftedNearby = true ;
								break ;
							}
							case RecipeData.Types.FIREPLACE :
							{
								ICampfireConstruction fireplace = player.PlayerData.GetClosestFireplace( playerPosition , false , out distance ) ;
								if ( fireplace != null && fireplace.CachedTransform.position == craftedItem.NearestLinkedEntityPosition )
									bCraftedNearby = true ;
								break ;
							}
							case RecipeData.Types.FUMATORY :
							{
								Fumatory fumatory = Fumatory.GetNearest( playerPosition , false , out distance ) ;
								if ( fumatory != null && fumatory.CachedTransform.position == craftedItem.NearestLinkedEntityPosition )
									bCraftedNearby = true ;
								break ;
							}
							case RecipeData.Types.POT_STILL :
							{
								PotStill potStill = PotStill.GetNearest( playerPosition , false , out distance ) ;
								if ( potStill != null && potStill.CachedTransform.position == craftedItem.NearestLinkedEntityPosition )
									bCraftedNearby = true ;
								break ;
							}
							case RecipeData.Types.STOVE :
							{
								Stove stove = Stove.GetNearest( playerPosition , false , out distance ) ;
								if ( stove != null && stove.CachedTransform.position == craftedItem.NearestLinkedEntityPosition )
									bCraftedNearby = true ;
								break ;
							}
						}
					}

					if ( !bCraftedNearby )
						continue ;
				}
			}

			// When the pool is full, the rest of the recipes are dropped too.
			if ( !ShowCraftShortcutButton( recipe.ID , recipe.ResultingItemID , 0.0f , true ) )
				return ;
		}
	}

	/// <summary>
	/// Uses the nearbyConstructionType field. A puddle zone other than acid or water passes an
	/// empty key to the locale.
	/// </summary>
	private void updateCraftHeaderText ()
	{
		string headerKey = string.Empty ;
		if ( nearbyConstructionType == RecipeData.Types.PUDDLE )
		{
			switch ( FPSPlayer.Instance.PuddleZoneType )
			{
				case WaterFreeZoneTrigger.ZoneTypes.ACID :
					headerKey = "UI/HUD/CollectAcid" ;
					break ;
				case WaterFreeZoneTrigger.ZoneTypes.WATER :
					headerKey = "UI/HUD/GatherWater" ;
					break ;
			}
		}
		else
			headerKey = "UI/HUD/CraftHeader" ;

		CraftHeaderLabel.text = Locale.Instance.Get( headerKey ) ;
	}

	/// <summary>
	/// Moves each visible flying copy, or only the one passed in, along a straight line toward
	/// RecipesTarget. It hides each copy when its interpolator ends.
	/// </summary>
	private void updateVanishingCraftShortcuts ( UICraftShortcutButton filter = null )
	{
		for ( int i = 0 ; i < animatedCraftShortcutButtons.size ; i++ )
		{
			UICraftShortcutButton button = animatedCraftShortcutButtons.buffer[ i ] ;
			if ( !button.Visible )
				continue ;

			if ( filter != null && filter != button )
				continue ;

			float progress	= button.Interpolator.GetValue( 0.0f ) ;
			// Linear interpolation: from start (100, 200) toward target (0, 0) at progress 0.25,
			// the copy is placed at (75, 150).
			float x			= button.AnimationStartPosition.x + ( RecipesTarget.localPosition.x - button.AnimationStartPosition.x ) * progress ;
			float y			= button.AnimationStartPosition.y + ( RecipesTarget.localPosition.y - button.AnimationStartPosition.y ) * progress ;
			UI.RepositionXY( button , x , y , true ) ;

			if ( !button.Interpolator.IsActive )
			{
				button.Visible = false ;

				// The recipes button animation is started only if it is not already running, so
				// several arrivals do not restart it.
				if ( !recipesButtonInterpolator.IsActive )
					recipesButtonInterpolator.Start() ;
			}
		}
	}

	/// <summary>
	/// Task and subtask sources update MessageLabel and fall through to show it. Global-task and
	/// quest-task sources expire the label at once. Any other source is a string key or, with
	/// bAlreadyLocalized, ready text.
	/// </summary>
	private void processMessage ( MessageData message )
	{
		if ( message.MessageSource is TaskData )
			processTaskMessage( ( TaskData )message.MessageSource ) ;
		else if ( message.MessageSource is SubTaskData )
			processSubTaskMessage( ( SubTaskData )message.MessageSource ) ;
		else if ( message.MessageSource is GlobalTaskData )
		{
			GlobalTaskData globalTask = ( GlobalTaskData )message.MessageSource ;
			// No messages for this task state.
			if ( globalTask.State == BaseTaskData.States.ACTIVE )
			{
				// Setting the hide time to now lets the label time out at once without new text.
				messageHideTime = Time.time ;

				return ;
			}

			// Global results go through showQuestMessage, so MessageLabel is only expired, not
			// written.
			processGlobalTaskMessage( globalTask ) ;

			messageHideTime = Time.time ;

			return ;
		}
		else if ( message.MessageSource is QuestTaskData )
		{
			messageHideTime = Time.time ;

			return ;
		}
		else
			MessageLabel.text = message.bAlreadyLocalized ? ( string )message.MessageSource : Locale.Instance.Get( ( string )message.MessageSource ) ;

		MessageLabel.Visible	= true ;
		// A duration of 0 means the default MessageTTL. If a task handler set no text, the label
		// shows again with its previous text.
		messageHideTime			= Time.time + ( message.MessageDuration == 0.0f ? MessageTTL : message.MessageDuration ) ;
	}

	private void processTaskMessage ( TaskData task )
	{
		if ( task.Type == TaskTypes.RECOVER_INVENTORY )
		{
			switch ( task.State )
			{
				case BaseTaskData.States.ACTIVE :
				{
					// Whole minutes plus leftover seconds of the time left. Example: 125 seconds
					// gives "2" minutes and "5" seconds. At zero or past expiry both are 0 or
					// less, and the label is not changed.
					TimeSpan timeSpan = task.ExpirationTime - ServerTime.S.DateTime ;

					int minutes	= ( int )timeSpan.TotalMinutes ;
					int seconds	= ( int )timeSpan.TotalSeconds - ( minutes * 60 ) ;

					string expirationText = string.Empty ;
					if ( minutes > 0 )
						expirationText += minutes + " " + Locale.Instance.Get( "UI/LostBagExpirationMessageMinutes" ) ;
					if ( seconds > 0 )
					{
						if ( expirationText.Length > 0 ) expirationText += " " ;

						expirationText += seconds + " " + Locale.Instance.Get( "UI/LostBagExpirationMessageSeconds" ) ;
					}

					if ( expirationText.Length > 0 )
						MessageLabel.text = Locale.Instance.Get( "UI/LostBagExpirationMessage" ).Replace( "{x}" , expirationText ) ;
					break ;
				}
				case BaseTaskData.States.COMPLETED :
					MessageLabel.text = Locale.Instance.Get( "UI/LostBagSuccessfulRecoveryMessage" ) ; break ;
				case BaseTaskData.States.FAILED :
					MessageLabel.text = Locale.Instance.Get( "UI/LostBagRecoveryFailedMessage" ) ;
					break ;
			}
		}
		else
		if ( task.State == BaseTaskData.States.FAILED )
		{
			string message = Locale.Instance.Get( "UI/TaskFailed" ) ;

			// The expiry note is added only when the task failed because it expired.
			if ( task.IsExpired )
				message += " " + Locale.Instance.Get( "UI/TaksExpired" ) ;

			MessageLabel.text = message + ' ' + Locale.Instance.Get( "UI/Tasls/ReturnToBase" ) ;
		}
		else
			if ( task.IsReported )
				MessageLabel.text = Locale.Instance.Get( "UI/TaskReported" ) ;
			else
				if ( task.State == BaseTaskData.States.COMPLETED )
					MessageLabel.text = Locale.Instance.Get( "UI/TaskCompleted" ) ;
				else
				{
					// Find-item tasks name an item, and all other tasks name a mob, each through
					// its own identifier table and locale prefix.
					string targetTitle = Locale.Instance.Get( task.Type == TaskTypes.FIND_ITEM ? "Items/" + ItemIdentifiers.S.GetValue( task.TargetID ) : "ID/" + MobIdentifiers.S.GetValue( task.TargetID ) ) ;

					// Once progress exists, the format takes current, target count and title.
					// Before that it takes only target count and title.
					if ( task.CurrentAmount > 0 )
					{
						string message = Locale.Instance.Get( task.Type == TaskTypes.FIND_ITEM ? "UI/FindItemTaskStatus" : "UI/KillMobTaskStatus" ) ;

						MessageLabel.text = string.Format( message , task.CurrentAmount.ToString() , task.TargetObjectsCount.ToString() , targetTitle ) ;
					}
					else
					{
						string message = Locale.Instance.Get( task.Type == TaskTypes.FIND_ITEM ? "UI/FindItemTask" : "UI/KillMobTask" ) ;

						MessageLabel.text = string.Format( message , task.TargetObjectsCount.ToString() , targetTitle ) ;
					}
				}
	}

	private void processSubTaskMessage ( SubTaskData subTask )
	{
		// Show subtasks failure message only.
		if ( subTask.State == BaseTaskData.States.FAILED )
			MessageLabel.text = string.Format( Locale.Instance.Get( "UI/SubTaskFailure" ) , subTask.Description ) ;
	}

	/// <summary>
	/// Only completed and failed states produce text. Any other state leaves it empty and shows
	/// nothing.
	/// </summary>
	private void processGlobalTaskMessage ( GlobalTaskData globalTask )
	{
		string globalTaskMessage = string.Empty ;
		switch ( globalTask.State )
		{
			case BaseTaskData.States.COMPLETED :
				globalTaskMessage = string.Format( Locale.Instance.Get( "UI/CompletedGlobalTask" ) , globalTask.Description ) ;
				break ;
			case BaseTaskData.States.FAILED :
				globalTaskMessage = string.Format( Locale.Instance.Get( "UI/ExpiredGlobalTask" ) , globalTask.Description ) ;
				break ;
		}

		if ( 0 < globalTaskMessage.Length )
			showQuestMessage( globalTaskMessage , false , true ) ;
	}

	/// <summary>
	/// Writes a progress line for active quest tasks only. Task types without a case leave the
	/// label unchanged.
	/// </summary>
	private void processQuestTaskMessage ( QuestTaskData questTask )
	{
		if ( questTask.State != BaseTaskData.States.ACTIVE )
			return ;

		switch ( questTask.Type )
		{
			case TaskTypes.FIND_ITEM :
			{
				string targetItemTitle = Locale.Instance.Get( "Items/" + ItemIdentifiers.S.GetValue( questTask.TargetID ) ) ;

				MessageLabel.text = string.Format( Locale.Instance.Get( "UI/QuestFindItemTaskStatus" ) , questTask.CurrentAmount.ToString() , questTask.TargetObjectsCount.ToString() , targetItemTitle ) ;

				break ;
			}
			case TaskTypes.KILL_MOB :
			{
				string targetMobTitle = Locale.Instance.Get( "ID/" + MobIdentifiers.S.GetValue( questTask.TargetID ) ) ;

				MessageLabel.text = string.Format( Locale.Instance.Get( "UI/QuestKillMobTaskStatus" ) , questTask.CurrentAmount.ToString() , questTask.TargetObjectsCount.ToString() , targetMobTitle ) ;

				break ;
			}
			case TaskTypes.KILL_OBJECT :
			{
				// The target ID is cast to the entity enum, and the member's name becomes the
				// locale key suffix.
				string targetInteractiveObjectTitle = Locale.Instance.Get( "InteractiveObjects/" + ( EntityController.EntityTypes )questTask.TargetID ) ;

				MessageLabel.text = string.Format( Locale.Instance.Get( "UI/QuestDestroyInteractiveObjectStatus" ) , questTask.CurrentAmount.ToString() , questTask.TargetObjectsCount.ToString() , targetInteractiveObjectTitle ) ;

				break ;
			}
			case TaskTypes.SURVIVE :
				MessageLabel.text = string.Format( Locale.Instance.Get( "UI/QuestSurvivalTaskStatus" ) , questTask.CurrentAmount.ToString() , questTask.TargetObjectsCount.ToString() ) ;

				break ;
			case TaskTypes.USE_ITEM :
			{
				string targetItemTitle = Locale.Instance.Get( "Items/" + ItemIdentifiers.S.GetValue( questTask.TargetID ) ) ;

				MessageLabel.text = string.Format( Locale.Instance.Get( "UI/QuestUseItemTaskStatus" ) , questTask.CurrentAmount.ToString() , questTask.TargetObjectsCount.ToString() , targetItemTitle ) ;

				break ;
			}
		}
	}

	/// <summary>
	/// Opens or closes the inventory to match the check state. The button stays unclickable until
	/// UIWindowsManager reports the end of the window animation.
	/// </summary>
	private void onInventoryButtonCheck ( UICheckButton button )
	{
		if ( bForbidWindowsOpening )
			return ;

		InventoryButton.IsClickable				= false ;
		UIWindowsManager.OnAnimationsEnd		= onInventoryWindowAnimationEnd ;
		InventoryWindow invetoryWindow			= UIWindowsManager.GetOpenedWindow<InventoryWindow>() ;
		// Acts only when the window state and the check state disagree.
		if ( invetoryWindow == null && button.IsChecked == true )
		{
			// открываем.
			UIWindowsManager.OpenWindow<InventoryWindow>( UIWindow.AnimationTypes.TOP ) ;
		}
		else
		if ( invetoryWindow != null && button.IsChecked == false )
		{
			// закрываем.
			UIWindowsManager.CloseWindow( invetoryWindow , UIWindow.AnimationTypes.TOP ) ;
		}
	}

	/// <summary>
	/// Clears the callback after one use, so later window animations do not re-enable the button.
	/// </summary>
	private void onInventoryWindowAnimationEnd ()
	{
		InventoryButton.IsClickable	= true ;
		UIWindowsManager.OnAnimationsEnd	= null ;
	}

	/// <summary>
	/// Opens the mini-map only when the current location is known and a grid or a streaming grid
	/// exists. The static Location is set before the window opens.
	/// </summary>
	private void openMiniMapWindow ()
	{
		LocationData currentLocation ;
		if ( LocationsManager.S.LocationsMap.TryGetValue( GameClient.S.CurrentLocationID , out currentLocation ) )
		{
			if ( Grid.grid != null || GridStreaming.S != null )
			{
				MiniMapWindow.Location = currentLocation ;
				UIWindowsManager.OpenWindow<MiniMapWindow>( UIWindow.AnimationTypes.FADE ) ;
			}
		}
	}
	#endregion
}
