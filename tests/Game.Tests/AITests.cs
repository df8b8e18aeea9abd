using AIHelpers;
using UnityEngine;
using Xunit;

// Mobs with the player in one scene: the player faces +z from the origin on layer 10. A seeing
// mob's range is 10 and its cone 30 to 90 degrees as its aggression goes from 0 to 10.
public class AITests : EngineTest
{
	static FPSPlayer Player()
	{
		FPSPlayer player = Spawn<FPSPlayer>("player", Vector3.zero);
		player.gameObject.layer = 10;
		player.Collision = player.gameObject.AddComponent<CharacterController>();
		player.FPSWalkerComponent = player.gameObject.AddComponent<FPSWalker>();
		GameClient.player = new Player();
		return player;
	}

	// The game from its start, the player holding a pistol with the rounds, which its weapon
	// button's long press chose from the list.
	internal static HUD Armed(int rounds)
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		Item pistol = Item.Create(Item.Types.WEAPON, 1, 1);
		GameClient.player.Inventory.AddItem(pistol);
		GameClient.player.AutoEquipItem(pistol);
		GameClient.player.Inventory.AddItem(Item.Create(Item.Types.AMMO, 20, rounds));
		UICamera.Press(hud.WeaponButtons[0].gameObject, true);
		Engine.RunFrames(30);
		UICamera.Press(hud.WeaponButtons[1].gameObject, false);
		return hud;
	}

	internal static void Fire()
	{
		UICamera.Press(HUD.Instance.FireButton.gameObject, true);
		UICamera.Press(HUD.Instance.FireButton.gameObject, false);
	}

	static AI Teleporter(Vector3 at)
	{
		AI ai = Spawn<AI>("mob", at);
		ai.gameObject.AddComponent<Collider>();
		ai.Teleporter.IsTeleporter = true;
		ai.Teleporter.MinTPTime = ai.Teleporter.MaxTPTime = 3f;
		Engine.Frame();
		return ai;
	}

	// 1 deep, on a layer mobs look through for the player.
	static GameObject Wall(Vector3 at)
	{
		GameObject wall = new GameObject("wall");
		wall.layer = 11;
		wall.transform.position = at;
		wall.AddComponent<Collider>().size = new Vector3(4f, 10f, 1f);
		return wall;
	}

	[Fact]
	public void HitTeleporterVanishesAndComesBackBehindThePlayer()
	{
		Armed(2);
		AI ai = Teleporter(new Vector3(0f, 0f, 10f));
		ParticleSystem effect = Spawn<ParticleSystem>("out", Vector3.zero);
		effect.gameObject.AddComponent<AudioSource>();
		ai.Teleporter.OutPartSyst = effect;
		ai.Teleporter.OutSound = new AudioClip();
		Fire();
		ParticleSystem shown = ai.Teleporter.OutPartSyst;
		Assert.NotSame(effect, shown);
		Assert.True(shown.isPlaying);
		Assert.Equal(new Vector3(0f, 0f, 10f), shown.transform.position);
		// A second hit before it has gone starts no second hide.
		Engine.RunFrames(22);
		Fire();
		Assert.Same(shown, ai.Teleporter.OutPartSyst);
		Engine.RunFrames(14);
		Assert.False(ai.gameObject.activeSelf);
		Assert.False(shown.isPlaying);
		Assert.Equal(1, MasterSpawner.S.AllTriggerableObjects.size);
		Assert.True(MasterSpawner.S.AllTriggerableObjects.Contains(ai.gameObject));
		Engine.RunFrames(150);
		Assert.False(ai.gameObject.activeSelf);
		Engine.RunFrames(80);
		Assert.True(ai.gameObject.activeSelf);
		Assert.Equal(0, MasterSpawner.S.AllTriggerableObjects.size);
		Assert.Equal(new Vector3(0f, 0f, -7f), ai.transform.position);
		Assert.Equal(1f, ai.transform.forward.z, 3);
	}

	[Fact]
	public void TeleporterWithoutAFullPathGoesIdleOrStaysWhereItHid()
	{
		Armed(2);
		Transform player = FPSPlayer.Instance.transform;
		AI ai = Teleporter(new Vector3(0f, 0f, 10f));
		ai.State = MobState.Attacking;
		GameObject wall = Wall(new Vector3(0f, 0f, -3f));
		Fire();
		Engine.RunFrames(300);
		Assert.Equal(new Vector3(0f, 0f, -2.5f), ai.transform.position);
		Assert.Equal(MobState.Idle, ai.State);
		Assert.Equal(player.position, ai.realLastSeenPos);

		// Hit from behind the wall's place, the player runs too far: back where it hid, with its
		// state cleared.
		ai.State = MobState.Attacking;
		wall.SetActive(false);
		player.position = new Vector3(0f, 0f, -10f);
		Fire();
		player.position = new Vector3(0f, 0f, 60f);
		Engine.RunFrames(300);
		Assert.True(ai.gameObject.activeSelf);
		Assert.Equal(new Vector3(0f, 0f, -2.5f), ai.transform.position);
		Assert.Equal(MobState.Idle, ai.State);
		Assert.Equal(Vector3.zero, ai.realLastSeenPos);
	}

	// The mob stands at the point and faces the given point.
	static BetterAI Mob(Vector3 at, Vector3 facing)
	{
		BetterAI mob = Spawn<BetterAI>("mob", at);
		mob.transform.LookAt(facing);
		Engine.Frame();
		return mob;
	}

	[Fact]
	public void MobSeesThePlayerInFrontAndAttacks()
	{
		Player();
		BetterAI mob = Mob(new Vector3(0f, 0f, 12f), Vector3.zero);
		Assert.NotEqual(MobState.Attacking, mob.State);
		mob.transform.position = new Vector3(0f, 0f, 8f);
		mob.transform.LookAt(new Vector3(0f, 0f, 20f));
		Engine.Frame();
		Assert.NotEqual(MobState.Attacking, mob.State);
		mob.transform.LookAt(Vector3.zero);
		GameObject wall = Wall(new Vector3(0f, 0f, 4f));
		Engine.Frame();
		Assert.NotEqual(MobState.Attacking, mob.State);
		wall.SetActive(false);
		Engine.Frame();
		Assert.Equal(MobState.Attacking, mob.State);
		Assert.Equal(Vector3.zero, mob.Blind.TargetPosition);
		Assert.Equal(new Vector3(0f, 0f, 8f), mob.Blind.SeenFrom);
	}

	[Fact]
	public void CrouchingAndInvisibilityShortenTheRange()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		FPSPlayer player = FPSPlayer.Instance;
		AIVisionController vision = Mob(new Vector3(0f, 0f, 8f), Vector3.zero).Vision;
		Assert.True(vision.CanSeePlayerTarget());
		UICamera.Click(hud.CrouchButton.gameObject);
		Assert.False(vision.CanSeePlayerTarget());
		UICamera.Click(hud.CrouchButton.gameObject);
		GameClient.player.PlayerData.InvisibleMult = 0.5f;
		Assert.False(vision.CanSeePlayerTarget());
		player.transform.position = new Vector3(0f, 0f, 3.5f);
		Assert.True(vision.CanSeePlayerTarget());
	}

	[Fact]
	public void AggressionWidensTheConeAndTheNoConeRadius()
	{
		Player();
		// The player is 45 degrees off the mob's facing, 5 away.
		Vector3 at = new Vector3(-3.5355f, 0f, -3.5355f);
		BetterAI mob = Mob(at, at + Vector3.forward);
		mob.Vision.MinNoConeRadius = 2f;
		mob.Vision.MaxNoConeRadius = 4f;
		Assert.False(mob.Vision.CanSeePlayerTarget());
		mob.Hearing.HearSound(new HeardSoundData { SoundPosition = at + Vector3.up, SoundTime = Time.time, SoundHearingRange = 10f, SoundMemoryTime = 100f, AggresionPoints = 5f });
		Assert.Equal(60f, mob.Vision.CurVisionCone, 3);
		Assert.True(mob.Vision.CanSeePlayerTarget());
		// Behind the mob, 2.5 away: inside the no-cone radius only once it is angry.
		mob.transform.position = new Vector3(0f, 0f, 2.5f);
		mob.transform.LookAt(new Vector3(0f, 0f, 10f));
		Assert.True(mob.Vision.CanSeePlayerTarget());
		mob.Hearing.ForgetAllSounds();
		Assert.False(mob.Vision.CanSeePlayerTarget());
	}

	[Fact]
	public void ClickerSeesOnlyWhenItClicks()
	{
		Player();
		BetterAI mob = Mob(new Vector3(0f, 0f, 5f), new Vector3(0f, 0f, 10f));
		mob.Clicker.IsClicker = true;
		Assert.True(mob.Vision.CanSeePlayerTarget());
		mob.transform.LookAt(Vector3.zero);
		Assert.False(mob.Vision.CanSeePlayerTarget());
		Engine.RunFrames(160);
		Assert.Equal(MobState.Attacking, mob.State);
	}
}
