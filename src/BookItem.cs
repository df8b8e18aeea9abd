using System.Collections.Generic;
using System.IO;

/// <summary>
/// A book: read when used; it may tell of recipes. A virtual book is not a thing one carries.
/// </summary>
public class BookItem : Item
{
	public bool IsRead;
	public bool IsVirtual;
	public List<int> LinkedRecipeIDs = new List<int>();

	public override void Save(BinaryWriter writer)
	{
		base.Save(writer);
		writer.Write(IsRead);
	}

	public override void Load(BinaryReader reader)
	{
		base.Load(reader);
		IsRead = reader.ReadBoolean();
	}
}
