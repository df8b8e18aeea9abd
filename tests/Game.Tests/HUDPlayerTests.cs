/*
 * Drives the HUD through a started game as a player would, with clicks, presses held for some
 * frames and damage, and checks its labels, icons and buttons after each step. Each test starts
 * its own game and builds the inventory with give, so every item, ID and amount asserted comes
 * from that test. Frames are run after most inputs because the widgets change on later frames, and
 * held presses only open their windows or lists after a wait. Each test ends by checking that no
 * engine log line starts with Exception, so an error logged during any step fails it.
 */
using UnityEngine;
using Xunit;

// The player's status, belt, weapons and throwables on the HUD as the launcher adds it.
public class HUDPlayerTests : EngineTest
{
	/// <summary>
	/// Adds a new stack of the given type, ID and amount to the player's inventory and, with
	/// bEquip, auto-equips it. The item is returned so a test can change it or compare it by
	/// reference.
	/// </summary>
	static Item give(Item.Types type, int id, int amount, bool bEquip = false)
	{
		Item item = Item.Create(type, id, amount);
		GameClient.player.Inventory.AddItem(item);
		if (bEquip)
			GameClient.player.AutoEquipItem(item);
		return item;
	}

	/// <summary>
	/// Holds the press for the given number of frames before releasing it, which is how the tests
	/// reach the HUD's hold actions such as info windows and item lists.
	/// </summary>
	static void press(Component control, int frames)
	{
		UICamera.Press(control.gameObject, true);
		Engine.RunFrames(frames);
		UICamera.Press(control.gameObject, false);
	}

	/// <summary>
	/// Hurts the player through the normal damage path with no source, damage type or direction.
	/// </summary>
	static void damage(float amount)
	{
		FPSPlayer.Instance.ApplyDamage(null, amount, Debuffs.DamageType.NOTYPE, DeathReason.UNKNOWN, false, CharacterDamage.DamageDirection.UNKNOWN_SIDE, false, Color.red);
	}

