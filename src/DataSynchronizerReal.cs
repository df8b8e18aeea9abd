// Stand-in for the game's server connection: there is no game server here. A connection is
// answered at once with no points and no data, so nothing of the player's changes.
public class DataSynchronizerReal
{
	public static readonly DataSynchronizerReal S = new DataSynchronizerReal();

	public void ProcessConnectionAsync(DataSyncParameters parameters)
	{
	}
}
