using System.Collections.Generic;

namespace Common
{
	/// <summary>
	/// The identifiers (names) of a kind of game object by ID, from the rows of a static data set:
	/// ID, identifier.
	/// </summary>
	public class IdentifiersBase
	{
		private readonly string storage;
		private Dictionary<int, string> names = new Dictionary<int, string>();

		protected IdentifiersBase(string storage)
		{
			this.storage = storage;
		}

		public void Load()
		{
			names.Clear();
			foreach (string[] row in StorageNames.ReadRows(storage))
				names.Add(int.Parse(row[0]), row[1]);
		}

		public string GetValue(int id)
		{
			return names[id];
		}

		public int GetID(string value)
		{
			foreach (KeyValuePair<int, string> pair in names)
			{
				if (pair.Value == value)
					return pair.Key;
			}
			throw new KeyNotFoundException(storage + " has no " + value);
		}
	}
}
