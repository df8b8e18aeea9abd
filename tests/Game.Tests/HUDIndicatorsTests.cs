/*
 * Checks the HUD indicators of what is around the player: quest and site arrows, construction and
 * mob markers, the compass and crosshair, the target's health bar, artifact indicators and the
 * sanctuary notice. Shown joins the rounded positions of the visible widgets under a panel into
 * one string, so a whole set of markers can be compared with one assertion; Vector3Int makes that
 * "(x,y)" text.
 */
using UnityEngine;
using Xunit;

// The HUD's indicators of what is around the player, in the running game.
public class HUDIndicatorsTests : EngineTest
{
	// The positions of the visible widgets under the panel.
	static string Shown(Component panel)
	{
		string shown = "";
		for (int i = 0; i < panel.transform.childCount; i++)
		{
			UIWidget widget = panel.transform.GetChild(i).GetComponent<UIWidget>();
			if (widget.Visible)
				shown += Vector3Int(widget.transform.localPosition);
		}
		return shown;
	}

	static string Vector3Int(Vector3 v)
	{
		// Rounding to whole numbers keeps small float differences in the layout out of the string
		// comparisons.
		return "(" + Mathf.RoundToInt(v.x) + "," + Mathf.RoundToInt(v.y) + ")";
	}

	[Fact]
	public void QuestAndSiteArrowsPointAtTheirTargets()
	{
		HUD hud = HUDTests.StartGame();
		Player player = GameClient.player;
		QuestZoneTrigger zone = SpawnZone<QuestZoneTrigger>("Zone", new Vector3(-30f, 0f, 30f));
		// Zone ID 1 is where the first quest is handed in.
		zone.ID = 1;
		// The story's first quest reached its goal: it is delivered at its zone, ahead on the left.
		player.Inventory.AddItem(Item.Create(Item.Types.REMEDY, 31, 3));
		Engine.RunFrames(10);
		Assert.True(hud.QuestIndicator.Visible);
		// The zone at (−30, 30) is ahead on the left, so the arrow points up the left diagonal.
		Assert.Equal("(-32,32)", Vector3Int(hud.QuestIndicator.ArrowIndicator.transform.localPosition));

		// At nine in the evening the night message's button places a campfire's site.
		Engine.Frame(780f);
		UICamera.Click(hud.NightMessageButton.gameObject);
		UICamera.Click(PlaceholderPlacementController.Instance.PlaceButton.gameObject);
		FPSPlayer.Instance.transform.position = new Vector3(0f, 0f, -20f);
		Engine.RunFrames(10);
		Assert.True(hud.PlaceholderIndicator.Visible);
		Assert.False(hud.NightMessageButton.Visible);
		// From 20 back, the site is straight ahead, so the arrow points up.
		Assert.Equal("(0,45)", Vector3Int(hud.PlaceholderIndicator.ArrowIndicator.transform.localPosition));
		Assert.Equal(-80f, hud.QuestIndicator.transform.localPosition.x);
		// With two indicators shown they share the row at −80 and 80; once the quest's goes, the
		// site's indicator moves to 0.
		Assert.Equal(80f, hud.PlaceholderIndicator.transform.localPosition.x);
		Enter(zone);
		Engine.RunFrames(10);
		Assert.False(hud.QuestIndicator.Visible);
		Assert.Equal(0f, hud.PlaceholderIndicator.transform.localPosition.x);
	}

	[Fact]
	public void ConstructionsInViewAndAlertedMobsAroundAreIndicatedWithTheCompassAndCrosshair()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		Campfire campfire = Spawn<Campfire>("Campfire", new Vector3(5f, 0f, 20f));
		campfire.Type = 4;
		campfire.ArrowColor = Color.red;
		Spawn<Workbench>("Workbench", new Vector3(0f, 0f, -20f));
		Engine.RunFrames(3);
		// Only the campfire in view gets a marker; the workbench behind the player is left out.
		Assert.Equal("(166,33)", Shown(hud.ConstructionIndicatorsPanel));
		UISprite indicator = hud.ConstructionIndicatorsPanel.transform.GetChild(0).GetComponent<UISprite>();
		// The marker's phase follows the campfire's Type of 4.
		Assert.Equal(4, indicator.Phase);
		Assert.Equal(0.5f, indicator.alpha);
		campfire.AddFuel(60f);
		Engine.Frame();
		// Unfuelled, the marker is at half alpha; with fuel it takes the campfire's ArrowColor.
		Assert.Equal(Color.red, indicator.color);

		AI behind = Spawn<AI>("Mob", new Vector3(0f, 0f, -10f));
		behind.State = MobState.Attacking;
		AI right = Spawn<AI>("Mob", new Vector3(20f, 0f, 0f));
		right.State = MobState.LookingForPlayer;
		Engine.RunFrames(10);
		// The markers sit 250 from the centre, in the mobs' directions: behind at the bottom, on
		// the right at the right.
		Assert.Equal("(0,-250)(250,0)", Shown(hud.MobIndicatorsPanel));
		UIDebuffButton alert = hud.DebuffsGroup.transform.GetChild(0).GetComponent<UIDebuffButton>();
		Assert.True(alert.Visible);
		Assert.Equal("MonsterAlertIndicator", alert.DynamicIcon);
		// The alert icon is at full alpha while a mob attacks and at half when a mob only
		// searches; it hides when no mob is alerted.
		Assert.Equal(1f, alert.Icon.alpha);
		behind.State = MobState.Idle;
		Engine.RunFrames(10);
		Assert.Equal("(250,0)", Shown(hud.MobIndicatorsPanel));
		Assert.Equal(0.5f, alert.Icon.alpha);
		right.State = MobState.Idle;
		Engine.RunFrames(10);
		Assert.Equal("", Shown(hud.MobIndicatorsPanel));
		Assert.False(alert.Visible);

