using System.IO;

/// <summary>
/// The player's account in a game: soft and hard currency.
/// </summary>
public class AccountData
{
	private byte version = 0;

	public int SoftCurrency;
	public int HardCurrency;

	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(SoftCurrency);
		writer.Write(HardCurrency);
	}

	public void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		SoftCurrency = reader.ReadInt32();
		HardCurrency = reader.ReadInt32();
	}
}
