/*
 * Tests an interpolator that reads values off a curve or a straight line over its duration, in
 * game or real time, and a group that spaces its children by alignment. Frames here run 0.02 s
 * each.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HUDControlsTests : EngineTest
{
	static readonly AnimationCurve Swell = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.2f, 1.5f), new Keyframe(0.4f, 1f));

	[Fact]
	public void InterpolatorFollowsItsCurveOverItsDurationAndStopsAtTheEnd()
	{
		CustomInterpolator swell = new CustomInterpolator(Swell);
		Assert.Equal(0.4f, swell.Duration);
		swell.Start();
		Engine.RunFrames(5, 0.02f);
		// 5 frames are 0.1 s, halfway to the key at 0.2, and 1.25 is halfway from 1 to 1.5.
		Assert.Equal(1.25f, swell.GetValue(), 3);
		// A longer duration stretches the curve; the time already passed counts.
		swell.Duration = 0.8f;
		// 0.1 s of 0.8 maps to curve time 0.05, a quarter of the way to the key, which gives
		// 1.125.
		Assert.Equal(1.125f, swell.GetValue(), 3);
		Assert.True(swell.IsActive);
		Engine.RunFrames(40, 0.02f);
		Assert.True(swell.IsActive);
		// Past its 0.8 s it stays active until read; that read gives the last value and ends it.
		Assert.Equal(1f, swell.GetValue(), 3);
		Assert.False(swell.IsActive);

		// Without a curve it runs in a straight line between its values.
		CustomInterpolator line = new CustomInterpolator(1f, 10f, 20f);
		line.Start();
		Engine.RunFrames(25, 0.02f);
		Assert.Equal(15f, line.GetValue(), 3);
		// 0.5 s of 1 gives 15; 17.5 fits reading 0.25 s ahead, 0.75 of the way from 10 to 20.
		Assert.Equal(17.5f, line.GetValue(0.25f), 3);
	}

	[Fact]
	public void GameTimeInterpolatorWaitsWhileThePauseLastsAndRealTimeOneRuns()
	{
		CustomInterpolator gameTime = new CustomInterpolator(1f, 0f, 1f);
		CustomInterpolator realTime = new CustomInterpolator(1f, 0f, 1f, true);
		gameTime.Start();
		realTime.Start();
		Time.timeScale = 0f;
		Engine.RunFrames(60, 0.02f);
		// At time scale 0 the game-time interpolator stays at 0, while the one made with true runs
		// out its 1 s.
		Assert.Equal(0f, gameTime.GetValue(), 3);
		Assert.Equal(1f, realTime.GetValue(), 3);
		Assert.True(gameTime.IsActive);
		Assert.False(realTime.IsActive);
	}

	[Fact]
	public void ControlsGroupLaysItsChildrenOutByItsAlignment()
	{
		UIControlsGroup group = Spawn<UIControlsGroup>("group", Vector3.zero);
		group.Step = new Vector2(50f, 0f);
		Transform[] children = new Transform[3];
		for (int i = 0; i < children.Length; i++)
		{
			children[i] = new GameObject("child" + i).transform;
			children[i].parent = group.transform;
		}
		group.Reposition();
		Assert.Equal(new Vector3(-50f, 0f, 0f), children[0].localPosition);
		Assert.Equal(new Vector3(50f, 0f, 0f), children[2].localPosition);

		// A hidden child keeps its place and the others close the gap.
		children[1].gameObject.SetActive(false);
		group.alignment = UIControlsGroup.Alignment.RIGHT;
		group.Reposition(true);
		Assert.Equal(new Vector3(-50f, 0f, 0f), children[0].localPosition);
		Assert.Equal(Vector3.zero, children[1].localPosition);
		Assert.Equal(Vector3.zero, children[2].localPosition);

		group.alignment = UIControlsGroup.Alignment.LEFT;
		group.Reposition();
		// Without true the hidden child takes a slot again, so child 2 lands in the third slot
		// from 0, at 100.
		Assert.Equal(new Vector3(100f, 0f, 0f), children[2].localPosition);
	}
}