		FPSPlayer.Instance.transform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
		hud.AnimateCrosshair(1f);
		Engine.RunFrames(10);
		// Turning the player 90° about the vertical axis turns the compass to 270°, that is −90°.
		Assert.Equal(270f, hud.Compass.transform.eulerAngles.z, 3);
		Assert.Equal(80, hud.Crosshair.width);
	}

	[Fact]
	public void MobSeeingThePlayerIsTheTargetWithItsHealthAndItsClicksAreNoticed()
	{
		HUD hud = AITests.Armed(2);
		BetterAI mob = Spawn<BetterAI>("Mob", new Vector3(0f, 0f, 8f));
		mob.gameObject.AddComponent<Collider>();
		// The mob faces the player at the origin, so it sees the player.
		mob.transform.LookAt(Vector3.zero);
		mob.Health = 40f;
		mob.Clicker.IsClicker = true;
		Engine.RunFrames(5);
		Assert.True(hud.TargetHealthBar.Visible);
		Assert.Equal("40", hud.TargetHealthBarLabel.text);
		// 40 health fills 0.4 of the bar, which is full at 100.
		Assert.Equal(0.4f, hud.TargetHealthBar.Bar.fillAmount);
		Assert.Equal("(0,166)", Vector3Int(hud.TargetHealthBar.transform.localPosition));
		UIDebuffButton clicker = hud.DebuffsGroup.transform.GetChild(0).GetComponent<UIDebuffButton>();
		Assert.Equal("ClickerIndicator", clicker.DynamicIcon);
		Assert.True(clicker.Icon.alpha < 1f);
		UIDebuffButton alert = hud.DebuffsGroup.transform.GetChild(1).GetComponent<UIDebuffButton>();
		Assert.Equal(1f, alert.Icon.alpha);
		AITests.Fire();
		Engine.Frame();
		// One shot takes 25, from 40 down to 15.
		Assert.Equal("15", hud.TargetHealthBarLabel.text);

		// Crouched, the player is out of its sight: it searches where it saw the player, then
		// goes idle.
		UICamera.Click(hud.CrouchButton.gameObject);
		Engine.RunFrames(150);
		// Crouched, the player is out of sight; the alert dims to half while the mob searches, and
		// hides after it goes idle.
		Assert.Equal(0.5f, alert.Icon.alpha);
		Engine.RunFrames(500);
		Assert.False(alert.Visible);
		Assert.False(hud.TargetHealthBar.Visible);

		// Seen again, it is shot dead.
		UICamera.Click(hud.CrouchButton.gameObject);
		Engine.RunFrames(150);
		Assert.True(hud.TargetHealthBar.Visible);
		AITests.Fire();
		Engine.Frame();
		// The second shot kills the mob, so the target bar hides at once, and the clicker notice
		// goes some frames later.
		Assert.False(hud.TargetHealthBar.Visible);
		Engine.RunFrames(150);
		Assert.False(clicker.Visible);
	}

	[Fact]
	public void ArtifactsNearAnAnomalyAreIndicatedAndAClosedArtifactSlotIsEmptied()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		Player player = GameClient.player;
		Item helmet = Item.Create(Item.Types.ARMOR, 5, 1);
		player.Inventory.AddItem(helmet);
		player.AutoEquipItem(helmet);
		for (int i = 0; i < 2; i++)
		{
			player.Inventory.AddItem(Item.Create(Item.Types.ARTIFACT, 50, 1));
			// Both artifact 50s are equipped; one of them relies on the helmet's slot.
			player.AutoEquipArtifact(50, false);
		}
		Spawn<Anomalies.RandomAnomaly>("Anomaly", new Vector3(0f, 0f, 15f));
		Engine.RunFrames(3);
		UIArtifactIndicatorButton indicator = hud.ArtifactIndicatorsGroup.transform.GetChild(0).GetComponent<UIArtifactIndicatorButton>();
		Assert.Equal("artifact_jellyfish", indicator.DynamicIcon);
		Assert.True(hud.ArtifactIndicatorsGroup.transform.GetChild(1).gameObject.activeSelf);
		player.InventorySlots.RemoveItem(helmet);
		Engine.RunFrames(3);
		// Removing the helmet empties artifact slot 41 and hides its indicator.
		Assert.Null(player.InventorySlots.GetItemForSlot(41));
		Assert.False(hud.ArtifactIndicatorsGroup.transform.GetChild(1).gameObject.activeSelf);
		UICamera.Click(indicator.gameObject);
		Engine.RunFrames(20);
		// Clicking an artifact indicator opens its item info window.
		Assert.IsType<ItemInfoWindow>(UIWindowsManager.TopWindow);
	}

	[Fact]
	public void PlayerInsideASanctuaryIsShownItsShelterNotice()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL2);
		// The sanctuary is spawned where the player stands, so the player is inside it at once.
		Spawn<Sanctuary>("Sanctuary", Vector3.zero).OffersSurgeProtection = true;
		Engine.RunFrames(3);
		UIDebuffButton notice = hud.DebuffsGroup.transform.GetChild(0).GetComponent<UIDebuffButton>();
		Assert.True(notice.Visible);
		Assert.Equal("virusProtection", notice.DynamicIcon);
	}
}
