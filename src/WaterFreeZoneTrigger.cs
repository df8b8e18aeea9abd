using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A puddle's zone (water or acid) in the scene. The zones present are listed for the query
/// below.
/// </summary>
public class WaterFreeZoneTrigger : MonoBehaviour
{
	public enum ZoneTypes : byte
	{
		WATER,
		ACID
	}

	public ZoneTypes ZoneType;

	private static readonly List<WaterFreeZoneTrigger> present = new List<WaterFreeZoneTrigger>();

	void Awake()
	{
		present.Add(this);
	}

	void OnDestroy()
	{
		present.Remove(this);
	}

	/// <summary>
	/// Squared distance from position to the nearest puddle of the zone type; float.MaxValue when
	/// there is none.
	/// </summary>
	public static float GetNearestPuddleSqrDistance(Vector3 position, ZoneTypes zoneType)
	{
		float best = float.MaxValue;
		foreach (WaterFreeZoneTrigger zone in present)
		{
			if (zone.ZoneType == zoneType)
				best = Mathf.Min(best, (zone.transform.position - position).sqrMagnitude);
		}
		return best;
	}

	// The player inside the zone can gather from its puddle.
	void OnTriggerEnter(Collider other)
	{
		FPSPlayer player = other.GetComponent<FPSPlayer>();
		if (player == null)
			return;
		player.IsInPuddle = true;
		player.PuddleZoneType = ZoneType;
	}

	void OnTriggerExit(Collider other)
	{
		FPSPlayer player = other.GetComponent<FPSPlayer>();
		if (player != null)
			player.IsInPuddle = false;
	}
}
