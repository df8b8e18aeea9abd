using System;
using System.Collections.Generic;
using UnityEngine;

namespace Debuffs
{
	/// <summary>
	/// The radiation (virus) of a map with outbursts: the player takes radiation during an
	/// outburst, less inside a sanctuary that shelters from it (PlayerData.RadiationModificator).
	/// Radiation past each change
	/// place raises the grade, and each grade costs the player health every second. The first
	/// radiation taken activates the controller.
	/// </summary>
	public class RadiationController : CachedMonoBehaviour
	{
		public static RadiationController Contoroller { get; private set; }

		public float MaxRadiation = 100f;
		public List<float> RadiationChangePlaces = new List<float> { 25f, 50f, 75f };
		// Radiation taken each second of an outburst, without shelter.
		public float OutburstRadiationPerSecond = 0.5f;
		// The share of the radiation that reaches the player inside a sanctuary that shelters from
		// outbursts.
		public float ShelterRadiationFactor = 0f;
		// Health lost each second for each grade.
		public float DamagePerSecond = 0.2f;
		// The green blackout that blinks over the HUD while the player is radiated.
		public float BlackoutMaxAlpha = 0.5f;
		public float BlackoutFadeLength = 1f;
		public float BlackoutDelay = 2f;

		public Action OnActivated;
		public bool IsActive { get; private set; }

		private RadiationDamage debuff;

		public float CurrentRadiation
		{
			get { return GameClient.player.PlayerData.RadiationLevel; }
		}

		// The number of change places the radiation is past.
		public int Grade
		{
			get
			{
				int grade = 0;
				foreach (float place in RadiationChangePlaces)
				{
					if (CurrentRadiation > place)
						grade++;
				}
				return grade;
			}
		}

		void Awake()
		{
			Contoroller = this;
		}

		void Update()
		{
			Player player = GameClient.player;
			PlayerData data = player.PlayerData;
			data.RadiationModificator = Sanctuary.AllSanctuaries.Exists((sanctuary) => sanctuary.IsPlayerInside && sanctuary.OffersSurgeProtection) ? ShelterRadiationFactor : 1f;
			if (OutburstController.isInstantiated() && OutburstController.S.IsInOutburst)
				data.RadiationLevel = Mathf.Min(data.RadiationLevel + OutburstRadiationPerSecond * data.RadiationModificator * Time.deltaTime, MaxRadiation);

			bool bRadiated = data.RadiationLevel > 0f;
			if (bRadiated && !IsActive)
			{
				IsActive = true;
				if (OnActivated != null)
					OnActivated();
			}
			RadiationDamage.curRadationState = bRadiated ? RadiationDamage.State.Radiated : RadiationDamage.State.Clean;
			if (bRadiated && debuff == null)
			{
				player.PlayerStatistics.TotalViralInfectionsCount++;
				debuff = new RadiationDamage();
				data.myDebuffsController.ApplyDebuff(debuff);
				if (HUD.Instance != null)
					HUD.Instance.StartBlackout(BlackoutMaxAlpha, BlackoutFadeLength, BlackoutDelay, BlackoutTypes.VIRUS);
			}
			else if (!bRadiated && debuff != null)
			{
				data.myDebuffsController.ClearDebuff(debuff);
				debuff = null;
				if (HUD.Instance != null)
					HUD.Instance.StopBlackout();
			}

			int grade = Grade;
			if (grade > 0 && FPSPlayer.Instance != null)
				FPSPlayer.Instance.ApplyDamage(null, DamagePerSecond * grade * Time.deltaTime, DamageType.RADIATION, DeathReason.RADIATION, false, CharacterDamage.DamageDirection.UNKNOWN_SIDE, true, Color.green);
		}

		void OnDestroy()
		{
			RadiationDamage.curRadationState = RadiationDamage.State.Clean;
		}
	}
}
