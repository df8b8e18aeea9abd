/// <summary>
/// A part of a task, with its description.
/// </summary>
public class SubTaskData : BaseTaskData
{
	public string Description = string.Empty;
}
