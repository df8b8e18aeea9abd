/// <summary>
/// The labels of the task details' focus button, by their index in the button.
/// </summary>
public enum TDFocusButLabelsIndex
{
	ACTIVE_TASK_LABEL
}
