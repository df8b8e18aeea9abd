/// <summary>
/// A touch area over a mob's name in a task's description.
/// </summary>
public class MobInfoControl : UICustomButton
{
}
