/*
 * Flies an attack projectile from the origin along x and records what it hits. Launch gives it a
 * trigger collider, a 3-second lifetime and a callback that adds every collider it reports to the
 * shared list.
 */
using UnityEngine;
using Xunit;

public class ProjectileTests : EngineTest
{
	AttackProjectile Launch(Vector3 target, System.Collections.Generic.List<Collider> hits)
	{
		AttackProjectile p = Spawn<AttackProjectile>("spit", Vector3.zero);
		p.gameObject.AddComponent<Collider>().isTrigger = true;
		p.Direction = target;
		p.LifeTime = 3f;
		p.Callback = (col, projectile) => hits.Add(col);
		return p;
	}

	[Fact]
	public void FliesItsArcToTheTargetAndDiesAfterItsLifetime()
	{
		System.Collections.Generic.List<Collider> hits = new System.Collections.Generic.List<Collider>();
		AttackProjectile p = Launch(new Vector3(10f, 0f, 0f), hits);
		// 20 units a second over 10 units: at the target after half a second, on its height.
		Engine.RunFrames(26);
		Assert.Equal(10f, p.transform.position.x, 2);
		Assert.Equal(0f, p.transform.position.y, 2);
		Engine.RunFrames(124);
		// 150 frames (3 s) keep the projectile alive; two more destroy it, and Unity's overloaded
		// == then compares it equal to null.
		Assert.True(p != null);
		Engine.RunFrames(2);
		Assert.True(p == null);
	}

	[Fact]
	public void HitsOnlyCaredLayersAndNeverItsSource()
	{
		System.Collections.Generic.List<Collider> hits = new System.Collections.Generic.List<Collider>();
		AttackProjectile p = Launch(new Vector3(10f, 0f, 0f), hits);
		// It starts inside its source and flies through a wall on its way to the player.
		Collider source = Spawn<Collider>("source", Vector3.zero);
		// Only the player's collider on layer 11 is reported; the source on layer 10 and the wall
		// on layer 2 are passed through.
		source.gameObject.layer = 10;
		p.Source = source.gameObject;
		Collider wall = Spawn<Collider>("wall", new Vector3(4f, 0f, 0f));
		wall.gameObject.layer = 2;
		Collider player = Spawn<Collider>("player", new Vector3(10f, 0f, 0f));
		player.gameObject.layer = 11;
		Engine.RunFrames(15);
		Assert.Empty(hits);
		// After 15 frames the projectile is past the wall and has hit nothing, and its collider is
		// still enabled.
		Collider body = p.collider;
		Assert.True(body.enabled);
		Engine.RunFrames(15);
		Assert.Equal(new[] { player }, hits);
		Assert.False(body.enabled);
		// The hit disables the collider and destroys the projectile.
		Assert.True(p == null);
	}
}
