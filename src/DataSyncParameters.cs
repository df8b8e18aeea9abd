/// <summary>
/// What a connection to the game's server exchanges.
/// </summary>
public class DataSyncParameters
{
	public bool SendPlayerData;
	public bool RequestPoints;
	public bool RequestStaticData;
	public bool IsSilent;

	public DataSyncParameters(bool sendPlayerData, bool requestPoints, bool requestStaticData, bool isSilent)
	{
		SendPlayerData = sendPlayerData;
		RequestPoints = requestPoints;
		RequestStaticData = requestStaticData;
		IsSilent = isSilent;
	}
}
