// Stand-in for the game's server connection: there is no game server here. A connection is
// answered at once with no points and no data, so nothing of the player's changes; the
// parameters of the last connection are kept.
public class DataSynchronizerReal
{
	public static readonly DataSynchronizerReal S = new DataSynchronizerReal();

	public DataSyncParameters LastParameters { get; private set; }

	public void ProcessConnectionAsync(DataSyncParameters parameters)
	{
		LastParameters = parameters;
	}
}
