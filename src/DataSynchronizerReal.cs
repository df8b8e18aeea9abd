// Stand-in for the game's server connection: there is no game server here. A connection does
// nothing: no points and no data come, so nothing of the player's changes.
public class DataSynchronizerReal
{
	public static readonly DataSynchronizerReal S = new DataSynchronizerReal();

	public void ProcessConnectionAsync(DataSyncParameters parameters)
	{
	}
}
