using Common;

/// <summary>
/// The mobs' identifiers by mob ID, from the "MobIdentifiers" data set; the locale's "ID/" keys
/// use them.
/// </summary>
public class MobIdentifiers : IdentifiersBase
{
	public static readonly MobIdentifiers S = new MobIdentifiers();

	private MobIdentifiers() : base("MobIdentifiers") { }
}
