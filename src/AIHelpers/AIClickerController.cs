using UnityEngine;

namespace AIHelpers
{
	/// <summary>
	/// A clicker mob finds the player by its clicks, one each ClickPeriod, and not by sight.
	/// </summary>
	[System.Serializable]
	public class AIClickerController
	{
		public bool IsClicker;
		public float ClickPeriod = 3f;

		[System.NonSerialized]
		private float nextClickTime;

		// The mob that clicks; the HUD tells the player of each click.
		[System.NonSerialized]
		public Transform Owner;

		// True when a clicker clicks now; asked each update.
		public bool CheckClick()
		{
			if (!IsClicker || Time.time < nextClickTime) return false;
			nextClickTime = Time.time + ClickPeriod;
			if (HUD.Instance != null) HUD.Instance.OnClickerSound(Owner, ClickPeriod);
			return true;
		}
	}
}
