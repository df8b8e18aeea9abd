/// <summary>
/// A daily or weekly task of the global tasks window, with its description.
/// </summary>
public class GlobalTaskData : BaseTaskData
{
	public string Description = string.Empty;
}
