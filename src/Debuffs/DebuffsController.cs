using System;
using UnityEngine;

namespace Debuffs
{
	/// <summary>
	/// The debuffs on the player, with the events of their coming and going.
	/// </summary>
	public class DebuffsController
	{
		public BetterList<BaseDebuff> DebuffsList = new BetterList<BaseDebuff>();

		public Action<BaseDebuff> OnAppliedDebuff;
		public Action<BaseDebuff> OnClearedDebuff;

		public void ApplyDebuff(BaseDebuff debuff)
		{
			debuff.EndTime = debuff.Duration > 0f ? Time.time + debuff.Duration : 0f;
			DebuffsList.Add(debuff);
			if (OnAppliedDebuff != null)
				OnAppliedDebuff(debuff);
		}

		public void ClearDebuff(BaseDebuff debuff)
		{
			if (DebuffsList.Remove(debuff) && OnClearedDebuff != null)
				OnClearedDebuff(debuff);
		}

		// Called each frame: the debuffs whose time is over are cleared.
		public void Update()
		{
			for (int i = DebuffsList.size - 1; i >= 0; i--)
			{
				BaseDebuff debuff = DebuffsList[i];
				if (debuff.EndTime > 0f && Time.time >= debuff.EndTime)
					ClearDebuff(debuff);
			}
		}
	}
}
