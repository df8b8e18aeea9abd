// Stand-in for the Soomla Store plug-in's VirtualGood: an in-app product. Billing is a stand-in
// that answers unpaid: the balance (how many the player has bought) starts at 0, and only Give,
// which a test calls, adds to it.
namespace Soomla.Store
{
	public class VirtualGood
	{
		public string Name;
		public string Description;
		public string ItemId;
		int balance;

		public VirtualGood(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}

		public int GetBalance() { return balance; }

		public void Give(int amount) { balance += amount; }
	}
}
