using UnityEngine;
using Xunit;

// Mobs with the player in one scene: the player faces +z from the origin on layer 10.
public class AITests : EngineTest
{
	static FPSPlayer Player()
	{
		FPSPlayer player = Spawn<FPSPlayer>("player", Vector3.zero);
		player.gameObject.layer = 10;
		player.Collision = player.gameObject.AddComponent<CharacterController>();
		player.FPSWalkerComponent = player.gameObject.AddComponent<FPSWalker>();
		return player;
	}

	static AI Teleporter(Vector3 at)
	{
		Spawn<MasterSpawner>("spawner", Vector3.zero);
		AI ai = Spawn<AI>("mob", at);
		ai.Teleporter.IsTeleporter = true;
		ai.Teleporter.MinTPTime = ai.Teleporter.MaxTPTime = 3f;
		Engine.Frame();
		return ai;
	}

	static void Wall(Vector3 at)
	{
		new GameObject("wall").AddComponent<Collider>().transform.position = at;
	}

	[Fact]
	public void HitTeleporterVanishesAndComesBackBehindThePlayer()
	{
		Player();
		AI ai = Teleporter(new Vector3(0f, 0f, 10f));
		ParticleSystem effect = Spawn<ParticleSystem>("out", Vector3.zero);
		effect.gameObject.AddComponent<AudioSource>();
		ai.Teleporter.OutPartSyst = effect;
		ai.Teleporter.OutSound = new AudioClip();
		ai.OnHitByPlayer();
		ParticleSystem shown = ai.Teleporter.OutPartSyst;
		Assert.NotSame(effect, shown);
		Assert.True(shown.isPlaying);
		Assert.Equal(new Vector3(0f, 0f, 10f), shown.transform.position);
		Engine.RunFrames(36);
		Assert.False(ai.gameObject.activeSelf);
		Assert.False(shown.isPlaying);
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
		FPSPlayer player = Player();
		AI ai = Teleporter(new Vector3(0f, 0f, 10f));
		ai.State = MobState.Attacking;
		Wall(new Vector3(0f, 0f, -3f));
		ai.OnHitByPlayer();
		Engine.RunFrames(300);
		Assert.Equal(new Vector3(0f, 0f, -2.5f), ai.transform.position);
		Assert.Equal(MobState.Idle, ai.State);
		Assert.Equal(player.transform.position, ai.realLastSeenPos);

		// Too far from the player: back where it hid, with its state cleared.
		ai.State = MobState.Attacking;
		player.transform.position = new Vector3(0f, 0f, 60f);
		ai.OnHitByPlayer();
		Engine.RunFrames(300);
		Assert.True(ai.gameObject.activeSelf);
		Assert.Equal(new Vector3(0f, 0f, -2.5f), ai.transform.position);
		Assert.Equal(MobState.Idle, ai.State);
		Assert.Equal(Vector3.zero, ai.realLastSeenPos);
	}
}
