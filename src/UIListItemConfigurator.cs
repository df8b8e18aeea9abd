/// <summary>
/// The data of an entry of a list of controls: the list has it configure the control that shows
/// the entry, forced when the control is new to the entry.
/// </summary>
public class UIListItemConfigurator<T>
{
	public virtual void UpdateData(T control, bool bForced)
	{
	}
}
