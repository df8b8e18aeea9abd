using UnityEngine;

/// <summary>
/// A guarded zone: once the player enters, the security system counts its TTL (real seconds)
/// down, and kills the player who is still inside when it runs out. The system the player is in
/// is the active one.
/// </summary>
public class SecuritySystemTrigger : CachedMonoBehaviour
{
	public static SecuritySystemTrigger ActiveSecuritySystem { get; private set; }

	public float TimeToLive = 60f;

	public float TTL { get; private set; }

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<FPSPlayer>() == null)
			return;
		TTL = TimeToLive;
		ActiveSecuritySystem = this;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<FPSPlayer>() != null && ActiveSecuritySystem == this)
			ActiveSecuritySystem = null;
	}

	void Update()
	{
		if (ActiveSecuritySystem != this)
			return;
		TTL -= Time.deltaTime;
		if (TTL <= 0f)
		{
			ActiveSecuritySystem = null;
			FPSPlayer.Instance.ApplyDamage(CachedTransform, FPSPlayer.Instance.hitPoints, Debuffs.DamageType.NOTYPE, DeathReason.SECURITY_SYSTEM, true, CharacterDamage.DamageDirection.UNKNOWN_SIDE, false, Color.red);
		}
	}
}
