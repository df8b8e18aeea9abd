/*
 * Tests the day clock, fishing spots and nearby-mob queries in the engine's test scene. The
 * constructor sets a fresh GameClient.player, so day counts and caught items land on a clean
 * player. DayController is spawned and advanced with Engine.RunFrames. The fishing and mob tests
 * spawn an FPSPlayer at the origin and place spots and mobs at known distances from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The day clock, the fishing spots and the mobs around the player.
public class WorldTests : EngineTest
{
	public WorldTests()
	{
		GameClient.player = new Player();
	}

	[Fact]
	public void TheDayClockCountsGameTimeFromItsStartHourAndTellsEachNewTimeOfTheDay()
	{
		DayController day = Spawn<DayController>("Day", Vector3.zero);
		day.DayLength = 24f;
		// The length is set before ResetStartTime, so the clock starts from its start hour with
		// that length.
		day.ResetStartTime();
		List<TimeOfTheDay> changes = new List<TimeOfTheDay>();
		day.OnTimeOfTheDayChanged += changes.Add;
		Engine.RunFrames(155);
		Assert.Equal(11, day.CurrentHour);
		Assert.Equal(TimeOfTheDay.Day, day.CurrentDayTime);
		Engine.RunFrames(750);
		Assert.Equal(2, day.Day);
		Assert.Equal(2, GameClient.player.PlayerData.Day);
		// After 905 frames in all the clock is on day 2 at 126 minutes, 2:06, compared to zero
		// decimal places.
		Assert.Equal(2 * 60 + 6, day.curMinutes, 0);
		// Each new time of the day is reported once and in order; no change repeats an earlier
		// one.
		Assert.Equal(new[] { TimeOfTheDay.Day, TimeOfTheDay.Evening, TimeOfTheDay.Night }, changes);
	}

	[Fact]
	public void FishingIsAllowedNearASpotAndACaughtFishGoesToTheInventory()
	{
		Spawn<FPSPlayer>("Player", Vector3.zero);
		FishController far = Spawn<FishController>("Fish", new Vector3(20f, 0f, 0f));
		// A spot 20 units away does not allow fishing, while one at 3 units does.
		Assert.False(FishingRod.IsFishingAllowed());
		FishController near = Spawn<FishController>("Fish", new Vector3(3f, 0f, 0f));
		near.ItemType = Item.Types.THROWABLE;
		near.ItemID = 7;
		Assert.True(FishingRod.IsFishingAllowed());

		near.OnCatchResult(FishCatchResults.FAILED_ATTEMPT);
		Engine.Frame();
		// A failed attempt leaves the spot in place; Unity's overloaded == reports destroyed
		// objects as null.
		Assert.True(near != null);
		near.OnCatchResult(FishCatchResults.CAUGHT_FISH);
		far.OnCatchResult(FishCatchResults.FISHING_FAILED);
		Engine.Frame();
		// A caught fish and a failed fishing both remove their spot after a frame.
		Assert.True(near == null && far == null);
		// The catch is one item of the spot's ItemType and ItemID.
		Assert.Equal(7, Assert.Single(GameClient.player.Inventory.GetItemsByType(Item.Types.THROWABLE)).ID);
		Assert.False(FishingRod.IsFishingAllowed());
	}

	[Fact]
	public void MobsNearThePlayerAreListedWithTheirStatesAndAllAreCountedByState()
	{
		Spawn<FPSPlayer>("Player", Vector3.zero);
		AI near = Spawn<AI>("Mob", new Vector3(3f, 0f, 0f));
		near.State = MobState.Attacking;
		Spawn<AI>("Mob", new Vector3(30f, 0f, 0f)).State = MobState.Angry;
		AI hidden = Spawn<AI>("Mob", new Vector3(2f, 0f, 0f));
		hidden.State = MobState.Attacking;
		hidden.gameObject.SetActive(false);
		Spawn<BetterAI>("Mob", new Vector3(0f, 0f, 4f)).State = MobState.LookingForPlayer;

		BetterList<NearbyMobData> nearby = new BetterList<NearbyMobData>();
		// Both calls fill the same list, AI first and BetterAI second.
		AI.GetNPCSNearPlayer(100f, true, ref nearby);
		BetterAI.GetNPCSNearPlayer(100f, true, ref nearby);
		// The mob 30 units away and the inactive one are left out, leaving the AI at 3 units and
		// the BetterAI at 4.
		Assert.Equal(2, nearby.size);
		Assert.Same(near.transform, nearby[0].Trans);
		// The distance is squared: 3 units give 9.
		Assert.Equal(9f, nearby[0].SquareDistance);
		Assert.Equal(MobState.LookingForPlayer, nearby[1].State);
		// The state counters include inactive and far mobs, so Attacking counts both the near mob
		// and the hidden one.
		Assert.Equal(2, AI.MobStatesCounter[(int)MobState.Attacking]);
		Assert.Equal(1, AI.MobStatesCounter[(int)MobState.Angry]);
		Assert.Equal(1, BetterAI.MobStatesCounter[(int)MobState.LookingForPlayer]);

		// Destroying a mob takes it off its state's counter after a frame, bringing Attacking from
		// 2 to 1.
		UnityEngine.Object.Destroy(near.gameObject);
		Engine.Frame();
		Assert.Equal(1, AI.MobStatesCounter[(int)MobState.Attacking]);
	}
}
