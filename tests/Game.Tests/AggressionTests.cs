/*
 * Tests a float-keyed sorted list and two aggression levels that add up heard sounds and drop each
 * one when its memory time runs out. Sound stamps each sound with the current time, so its memory
 * counts from when it is made.
 */
using UnityEngine;
using Xunit;

public class AggressionTests : EngineTest
{
	static HeardSoundData Sound(Vector3 at, float points, float memory, float range = 10f)
	{
		return new HeardSoundData { SoundPosition = at, SoundTime = Time.time, SoundHearingRange = range, SoundMemoryTime = memory, AggresionPoints = points };
	}

	[Fact]
	public void SortedListKeepsKeysAscending()
	{
		SortedBetterList<float, string> list = new SortedBetterList<float, string>((a, b) => a - b);
		foreach (float k in new[] { 3f, 1f, 2f, 5f, 2f, 0f }) list.Add(k, k.ToString());
		Assert.Equal(6, list.Count);
		for (int i = 1; i < list.Count; i++) Assert.True(list[i - 1].key <= list[i].key);
		Assert.Null(list[6]);
		list.RemoveAt(0);
		Assert.Equal(1f, list[0].key);
		list.Clear();
		Assert.Equal(0, list.Count);
	}

	[Fact]
	public void HeardSoundsRaiseAggressionUntilEachIsForgotten()
	{
		AI mob = Spawn<AI>("mob", Vector3.zero);
		AgressionLevelSList level = new AgressionLevelSList(mob.transform, 5f);
		// Inside maxMagnitude: full points. Halfway through the hearing range: 0.75 of them.
		Assert.Equal(4f, level.HearSound(Sound(new Vector3(3f, 0f, 0f), 4f, 1f)), 3);
		// At 20 and at the mob's own position the sound adds 0 and leaves LastHeardPosition alone.
		Assert.Equal(1.5f, level.HearSound(Sound(new Vector3(10f, 0f, 0f), 2f, 3f)), 3);
		Assert.Equal(0f, level.HearSound(Sound(new Vector3(20f, 0f, 0f), 2f, 3f)));
		Assert.Equal(0f, level.HearSound(Sound(Vector3.zero, 2f, 3f)));
		Assert.Equal(new Vector3(10f, 0f, 0f), level.LastHeardPosition);
		Assert.Equal(5.5f, level.agressionLevel, 3);
		Engine.RunFrames(60);
		// 60 frames outlast the first sound's 1-second memory but not the 3-second one, so only
		// 1.5 of the 4 + 1.5 remains.
		Assert.Equal(1.5f, level.agressionLevel, 3);
		Engine.RunFrames(110);
		Assert.Equal(0f, level.agressionLevel, 3);
	}

	[Fact]
	public void SlowVariantForgetsByItsOwnersMemory()
	{
		AI mob = Spawn<AI>("mob", Vector3.zero);
		mob.MemoryMod = 0.5f;
		AggressionLevel level = new AggressionLevel(mob);
		level.OnHeardSound(Sound(Vector3.one, 3f, 2f));
		level.OnHeardSound(Sound(Vector3.up, 1f, 4f));
		Assert.Equal(Vector3.up, level.LastHeardSoundPosition);
		Assert.Equal(4f, level.Value);
		Engine.RunFrames(60);
		// At 0.02 s a frame, 60 frames are 1.2 s and 110 more make 2.3 s. These checks therefore
		// fit memories of 2 and 4 s halved by MemoryMod 0.5.
		Assert.Equal(1f, level.Value);
		Engine.RunFrames(50);
		Assert.Equal(0f, level.Value);
	}
}
