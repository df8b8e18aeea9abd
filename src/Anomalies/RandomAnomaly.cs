using System.Collections.Generic;
using UnityEngine;

namespace Anomalies
{
	/// <summary>
	/// An anomaly of a kind given by ID, which knows whether the player has entered it. The
	/// anomalies present are listed for the queries below.
	/// </summary>
	public class RandomAnomaly : MonoBehaviour
	{
		public int ID;
		public bool Entered { get; private set; }

		private static readonly List<RandomAnomaly> present = new List<RandomAnomaly>();

		void Awake()
		{
			present.Add(this);
		}

		void OnDestroy()
		{
			present.Remove(this);
		}

		void OnTriggerEnter(Collider other)
		{
			if (other.GetComponent<FPSPlayer>() != null) Entered = true;
		}

		public static int GetEnteredAnomaliesCount(int id)
		{
			int count = 0;
			foreach (RandomAnomaly a in present) {
				if (a.ID == id && a.Entered) count++;
			}
			return count;
		}

		/// <summary>
		/// Squared distance from position to the nearest anomaly (float.MaxValue when there is
		/// none); the search stops at the first one within nearDistance. flat measures on the
		/// ground plane.
		/// </summary>
		public static float GetNearestAnomalySqrDistance(Vector3 position, float nearDistance, bool flat, out RandomAnomaly nearest)
		{
			return Useful.GetNearestSqrDistance(present, position, nearDistance, flat, false, out nearest);
		}
	}
}
