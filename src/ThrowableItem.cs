/// <summary>
/// A throwable weapon; the one of the lowest Priority is offered first.
/// </summary>
public class ThrowableItem : Item
{
	public int Priority;
}
