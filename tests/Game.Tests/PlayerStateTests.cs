/*
 * Tests health, debuffs, radiation and world triggers on a bare FPSPlayer with a new Player every
 * time. The constructor also clears the static god mode so it cannot carry over from another test.
 * Frame counts stand for time: 250 frames use 5 of the 10 seconds before an outburst, so each
 * frame is 0.02 s.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Debuffs;
using UnityEngine;
using Xunit;

// The player's health, debuffs and radiation, and what the world does to them.
public class PlayerStateTests : EngineTest
{
	public PlayerStateTests()
	{
		GameClient.player = new Player();
		FPSPlayer.GodMode = false;
	}

	static void Hit(FPSPlayer player, float damage, bool bIgnoreInvulnerability = false, DeathReason reason = DeathReason.UNKNOWN)
	{
		// Applies damage with no source, damage type or direction; only the amount, the
		// invulnerability override and the death reason vary.
		player.ApplyDamage(null, damage, DamageType.NOTYPE, reason, bIgnoreInvulnerability, CharacterDamage.DamageDirection.UNKNOWN_SIDE, false, Color.red);
	}

	[Fact]
	public void DamageSparesGodModeAndTheInvulnerableAndEndsInDeathWithItsReason()
	{
		FPSPlayer player = Spawn<FPSPlayer>("Player", Vector3.zero);
		// 30 damage from 100 leaves 70. God mode blocks the next hit even with invulnerability
		// ignored, and plain invulnerability blocks the third.
		Hit(player, 30f);
		FPSPlayer.GodMode = true;
		Hit(player, 30f, true);
		FPSPlayer.GodMode = false;
		player.IsInvulnerable = true;
		Hit(player, 30f);
		Assert.Equal(70f, player.hitPoints);
		Hit(player, 30f, true);
		Assert.Equal(40f, player.hitPoints);
		// 100 damage from 40 stops at 0, and a later hit on the dead player keeps radiation as the
		// death reason.
		Hit(player, 100f, true, DeathReason.RADIATION);
		Hit(player, 10f, true);
		Assert.Equal(0f, player.hitPoints);
		Assert.Equal(DeathReason.RADIATION, player.LastDeathReason);
	}

	[Fact]
	public void DebuffsTellTheirComingAndGoingAndTimedOnesEndWithTheirTime()
	{
		Spawn<FPSPlayer>("Player", Vector3.zero);
		DebuffsController debuffs = GameClient.player.PlayerData.myDebuffsController;
		List<string> events = new List<string>();
		debuffs.OnAppliedDebuff += (debuff) => events.Add("+" + debuff.GetTypeCode());
		debuffs.OnClearedDebuff += (debuff) => events.Add("-" + debuff.GetTypeCode());
		// Debuff 1 lasts 1 second and debuff 2 has no time limit.
		BaseDebuff lasting = new BaseDebuff(2, 0f);
		debuffs.ApplyDebuff(new BaseDebuff(1, 1f));
		debuffs.ApplyDebuff(lasting);
		// After 45 frames (0.9 s) both debuffs remain; after 10 more (1.1 s) the timed one has
		// ended.
		Engine.RunFrames(45);
		Assert.Equal(2, debuffs.DebuffsList.size);
		Engine.RunFrames(10);
		Assert.Same(lasting, Assert.Single(debuffs.DebuffsList));
		debuffs.ClearDebuff(lasting);
		// Clearing the same debuff twice reports only once, so the events end with a single -2.
		debuffs.ClearDebuff(lasting);
		Assert.Equal(new[] { "+1", "+2", "-1", "-2" }, events);
	}

	[Fact]
	public void OutburstsRadiateThePlayerOutsideShelterWhoLosesHealthOncePastAChangePlace()
	{
		FPSPlayer player = Spawn<FPSPlayer>("Player", Vector3.zero);
		OutburstController outburst = Spawn<OutburstController>("Outburst", Vector3.zero);
		outburst.OutburstInterval = 10f;
		outburst.OutburstDuration = 20f;
		RadiationController radiation = Spawn<RadiationController>("Radiation", Vector3.zero);
		radiation.OutburstRadiationPerSecond = 10f;
		int activations = 0;
		radiation.OnActivated += () => activations++;
		PlayerData data = GameClient.player.PlayerData;

		Engine.RunFrames(250);
		Assert.Equal(5f, outburst.SecondsTillOutburst, 1);
		Assert.False(outburst.IsInOutburst);
		Assert.False(radiation.IsActive);
		Assert.Equal(RadiationDamage.State.Clean, RadiationDamage.curRadationState);

		// 275 more frames bring the total to 10.5 s, half a second into the outburst: radiation is
		// active but no health is lost yet.
		Engine.RunFrames(275);
		Assert.True(radiation.IsActive);
		Assert.Equal(100f, player.hitPoints);
		// At 14 s the outburst has run 4 of its 20 s, so 16 remain and radiation is 10 × 4 = 40,
		// grade 1. Health drops, the radiation debuff is the only one and one infection is
		// counted.
		Engine.RunFrames(175);
		Assert.Equal(16f, outburst.OutburstSecondsLeft, 0);
		Assert.Equal(40f, radiation.CurrentRadiation, 0);
		Assert.Equal(1, radiation.Grade);
		Assert.True(player.hitPoints < 100f);
		Assert.Equal(RadiationDamage.State.Radiated, RadiationDamage.curRadationState);
		Assert.IsType<RadiationDamage>(Assert.Single(data.myDebuffsController.DebuffsList));
		Assert.Equal(1, GameClient.player.PlayerStatistics.TotalViralInfectionsCount);

		// Inside a surge-protected sanctuary, 850 frames (17 s) add no radiation. The outburst
		// ended at 30 s, so at 31 s the next one is 9 s away.
		Spawn<Sanctuary>("Sanctuary", Vector3.zero).OffersSurgeProtection = true;
		Engine.RunFrames(850);
		Assert.Equal(40f, radiation.CurrentRadiation, 0);
		Assert.False(outburst.IsInOutburst);
		Assert.Equal(9f, outburst.SecondsTillOutburst, 0);

		Assert.Equal(1, activations);
	}

	[Fact]
	public void ASecuritySystemKillsThePlayerStillInsideWhenItsTimeRunsOut()
	{
		FPSPlayer player = Spawn<FPSPlayer>("Player", Vector3.zero);
		player.gameObject.AddComponent<CharacterController>();
		// The zone sits 10 units ahead and lives for 1 second.
		SecuritySystemTrigger trigger = SpawnZone<SecuritySystemTrigger>("Security", new Vector3(0f, 0f, 10f));
		trigger.TimeToLive = 1f;
		Enter(trigger);
		// 24 frames after entering, the system is active. Moving the player back out lets 50
		// frames (1 s) pass without death.
		Engine.RunFrames(24);
		Assert.Same(trigger, SecuritySystemTrigger.ActiveSecuritySystem);
		player.transform.position = Vector3.zero;
		Engine.RunFrames(50);
		Assert.False(player.IsDead);

		// Entering again and staying 54 frames (1.08 s) kills the player with the security system
		// reason and clears the active system.
		Enter(trigger);
		Engine.RunFrames(54);
		Assert.True(player.IsDead);
		Assert.Equal(DeathReason.SECURITY_SYSTEM, player.LastDeathReason);
		Assert.Null(SecuritySystemTrigger.ActiveSecuritySystem);
	}
}
