using System;

/// <summary>
/// The zlib stream state that Inflater and InflaterReader work on: bgu the input, bgv its index,
/// bgw the bytes available, bgx the total read; bgy the output, bgz its index, bha the room left,
/// bhb the total written; bhc the last message; bhg the running checksum that bhh computes. The
/// zlib stream driver (init, inflate and deflate calls) is not part of these sources, so its
/// methods throw. No job reaches them.
/// </summary>
internal sealed class InflaterState
{
	public byte[] bgu;
	public int bgv;
	public int bgw;
	public long bgx;
	public byte[] bgy;
	public int bgz;
	public int bha;
	public long bhb;
	public string bhc;
	public long bhg;
	public Adler32Checksum bhh = new Adler32Checksum();

	public int bhi()
	{
		throw new NotSupportedException("The zlib stream driver (inflate init) is not part of these sources.");
	}

	public int bhk(int windowBits)
	{
		throw new NotSupportedException("The zlib stream driver (raw inflate init) is not part of these sources.");
	}

	public int bhl(int flush)
	{
		throw new NotSupportedException("The zlib stream driver (inflate) is not part of these sources.");
	}

	public int bhj(int flush)
	{
		throw new NotSupportedException("The zlib stream driver (raw inflate) is not part of these sources.");
	}

	public int bhj(int level, int strategy)
	{
		throw new NotSupportedException("The zlib stream driver (deflate parameters) is not part of these sources.");
	}
}

/// <summary>
/// The decoder of one block's codes that Inflater hands the data to; not part of these sources.
/// </summary>
internal sealed class gw
{
	private int literalBits;
	private int distanceBits;
	private int[] literalTree;
	private int literalIndex;
	private int[] distanceTree;
	private int distanceIndex;

	public gw(int literalBits, int distanceBits, int[] literalTree, int[] distanceTree, InflaterState z)
		: this(literalBits, distanceBits, literalTree, 0, distanceTree, 0, z)
	{
	}

	public gw(int literalBits, int distanceBits, int[] literalTree, int literalIndex, int[] distanceTree, int distanceIndex, InflaterState z)
	{
		this.literalBits = literalBits;
		this.distanceBits = distanceBits;
		this.literalTree = literalTree;
		this.literalIndex = literalIndex;
		this.distanceTree = distanceTree;
		this.distanceIndex = distanceIndex;
	}

	public int bvu(Inflater blocks, InflaterState z, int r)
	{
		throw new NotSupportedException("The inflate code decoder is not part of these sources.");
	}

	public void bvu(InflaterState z)
	{
		throw new NotSupportedException("The inflate code decoder is not part of these sources.");
	}
}

/// <summary>
/// The builder of the inflate Huffman trees (fixed, bit lengths, dynamic); not part of these
/// sources.
/// </summary>
internal sealed class fl
{
	public static int bmx(int[] bl, int[] bd, int[][] tl, int[][] td, InflaterState z)
	{
		throw new NotSupportedException("The inflate tree builder is not part of these sources.");
	}

	public static int bmx(int[] c, int[] bb, int[] tb, int[] hp, InflaterState z)
	{
		throw new NotSupportedException("The inflate tree builder is not part of these sources.");
	}

	public static int bmx(int nl, int nd, int[] c, int[] bl, int[] bd, int[] tl, int[] td, int[] hp, InflaterState z)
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
