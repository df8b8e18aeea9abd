/*
 * Runs the HUD's feedback in a running game: damage marks and pain flashes, the outburst countdown
 * and blackout, the checkpoint indicator, fishing, and the row of debuff buttons. Hit applies 10
 * damage from one side. FishingSpot puts a rod in the hand and spawns a fish spot near the player.
 * PullWhen waits until the slider is over the catch area, or off it, then taps fire. Shown turns
 * the visible debuff buttons into one "icon+count@x" string, so the order and spacing of the row
 * can be checked with one comparison.
 */
using Debuffs;
using UnityEngine;
using Xunit;

// The HUD's effects, fishing mini-game and debuff buttons in the running game.
public class HUDEffectsTests : EngineTest
{
	static void Hit(CharacterDamage.DamageDirection direction, bool bSilent = false)
	{
		FPSPlayer.Instance.ApplyDamage(null, 10f, DamageType.NOTYPE, DeathReason.UNKNOWN, false, direction, bSilent, Color.red);
	}

	[Fact]
	public void DamageShowsItsSideMarkAndAPainFlashWhichFadeAndTheHUDKillsThePlayerOnceTheMessageIsGone()
	{
		HUD hud = HUDTests.StartGame();
		Hit(CharacterDamage.DamageDirection.LEFT_SIDE);
		Engine.RunFrames(10);
		Assert.True(hud.LeftDamageMark.Visible);
		Assert.False(hud.RightDamageMark.Visible);
		// The pain panel's first child is the pooled flash; a count of one child later shows that
		// a new flash reuses it.
		UIPain pain = hud.PainPanel.transform.GetChild(0).GetComponent<UIPain>();
		Assert.True(pain.gameObject.activeSelf);
		Assert.Equal(Color.red.r, pain.Texture.color.r);
		Assert.InRange(pain.Texture.alpha, 0.7f, 0.9f);
		Engine.RunFrames(50);
		Assert.Equal(0f, hud.LeftDamageMark.alpha);
		// Fifty more frames fade the side mark to zero alpha and switch the flash off.
		Assert.False(pain.gameObject.activeSelf);

		// Silent damage shows nothing; the next flash reuses the faded one.
		Hit(CharacterDamage.DamageDirection.RIGHT_SIDE, true);
		Assert.False(hud.RightDamageMark.Visible);
		Hit(CharacterDamage.DamageDirection.UNKNOWN_SIDE);
		// A hit from an unknown side lights both side marks.
		Assert.True(hud.LeftDamageMark.Visible && hud.RightDamageMark.Visible);
		Assert.Equal(1, hud.PainPanel.transform.childCount);
		// Hit points after three 10-point hits, the silent one among them.
		Assert.Equal(70f, FPSPlayer.Instance.hitPoints);

		// The death waits for the message label to hide.
		hud.KillPlayer(0.5f);
		hud.MessageLabel.Visible = true;
		Engine.RunFrames(50);
		Assert.False(FPSPlayer.Instance.IsDead);
		hud.MessageLabel.Visible = false;
		Engine.Frame();
		// One frame after the label hides, the player is dead.
		Assert.True(FPSPlayer.Instance.IsDead);
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}

