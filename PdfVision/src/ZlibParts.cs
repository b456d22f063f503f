/*
 * Adler32 carries a running Adler-32 value from one Update call to the next, starting from 1 and
 * going back to 1 on Reset. BitHelper keeps the StreamSource it is built with and offers a static
 * reversal of 16 bits. The constant, the strategy enum, Adler32, the BitHelper constructor and
 * BitReverse run to completion. Every other member throws NotSupportedException as soon as it is
 * called.
 */
using System;

/// <summary>
/// The parts that ZlibInflater, HuffmanTree and DeflateCompressor are built on. Only these
/// fragments use them, and no public method reaches them. Adler32 is computed for real; the bit
/// input, the output window, the dynamic table reader, the stream source and the Huffman block
/// writer are zlib internals that are not part of these sources, so they throw.
/// </summary>
internal static class ZlibConstants
{
	// Compression method 8: deflate.
	public const int Deflated = 8;
}

/// <summary>
/// Running Adler-32 value, kept through Adler32Checksum.
/// </summary>
internal sealed class Adler32
{
	/// <summary>
	/// Advances the value in Update: the running value is passed in on every call and the result is
	/// stored back. This helper is created once for each Adler32 and then reused.
	/// </summary>
	private Adler32Checksum checksum = new Adler32Checksum();
	/// <summary>
	/// Adler-32 starts at 1, with the low sum 1 and the high sum 0; with no Update since
	/// construction or Reset, GetValue gives 1.
	/// </summary>
	private long value = 1L;

	public void Reset()
	{
		// Starts a new checksum by restoring 1; the helper in checksum is kept.
		value = 1L;
	}

	public long GetValue()
	{
		// The value that the latest Update stored, or 1 after construction or Reset.
		return value;
	}

	public void Update(byte[] buffer, int offset, int count)
	{
		// Each call starts from the value the previous call left, so the pieces must be passed in
		// the order they occur in the stream.
		value = checksum.Update(value, buffer, offset, count);
	}
}

internal sealed class BitBuffer
{
	public int PeekBits(int bitCount)
	{
		throw new NotSupportedException("The inflate bit input is not part of these sources.");
	}

	public int GetAvailableBits()
	{
		throw new NotSupportedException("The inflate bit input is not part of these sources.");
	}

	public int GetAvailableBytes()
	{
		throw new NotSupportedException("The inflate bit input is not part of these sources.");
	}

	public void DropBits(int bitCount)
	{
		throw new NotSupportedException("The inflate bit input is not part of these sources.");
	}

	public void SkipToByteBoundary()
	{
		throw new NotSupportedException("The inflate bit input is not part of these sources.");
	}

	public bool IsNeedingInput()
	{
		throw new NotSupportedException("The inflate bit input is not part of these sources.");
	}

	public void Reset()
	{
		throw new NotSupportedException("The inflate bit input is not part of these sources.");
	}

	public void SetInput(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException("The inflate bit input is not part of these sources.");
	}
}

internal sealed class OutputWindow
{
	public int GetFreeSpace()
	{
		throw new NotSupportedException("The inflate output window is not part of these sources.");
	}

	public void Write(int value)
	{
		throw new NotSupportedException("The inflate output window is not part of these sources.");
	}

	public void Repeat(int length, int distance)
	{
		throw new NotSupportedException("The inflate output window is not part of these sources.");
	}

	public int CopyStored(BitBuffer input, int length)
	{
		throw new NotSupportedException("The inflate output window is not part of these sources.");
	}

	public void CopyDictionary(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException("The inflate output window is not part of these sources.");
	}

	public int GetAvailable()
	{
		throw new NotSupportedException("The inflate output window is not part of these sources.");
	}

	public int CopyOutput(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException("The inflate output window is not part of these sources.");
	}

	public void Reset()
	{
		throw new NotSupportedException("The inflate output window is not part of these sources.");
	}
}

internal sealed class DynamicHuffmanTable
{
	public bool Decode(BitBuffer input)
	{
		throw new NotSupportedException("The inflate dynamic table reader is not part of these sources.");
	}

	public HuffmanTree BuildLiteralTree()
	{
		throw new NotSupportedException("The inflate dynamic table reader is not part of these sources.");
	}

	public HuffmanTree BuildDistanceTree()
	{
		throw new NotSupportedException("The inflate dynamic table reader is not part of these sources.");
	}
}

/// <summary>
/// Default is 0, so a field of this type that is left unset reads as Default.
/// </summary>
internal enum DeflateStrategy
{
	Default,
	Filtered,
	HuffmanOnly
}

internal sealed class StreamSource
{
	public bool IsFlushed()
	{
		throw new NotSupportedException("The deflate stream source is not part of these sources.");
	}
}

internal sealed class BitHelper
{
	private StreamSource stream;

	public BitHelper(StreamSource stream)
	{
		// Stores the stream without checking it; null is accepted.
		this.stream = stream;
	}

	/// <summary>
	/// Reverses the 16 low bits: 0x0001 gives 0x8000.
	/// </summary>
	public static int BitReverse(int value)
	{
		// Bit i of value moves to bit 15 - i: each step shifts the result left and brings in the
		// next bit at the bottom. For 0x0006, bits 1 and 2 end at bits 14 and 13, which gives
		// 0x6000. Bits above 15 are ignored, so 0x10001 also gives 0x8000.
		int reversed = 0;
		for (int i = 0; i < 16; i++)
		{
			reversed = (reversed << 1) | ((value >> i) & 1);
		}
		// The result always lies between 0 and 0xFFFF and is never negative, even for a negative
		// value.
		return reversed;
	}

	public void Reset()
	{
		throw new NotSupportedException("The deflate Huffman block writer is not part of these sources.");
	}

	public bool IsFull()
	{
		throw new NotSupportedException("The deflate Huffman block writer is not part of these sources.");
	}

	public bool TallyLit(int literal)
	{
		throw new NotSupportedException("The deflate Huffman block writer is not part of these sources.");
	}

	public bool TallyDist(int distance, int length)
	{
		throw new NotSupportedException("The deflate Huffman block writer is not part of these sources.");
	}

	public void FlushBlock(byte[] window, int offset, int length, bool lastBlock)
	{
		throw new NotSupportedException("The deflate Huffman block writer is not part of these sources.");
	}

	public void FlushStoredBlock(byte[] window, int offset, int length, bool lastBlock)
	{
		throw new NotSupportedException("The deflate Huffman block writer is not part of these sources.");
	}
}
