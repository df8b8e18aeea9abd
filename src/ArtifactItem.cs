/// <summary>
/// An artifact; above 0 while it reacts to an anomaly nearby.
/// </summary>
public class ArtifactItem : Item
{
	public float CurrentReactionState;
}
