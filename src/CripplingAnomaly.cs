using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An anomaly that cripples the player. The anomalies present are listed for distance queries.
/// </summary>
public class CripplingAnomaly : MonoBehaviour
{
	private static readonly List<CripplingAnomaly> present = new List<CripplingAnomaly>();

	void Awake()
	{
		present.Add(this);
	}

	void OnDestroy()
	{
		present.Remove(this);
	}

	/// <summary>
	/// Squared distance from position to the nearest anomaly (float.MaxValue when there is none);
	/// the search stops at the first one within nearDistance. flat measures on the ground plane,
	/// activeOnly skips inactive anomalies.
	/// </summary>
	public static float GetNearestAnomalySqrDistance(Vector3 position, float nearDistance, bool flat, out CripplingAnomaly nearest, bool activeOnly)
	{
		return Useful.GetNearestSqrDistance(present, position, nearDistance, flat, activeOnly, out nearest);
	}
}
