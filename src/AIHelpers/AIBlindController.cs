using UnityEngine;

namespace AIHelpers
{
	/// <summary>
	/// Remembers where the mob stood and where it saw its target when it went to attack.
	/// </summary>
	[System.Serializable]
	public class AIBlindController
	{
		[System.NonSerialized]
		public Vector3 SeenFrom, TargetPosition;

		public void OnSeenTarget(Vector3 from, Vector3 target)
		{
			SeenFrom = from;
			TargetPosition = target;
		}
	}
}
