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
		nearest = null;
		float best = float.MaxValue;
		foreach (CripplingAnomaly a in present) {
			if (activeOnly && !a.gameObject.activeInHierarchy) continue;
			Vector3 v = a.transform.position - position;
			if (flat) v.y = 0;
			if (v.sqrMagnitude < best) {
				best = v.sqrMagnitude;
				nearest = a;
				if (best <= nearDistance*nearDistance) break;
			}
		}
		return best;
	}
}
