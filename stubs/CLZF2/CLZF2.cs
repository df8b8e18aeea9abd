// Stand-in for the CLZF2 compression script: the same calls, handed on to deflate.
using System;
using System.IO;
using System.IO.Compression;

public static class CLZF2
{
	// Compresses input into output and returns the number of bytes written.
	public static int Compress(ref byte[] input, ref byte[] output)
	{
		MemoryStream compressed = new MemoryStream();
		using (DeflateStream deflate = new DeflateStream(compressed, CompressionLevel.Optimal, true))
			deflate.Write(input, 0, input.Length);
		int length = (int)compressed.Length;
		if (length > output.Length) throw new ArgumentException("Output buffer is too small");
		Array.Copy(compressed.GetBuffer(), output, length);
		return length;
	}

	public static byte[] Decompress(ref byte[] input)
	{
		MemoryStream plain = new MemoryStream();
		using (DeflateStream inflate = new DeflateStream(new MemoryStream(input), CompressionMode.Decompress))
			inflate.CopyTo(plain);
		return plain.ToArray();
	}
}
