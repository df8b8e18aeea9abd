/// <summary>
/// A helmet or a vest; worn, it opens more artifact slots.
/// </summary>
public class ArmorItem : Item
{
	public int AdditionalArtifactSlots;
}
