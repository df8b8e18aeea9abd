using UnityEngine;

/// <summary>
/// A sound a mob hears: where and when it was made, how far it carries, how long it is remembered
/// and how much aggression it brings.
/// </summary>
public class HeardSoundData
{
	public Vector3 SoundPosition;
	public float SoundTime;
	public float SoundHearingRange;
	public float SoundMemoryTime;
	public float AggresionPoints;
}
