// Stand-in for the Soomla Store plug-in's VirtualGood: an in-app product. Billing is a stand-in
// that answers unpaid: the balance (how many the player has bought) is always 0.
namespace Soomla.Store
{
	public class VirtualGood
	{
		public string Name;
		public string Description;
		public string ItemId;

		public VirtualGood(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}

		public int GetBalance() { return 0; }
	}
}
