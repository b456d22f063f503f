using System;

/// <summary>
/// The zlib stream state that Inflater and InflaterReader work on: the input and output buffers
/// with their indexes, counts and totals, the last message and the running checksum. The
/// zlib stream driver (init, inflate and deflate calls) is not part of these sources, so its
/// methods throw. No public method reaches them.
/// </summary>
internal sealed class InflaterState
{
	public byte[] nextIn;
	public int nextInIndex;
	public int availableIn;
	public long totalIn;
	public byte[] nextOut;
	public int nextOutIndex;
	public int availableOut;
	public long totalOut;
	public string message;
	public long checksum;
	public Adler32Checksum adler32 = new Adler32Checksum();

	public int InflateInit()
	{
		throw new NotSupportedException("The zlib stream driver (inflate init) is not part of these sources.");
	}

	public int RawInflateInit(int windowBits)
	{
		throw new NotSupportedException("The zlib stream driver (raw inflate init) is not part of these sources.");
	}

	public int Inflate(int flush)
	{
		throw new NotSupportedException("The zlib stream driver (inflate) is not part of these sources.");
	}

	public int RawInflate(int flush)
	{
		throw new NotSupportedException("The zlib stream driver (raw inflate) is not part of these sources.");
	}

	public int DeflateParams(int level, int strategy)
	{
		throw new NotSupportedException("The zlib stream driver (deflate parameters) is not part of these sources.");
	}
}

/// <summary>
/// The decoder of one block's codes that Inflater hands the data to; not part of these sources.
/// </summary>
internal sealed class InflateCodes
{
	private int literalBits;
	private int distanceBits;
	private int[] literalTree;
	private int literalIndex;
	private int[] distanceTree;
	private int distanceIndex;

	public InflateCodes(int literalBits, int distanceBits, int[] literalTree, int[] distanceTree, InflaterState z)
		: this(literalBits, distanceBits, literalTree, 0, distanceTree, 0, z)
	{
	}

	public InflateCodes(int literalBits, int distanceBits, int[] literalTree, int literalIndex, int[] distanceTree, int distanceIndex, InflaterState z)
	{
		this.literalBits = literalBits;
		this.distanceBits = distanceBits;
		this.literalTree = literalTree;
		this.literalIndex = literalIndex;
		this.distanceTree = distanceTree;
		this.distanceIndex = distanceIndex;
	}

	public int Process(Inflater blocks, InflaterState z, int r)
	{
		throw new NotSupportedException("The inflate code decoder is not part of these sources.");
	}

	public void Free(InflaterState z)
	{
		throw new NotSupportedException("The inflate code decoder is not part of these sources.");
	}
}

/// <summary>
/// The builder of the inflate Huffman trees (fixed, bit lengths, dynamic); not part of these
/// sources.
/// </summary>
internal sealed class InflateTree
{
	public static int BuildFixed(int[] bl, int[] bd, int[][] tl, int[][] td, InflaterState z)
	{
		throw new NotSupportedException("The inflate tree builder is not part of these sources.");
	}

	public static int BuildBitLengths(int[] c, int[] bb, int[] tb, int[] hp, InflaterState z)
	{
		throw new NotSupportedException("The inflate tree builder is not part of these sources.");
	}

	public static int BuildDynamic(int nl, int nd, int[] c, int[] bl, int[] bd, int[] tl, int[] td, int[] hp, InflaterState z)
	{
		throw new NotSupportedException("The inflate tree builder is not part of these sources.");
	}
}

internal sealed class InflateException : Exception
{
	public InflateException(string message) : base(message)
	{
	}
}
