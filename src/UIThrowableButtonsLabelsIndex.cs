/// <summary>
/// The labels of a throwable button (and of the fire button), by index.
/// </summary>
public enum UIThrowableButtonsLabelsIndex
{
	BULLET_QUANTITY
}
