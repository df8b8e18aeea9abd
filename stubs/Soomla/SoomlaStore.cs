// Stand-in for the Soomla Store billing plug-in: nothing is ever bought through it, so restoring
// the transactions restores nothing.
namespace Soomla.Store
{
	public static class SoomlaStore
	{
		public static void RestoreTransactions()
		{
		}
	}
}
