/*
 * Tests components on the test engine: a mover and a rotater driven by Animator values, a mover
 * with no Animator, and particles that place themselves, play for EmitTime and then remove their
 * object.
 */
using AIHelpers;
using UnityEngine;
using Xunit;

public class ComponentTests : EngineTest
{
	[Fact]
	public void MoverAndRotaterFollowTheirAnimator()
	{
		GameObject go = new GameObject("walker");
		Animator animator = go.AddComponent<Animator>();
		go.AddComponent<CharacterController>();
		go.AddComponent<NoAnimationMover>();
		NoAnimationRotater rotater = go.AddComponent<NoAnimationRotater>();
		rotater.HasCurves = false;
		animator.SetFloat("RealSpeed", 2f);
		Engine.RunFrames(50);
		// RealSpeed 2 over 50 frames, one second, moves the object 2 units along z.
		Assert.Equal(2f, go.transform.position.z, 3);
		animator.SetFloat("RealSpeed", -1f);
		animator.SetFloat("Rotation", 1.8f);
		Engine.RunFrames(50);
		// A negative RealSpeed leaves the object where it was.
		Assert.Equal(2f, go.transform.position.z, 3);
		// 1.8 x 50 degrees a second for a second: facing 90 degrees round to the right.
		Assert.Equal(1f, go.transform.forward.x, 3);
	}

	[Fact]
	public void MoverWithoutAnimatorRemovesItsObject()
	{
		GameObject go = new GameObject("broken");
		go.AddComponent<NoAnimationMover>();
		Engine.Frame();
		// The object compares equal to null once it is destroyed, even though the test still holds
		// its reference.
		Assert.True(go == null);
		Assert.Contains(Engine.Log, line => line.StartsWith("Error: broken says"));
	}

	[Fact]
	public void SelfControlledParticlesPlayForTheirTimeAndVanish()
	{
		GameObject go = new GameObject("sparks");
		ParticleSystem system = go.AddComponent<ParticleSystem>();
		SelfControlledParticles particles = go.AddComponent<SelfControlledParticles>();
		particles.UseSystem = true;
		particles.EmitTime = 1f;
		particles.ScaleFactor = 2f;
		particles.Position = new Vector3(1f, 2f, 3f);
		Engine.Frame();
		Assert.True(system.isPlaying);
		Assert.Equal(new Vector3(1f, 2f, 3f), go.transform.position);
		Assert.Equal(new Vector3(2f, 2f, 2f), go.transform.localScale);
		Engine.RunFrames(49);
		Assert.True(go != null);
		// The first frame and 49 more make 50, the one-second EmitTime; two more frames stop the
		// system and remove the object.
		Engine.RunFrames(2);
		Assert.False(system.isPlaying);
		Assert.True(go == null);
	}
}
