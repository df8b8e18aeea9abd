/// <summary>
/// The status bar over the game's menus: the player's level, currencies and health as it last
/// showed them.
/// </summary>
public class UIStatusBar : CachedMonoBehaviour
{
	public static UIStatusBar Instance { get; private set; }

	public float Experience;
	public int HardCurrency;
	public float Health;
	public int SoftCurrency;

	void Awake()
	{
		Instance = this;
	}

	public void UpdateExperience()
	{
		Experience = GameClient.player.PlayerData.Level;
	}

	public void UpdateHardCurrency()
	{
		HardCurrency = GameClient.Account.HardCurrency;
	}

	public void UpdateHealth()
	{
		Health = GameClient.player.PlayerData.SavedHitPoints;
	}

	// The bar shows neither the radiation nor the weight.
	public void UpdateRadiation()
	{
	}

	public void updateWeight()
	{
	}

	public void UpdateSoftCurrency()
	{
		SoftCurrency = GameClient.Account.SoftCurrency;
	}
}