	[Fact]
	public void OutburstIsWarnedOfThenCountedDownWhileItsRadiationBlacksTheScreenOutGreen()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL2);
		Engine.RunFrames(10);
		Assert.Equal("Anomaly outburst in 1 d 23 h 59 min", hud.AnomalyOutburstWarningLabel.text);
		Assert.False(hud.OutburstCountdownLabel.Visible);
		Assert.Equal(0f, hud.BlackoutPanel.alpha);

		// 2879 is 1 d 23 h 59 min in minutes (47 × 60 + 59), the whole warning, so this single
		// frame takes the game to the outburst.
		Engine.Frame(2879f);
		Engine.RunFrames(60);
		Assert.False(hud.AnomalyOutburstWarningLabel.Visible);
		Assert.True(hud.OutburstCountdownLabel.Visible);
		Assert.Equal("The outburst ends in 119 min", hud.OutburstCountdownLabel.text);
		// The blackout takes the green channel while its alpha stays low, between 0.05 and 0.3.
		Assert.Equal(Color.green.g, hud.BlackoutTexture.color.g);
		Assert.InRange(hud.BlackoutPanel.alpha, 0.05f, 0.3f);

		// After the outburst, the player cured with an antirad through the virus icon: the screen
		// clears.
		Engine.Frame(130f);
		GameClient.player.Inventory.AddItem(Item.Create(Item.Types.REMEDY, 34, 1));
		// Clicking the virus icon uses the remedy just added.
		UICamera.Click(hud.VirusIcon.gameObject);
		Engine.RunFrames(5);
		Assert.Equal(0f, hud.BlackoutPanel.alpha);
		Assert.Equal(RadiationDamage.State.Clean, RadiationDamage.curRadationState);
		// The cure clears every debuff, so the list size is zero.
		Assert.Equal(0, GameClient.player.PlayerData.myDebuffsController.DebuffsList.size);
		Assert.False(hud.OutburstCountdownLabel.Visible);
		Assert.True(hud.AnomalyOutburstWarningLabel.Visible);
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}

	[Fact]
	public void CheckpointIndicatorSpinsThroughAPauseUnderThePauseLabelThenVanishes()
	{
		HUD hud = HUDTests.StartGame();
		hud.ShowCheckpointSaveIndicator();
		Engine.RunFrames(10);
		Assert.Equal("Checkpoint saved", hud.SaveIndicatorLabel.text);
		Assert.True(hud.SaveIndicatorLabel.Visible && hud.SaveIndicatorOverlayTexture.Visible);
		float angle = hud.SaveIndicatorTexture.transform.eulerAngles.z;
		// With the time scale at zero the game is paused, yet the indicator's angle keeps
		// changing.
		Time.timeScale = 0f;
		Engine.RunFrames(10);
		Assert.True(hud.PauseLabel.Visible);
		Assert.NotEqual(angle, hud.SaveIndicatorTexture.transform.eulerAngles.z);
		// Time.timeScale is global, so it is set back before the indicator is left to finish.
		Time.timeScale = 1f;
		Engine.RunFrames(150);
		Assert.False(hud.PauseLabel.Visible);
		Assert.False(hud.SaveIndicatorLabel.Visible || hud.SaveIndicatorTexture.Visible);
	}

	// The spot within reach, with the rod in the player's hand.
	static FishController FishingSpot(HUD hud)
	{
		Player player = GameClient.player;
		// Weapon 11 is the rod; it must be both equipped and set as the slot weapon to be in hand.
		WeaponItem rod = (WeaponItem)Item.Create(Item.Types.WEAPON, 11, 1);
		player.Inventory.AddItem(rod);
		player.AutoEquipItem(rod);
		player.InventorySlots.SetWeapon(rod);
		FishController spot = Spawn<FishController>("Fish", new Vector3(3f, 0f, 0f));
		// The spot's catch is set to item 33, so a catch can be counted in the inventory.
		spot.ItemType = Item.Types.REMEDY;
		spot.ItemID = 33;
		return spot;
	}

	// Presses fire once the slider is over the area (or off it).
	static void PullWhen(HUD hud, bool bOverArea)
	{
		// The slider is over the area when the vertical distance between the centres is at most
		// half the sum of both heights: with the area 60 high, that is within 30 plus half the
		// slider's height. The loop stops after 200 frames even if that state never comes.
		for (int i = 0; i < 200 && Mathf.Abs(hud.FishCatchingSlider.transform.localPosition.y - hud.FishCatchingArea.transform.localPosition.y) <= (hud.FishCatchingArea.height + hud.FishCatchingSlider.height) / 2 != bOverArea; i++)
			Engine.Frame();
		// A press and a release make one tap on fire.
		UICamera.Press(hud.FireButton.gameObject, true);
		UICamera.Press(hud.FireButton.gameObject, false);
	}

	[Fact]
	public void FireCastsTheRodAndPullsTheFishOutWhenTheSliderIsOverTheAreaAndPuttingTheRodAwayCancels()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		FishingSpot(hud);
		UICamera.Click(hud.FireButton.gameObject);
		Assert.True(hud.FishCatchingSlider.Visible && hud.FishCatchingArea.Visible && hud.FishCatchingTexture.Visible);
		float y = hud.FishCatchingSlider.transform.localPosition.y;
		Engine.RunFrames(10);
		// After the cast the slider moves down.
		Assert.True(hud.FishCatchingSlider.transform.localPosition.y < y);

		PullWhen(hud, false);
		// A miss shrinks the area; the asserted heights fall 60, 42, 29, each about 0.7 of the one
		// before.
		Assert.Equal(42, hud.FishCatchingArea.height);
		PullWhen(hud, true);
		Assert.False(hud.FishCatchingSlider.Visible);
		Assert.Equal(1, GameClient.player.Inventory.GetTotalAmount(33));
		Engine.Frame();
		// The spot is removed one frame after the catch, since Unity destroys objects at the end
		// of the frame.
		Assert.Null(Object.FindObjectOfType<FishController>());

		FishingSpot(hud);
		UICamera.Click(hud.FireButton.gameObject);
		Assert.True(hud.FishCatchingArea.Visible);
		// A new spot starts with the full area of 60.
		Assert.Equal(60, hud.FishCatchingArea.height);
		// Taking the rod out of the hand cancels fishing on the next frame.
		GameClient.player.InventorySlots.SetWeapon(null);
		Engine.Frame();
		Assert.False(hud.FishCatchingArea.Visible);
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}

	[Fact]
	public void ThirdMissLosesTheFishAndEmptiesTheSpot()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		FishingSpot(hud);
		UICamera.Click(hud.FireButton.gameObject);
		PullWhen(hud, false);
		PullWhen(hud, false);
		Assert.Equal(29, hud.FishCatchingArea.height);
		PullWhen(hud, false);
		Assert.False(hud.FishCatchingArea.Visible);
		Engine.Frame();
		Assert.Null(Object.FindObjectOfType<FishController>());
		// After the third miss nothing of item 33 was caught.
		Assert.Equal(0, GameClient.player.Inventory.GetTotalAmount(33));
	}

	// The shown debuff buttons in their row: icon, count, position.
	static string Shown(HUD hud)
	{
		// Buttons are read in child order; Trim drops the last space, so an empty row gives "".
		string shown = "";
		Transform group = hud.DebuffsGroup.transform;
		for (int i = 0; i < group.childCount; i++)
		{
			UIDebuffButton button = group.GetChild(i).GetComponent<UIDebuffButton>();
			if (button.Visible)
				shown += button.DynamicIcon + button.Text + "@" + button.transform.localPosition.x + " ";
		}
		return shown.Trim();
	}

	[Fact]
	public void DebuffsTakeAButtonForEachKindCountingItsOwnAndWaitForAFreeOne()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		DebuffsController debuffs = GameClient.player.PlayerData.myDebuffsController;
		BaseDebuff[] applied = new BaseDebuff[7];
		for (int i = 0; i < 7; i++)
			debuffs.ApplyDebuff(applied[i] = new BaseDebuff(i < 6 ? i + 1 : 1, 0f));
		// Five buttons 50 apart; the sixth kind, fear, waits for a free one.
		Assert.Equal("bleeding2@0 fracture@50 poisoning@100 hunger@150 cold@200", Shown(hud));
		debuffs.ClearDebuff(applied[1]);
		// Fear takes the freed button in place, at 50.
		Assert.Equal("bleeding2@0 fear@50 poisoning@100 hunger@150 cold@200", Shown(hud));
		debuffs.ClearDebuff(applied[6]);
		debuffs.ClearDebuff(applied[2]);
		// Clearing the second bleeding drops its count; clearing poisoning moves hunger and cold
		// one place left.
		Assert.Equal("bleeding@0 fear@50 hunger@100 cold@150", Shown(hud));
	}

	[Fact]
	public void HiddenAndUnknownDebuffsGetNoButtonAndOneClearedInTheQueueNeverShows()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		DebuffsController debuffs = GameClient.player.PlayerData.myDebuffsController;
		debuffs.ApplyDebuff(new BaseDebuff(1, 0f) { IsHidden = true });
		debuffs.ApplyDebuff(new BaseDebuff(20, 0f));
		// A hidden debuff and type 20 get no button.
		Assert.Equal("", Shown(hud));
		BaseDebuff first = new BaseDebuff(1, 0f), queued = new BaseDebuff(6, 0f);
		debuffs.ApplyDebuff(first);
		for (int i = 2; i <= 6; i++)
			debuffs.ApplyDebuff(i < 6 ? new BaseDebuff(i, 0f) : queued);
		// The queued fear is cleared before a button comes free, so it never shows.
		debuffs.ClearDebuff(queued);
		debuffs.ClearDebuff(first);
		// The row closes up from 0 once bleeding is cleared.
		Assert.Equal("fracture@0 poisoning@50 hunger@100 cold@150", Shown(hud));
	}
}