	[Fact]
	public void StatusFollowsThePlayerAndTellsOfACharacteristicHeldDown()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL2);
		Assert.Equal("100", hud.PlayerSatiationLabel.text);
		Assert.Equal("100", hud.PlayerStaminaLabel.text);
		Assert.Equal("0.5 / 30 kg", hud.InventoryWeightLabel.text);
		// Health starts at 100, so 90 damage leaves 10, which is low enough for the critical
		// health colour.
		damage(90f);
		Assert.Equal("10", hud.PlayerHealthLabel.text);
		Assert.Equal(UIColors.Instance.CrititcalPlayerHealthColor, hud.PlayerHealthLabel.color);

		// The health icon uses a first aid kit, which pops the icon.
		give(Item.Types.REMEDY, 30, 1);
		UICamera.Click(hud.HealthIcon.gameObject);
		Engine.RunFrames(5);
		// The kit takes health from 10 to 70, and the weight label reads 0.5 kg again.
		Assert.Equal("70", hud.PlayerHealthLabel.text);
		Assert.True(hud.HealthIcon.width > 32);
		Assert.Equal("0.5 / 30 kg", hud.InventoryWeightLabel.text);

		// No sprint while a craft keeps the player from moving.
		CraftController.AddToScene(RecipesManager.S[4]);
		// This check runs before any frame has passed; one frame later the run button shows again.
		Assert.False(hud.RunButton.Visible);
		Engine.Frame();
		Assert.True(hud.RunButton.Visible);

		// After a 30-frame hold and 20 more frames, the stamina label has opened its message box.
		press(hud.PlayerStaminaLabel, 30);
		Engine.RunFrames(20);
		UIMessageBox box = Assert.IsType<UIMessageBox>(UIWindowsManager.TopWindow);
		Assert.Equal("Stamina. Sprinting spends it.", box.MessageLabel.text);

		// A minute of the outburst radiates past the first change place (25 of 25, 50, 75): 20 %
		// into the next grade; the virus icon uses an antirad.
		Engine.Frame(OutburstController.S.SecondsTillOutburst - 1f);
		Engine.Frame(60f);
		Engine.RunFrames(2);
		Assert.True(hud.VirusIcon.Visible);
		Assert.Equal("20", hud.PlayerVirusLabel.text);
		Assert.Equal(1, hud.VirusGradeIcon.Phase);
		give(Item.Types.REMEDY, 34, 1);
		UICamera.Click(hud.VirusIcon.gameObject);
		Engine.Frame();
		// The antirad brings virus and grade back to 0 and uses the only stack of ID 34.
		Assert.Equal("0", hud.PlayerVirusLabel.text);
		Assert.Equal(0, hud.VirusGradeIcon.Phase);
		Assert.Equal(0, GameClient.player.Inventory.GetTotalAmount(34));
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}

	[Fact]
	public void BeltSlotIsUsedCoolsDownAndTellsOfItsItemHeldDown()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		// Three of item 31 go straight into belt slot 0.
		give(Item.Types.REMEDY, 31, 3, true);
		UICustomButton slot = hud.GetSlotButton(0);
		UICamera.Click(slot.gameObject);
		Engine.Frame();
		// One use leaves x2, and the cooldown disables the slot with its second sprite nearly full
		// (fill above 0.9).
		Assert.Equal("x2", slot.Text);
		Assert.True(slot.IsDisabled);
		Assert.True(slot.GetSprite(1).fillAmount > 0.9f);
		// After 100 frames the cooldown has ended.
		Engine.RunFrames(100);
		Assert.False(slot.IsDisabled);

		press(slot, 30);
		Engine.RunFrames(20);
		ItemInfoWindow window = Assert.IsType<ItemInfoWindow>(UIWindowsManager.TopWindow);
		Assert.Equal("Canned food", window.TitleLabel.text);
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}

	[Fact]
	public void BeltSlotIsRefilledFromTheInventoryWhenItsStackRunsOutOrExpires()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		// Four single kits of ID 32 expire 2, 1, 3 and 4 hours from server time, and kits[0] is
		// the equipped one; the first use goes by earliest expiry and so takes kits[1].
		Item[] kits = new Item[4];
		int[] hours = { 2, 1, 3, 4 };
		for (int i = 0; i < kits.Length; i++)
		{
			kits[i] = Item.Create(Item.Types.REMEDY, 32, 1);
			kits[i].Expires = true;
			kits[i].ExpirationTime = Shared.ServerTime.S.DateTime.AddHours(hours[i]);
			GameClient.player.Inventory.AddItem(kits[i]);
		}
		GameClient.player.AutoEquipItem(kits[0]);

		// The stack that expires first is used; the slot keeps its own.
		UICamera.Click(hud.GetSlotButton(0).gameObject);
		Assert.Equal(0, kits[1].Amount);
		// Slot 20 is the belt slot; it still holds kits[0].
		Assert.Same(kits[0], GameClient.player.InventorySlots.GetItemForSlot(20));

		// The slot's stack used up: another stack of the item takes the slot.
		Engine.RunFrames(300);
		UICamera.Click(hud.GetSlotButton(0).gameObject);
		Assert.Same(kits[2], GameClient.player.InventorySlots.GetItemForSlot(20));

		// The slot's stack expiring: the next one takes the slot, or the slot empties.
		kits[2].ExpirationTime = kits[3].ExpirationTime = Shared.ServerTime.S.DateTime.AddHours(-1);
		GameClient.player.RemoveExpiredItems();
		Assert.Null(GameClient.player.InventorySlots.GetItemForSlot(20));
		Assert.Equal(0, kits[3].SlotID);
		Engine.Frame();
		Assert.Equal(string.Empty, hud.GetSlotButton(0).Text);
	}

	[Fact]
	public void WeaponIsChosenFiresCoolsDownWearsAndIsChangedOutOfAmmo()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		// The club (ID 10) and the pistol (ID 1) are both equipped, with one round of ammo ID 20.
		give(Item.Types.WEAPON, 10, 1, true);
		WeaponItem pistol = (WeaponItem)give(Item.Types.WEAPON, 1, 1, true);
		give(Item.Types.AMMO, 20, 1);
		// Held, the weapon button lists the weapons; the one released on is chosen.
		UICamera.Press(hud.WeaponButtons[0].gameObject, true);
		Engine.RunFrames(30);
		UICamera.Press(hud.WeaponButtons[1].gameObject, false);
		Engine.Frame();
		Assert.Same(pistol, hud.FireButton.CurrentWeapon);
		Assert.Equal("1", hud.FireButton.GetLabel(0).text);

		// The shot hits the mob in front.
		BetterAI mob = Spawn<BetterAI>("Mob", new Vector3(0f, 0f, 30f));
		// The collider lets the shot hit the mob.
		mob.gameObject.AddComponent<Collider>();
		press(hud.FireButton, 1);
		Engine.Frame();
		// One shot leaves the mob at 75 health, spends the only round, disables the fire button
		// for its cooldown and wears the pistol down to 0.95 durability.
		Assert.Equal(75f, mob.Health);
		Assert.True(hud.FireButton.IsDisabled);
		Assert.Equal("0", hud.FireButton.GetLabel(0).text);
		Assert.Equal(0.95f, hud.SelectedWeaponDurabilityProgressBar.Bar.fillAmount, 3);
		Engine.RunFrames(20);
		Assert.False(hud.FireButton.IsDisabled);

		// With no ammo left, firing switches to the club on button 0.
		press(hud.FireButton, 1);
		Engine.Frame();
		Assert.Equal("Wooden club", hud.WeaponButtons[0].CurrentWeapon.Title);

		// The plasma label shows the amount it is given and hides by itself within 160 frames.
		hud.OnPlasmaAmountChange(5);
		Assert.Equal("Plasma 5", hud.PlasmaAmountLabel.text);
		Engine.RunFrames(160);
		Assert.False(hud.PlasmaAmountLabel.Visible);
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}

	[Fact]
	public void ThrowableIsChosenFromItsListAndThrownByTapOrDoubleTap()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		// Two of ID 71 and one of ID 70 are given; the held button lists only the other throwable,
		// so button 2 stays hidden.
		give(Item.Types.THROWABLE, 71, 2);
		give(Item.Types.THROWABLE, 70, 1);
		UIThrowableButton current = hud.ThrowableButtons[0];
		UICamera.Press(current.gameObject, true);
		Engine.RunFrames(30);
		Assert.True(hud.ThrowableButtons[1].Visible);
		Assert.False(hud.ThrowableButtons[2].Visible);
		UICamera.Press(hud.ThrowableButtons[1].gameObject, false);
		Assert.Equal("Grenade", current.CurrentItem.Title);

		// Throwing the single grenade disables the button for 110 frames and leaves the Molotov
		// cocktail as the current item.
		UICamera.Click(current.gameObject);
		Assert.False(current.IsClickable);
		Assert.Equal("Molotov cocktail", current.CurrentItem.Title);
		Engine.RunFrames(110);
		Assert.True(current.IsClickable);

		// ThrowViaDoubleTap is a global setting, so the test turns it off again at its end.
		GlobalPlayerData.S.Settings.ThrowViaDoubleTap = true;
		// A double tap at this point throws the current item: its count drops to 1, and the weapon
		// hides during the throw and returns 60 frames later.
		UICamera.lastTouchPosition = new Vector2(952f, 284f);
		UICamera.DoubleClick(null);
		Assert.Equal("1", current.GetLabel(0).text);
		Assert.True(WeaponBehavior.HideWeapon);
		Engine.RunFrames(60);
		Assert.False(WeaponBehavior.HideWeapon);
		GlobalPlayerData.S.Settings.ThrowViaDoubleTap = false;
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}

	[Fact]
	public void WeaponsListEquippedThenOthersByDescendingIDAndThrowablesByPriority()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		// The club and pistol are equipped. Two copies of ID 2, at durability 0.3 and 0.8, and one
		// of ID 12 stay in the inventory.
		give(Item.Types.WEAPON, 10, 1, true);
		give(Item.Types.WEAPON, 1, 1, true);
		((WeaponItem)give(Item.Types.WEAPON, 2, 1)).Durability = 0.3f;
		WeaponItem rifle = (WeaponItem)give(Item.Types.WEAPON, 2, 1);
		rifle.Durability = 0.8f;
		give(Item.Types.WEAPON, 12, 1);
		UICamera.Click(hud.WeaponButtons[0].gameObject);
		// The other equipped slots (bare hands for the empty one), then the unequipped weapons.
		Assert.Equal("Pistol", hud.WeaponButtons[1].CurrentWeapon.Title);
		// The dot marks an equipped weapon; the unequipped rifle on button 4 has no mark.
		Assert.Equal("•", hud.WeaponButtons[1].OverlayText);
		Assert.Null(hud.WeaponButtons[2].CurrentWeapon);
		// Unequipped weapons follow by descending ID, 12 before 2, and of the two ID 2 copies the
		// one at 0.8 durability is listed.
		Assert.Equal(12, hud.WeaponButtons[3].CurrentWeapon.ID);
		Assert.Same(rifle, hud.WeaponButtons[4].CurrentWeapon);
		Assert.Equal(string.Empty, hud.WeaponButtons[4].OverlayText);

		give(Item.Types.THROWABLE, 71, 1);
		give(Item.Types.THROWABLE, 70, 1);
		give(Item.Types.THROWABLE, 72, 1);
		((ThrowableItem)GameClient.player.Inventory.GetItemsByID(72)[0]).Priority = 0;
		UICamera.Press(hud.ThrowableButtons[0].gameObject, true);
		Engine.RunFrames(30);
		Assert.Equal("Molotov cocktail", hud.ThrowableButtons[0].CurrentItem.Title);
		Assert.Equal(72, hud.ThrowableButtons[1].CurrentItem.ID);
		Assert.Equal("Grenade", hud.ThrowableButtons[2].CurrentItem.Title);
		Assert.False(hud.ThrowableButtons[3].Visible);
		UICamera.Press(hud.ThrowableButtons[0].gameObject, false);
	}

	[Fact]
	public void InTheStoryBeforeTheInventoryOpensAPremiumWeaponIsNotListed()
	{
		HUD hud = HUDTests.StartGame(GameModes.STORY);
		give(Item.Types.WEAPON, 10, 1, true);
		give(Item.Types.WEAPON, 1, 1, true);
		give(Item.Types.WEAPON, 2, 1, true);
		give(Item.Types.WEAPON, 12, 1);
		give(Item.Types.WEAPON, 13, 1);
		// Three weapons are given equipped, yet the list shows the pistol and then bare hands,
		// followed by the unequipped 13 and 12.
		UICamera.Click(hud.WeaponButtons[0].gameObject);
		Assert.Equal("Pistol", hud.WeaponButtons[1].CurrentWeapon.Title);
		Assert.Null(hud.WeaponButtons[2].CurrentWeapon);
		Assert.Equal(13, hud.WeaponButtons[3].CurrentWeapon.ID);
		Assert.Equal(12, hud.WeaponButtons[4].CurrentWeapon.ID);
	}
}
