using System;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Encoded blocks of the save files: the length, the encoded data and the SHA-256 of the data, so
/// that a damaged block is told apart from a good one on loading.
/// </summary>
public static class UsefulServer
{
	private const int HashLength = 32;

	public static void SaveEncodedData(Action<BinaryWriter> saver, BinaryWriter writer)
	{
		MemoryStream stream = new MemoryStream();
		saver(new BinaryWriter(stream));
		byte[] data = stream.ToArray();
		byte[] hash = SHA256.HashData(data);
		encode(data);
		writer.Write(data.Length);
		writer.Write(data);
		writer.Write(hash);
	}

	/// <summary>
	/// Returns false, without calling the loader, when the block is damaged.
	/// </summary>
	public static bool LoadEncodedData(Action<BinaryReader> loader, BinaryReader reader)
	{
		int length = reader.ReadInt32();
		Stream input = reader.BaseStream;
		if (length < 0 || (long)length + HashLength > input.Length - input.Position)
			return false;
		byte[] data = reader.ReadBytes(length);
		byte[] hash = reader.ReadBytes(HashLength);
		encode(data);
		if (!SHA256.HashData(data).AsSpan().SequenceEqual(hash))
			return false;
		loader(new BinaryReader(new MemoryStream(data)));
		return true;
	}

	// The same pass encodes and decodes.
	private static void encode(byte[] data)
	{
		for (int i = 0; i < data.Length; i++)
			data[i] ^= (byte)(i * 131 + 71);
	}
}
