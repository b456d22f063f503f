using System.IO;
using System.IO.Compression;

/// <summary>
/// Reads zlib-compressed data from a stream and gives it back inflated, through .NET's ZLibStream.
/// </summary>
internal sealed class InflateStream
{
	private ZLibStream zlib;

	public InflateStream(Stream input)
	{
		zlib = new ZLibStream(input, CompressionMode.Decompress);
	}

	public int Read(byte[] buffer, int offset, int count)
	{
		return zlib.Read(buffer, offset, count);
	}
}
