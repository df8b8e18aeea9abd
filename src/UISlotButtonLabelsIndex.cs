/// <summary>
/// The labels of a belt slot button, by index.
/// </summary>
public enum UISlotButtonLabelsIndex
{
	BULLET_QUANTITY
}
