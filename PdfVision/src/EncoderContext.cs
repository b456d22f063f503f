using System;

/// <summary>
/// The state that CompressionDriver reads and sets while it takes an image in: alj and alk the
/// image size, all the tile count, czd() the tiles, anu and anv the tiles of the current scan,
/// aob the coefficient range that picks the block size aoe and its order aof. Only that fragment
/// uses it, and no job reaches it. The host that reads the markers (aon), the coefficients (aok)
/// and the entropy-coded data (aoo), and reports errors (afg, afd), is not part of these sources.
/// </summary>
internal abstract class EncoderContext
{
	public ErrorHandlerBase afd;
	public int alj;
	public int alk;
	public int all;
	public int alo;
	public int alp;
	public int amc;
	public int amd;
	public int amk;
	public int amm;
	public object amo;
	public CodeTable[] amp = new CodeTable[4];
	public int ams;
	public bool amu;
	public bool amv;
	public int ann;
	public int ano;
	public int anp;
	public int anq;
	public int anr;
	public int anu;
	public int[] anv = new int[4];
	public int anw;
	public int anx;
	public int any;
	public int[] anz = new int[10];
	public int aoa;
	public int aob;
	public int aoc;
	public int aod;
	public int aoe;
	public int[] aof;
	public int aog;
	public CoefficientInput aok;
	public CompressionDriver aom;
	public MarkerInput aon;
	public ProgressHooks aoo;

	public abstract Tile[] czd();

	public abstract void afg(ErrorCode code, params int[] values);
}

internal abstract class MarkerInput
{
	public abstract void crx();

	public abstract ReadResult dki();

	public abstract bool csa();
}

internal abstract class CoefficientInput
{
	public abstract ReadResult cxr();

	public abstract void aez();
}

internal enum ReadResult
{
	Stop,
	NewLength
}

internal enum ErrorCode
{
	ImageTooLarge,
	InvalidOrder,
	InvalidResolution,
	InvalidSampleBits,
	MissingNewLength,
	MissingTemplate,
	TooManyEndMarkers,
	TooManyStripes,
	ValueOutOfRange
}

/// <summary>
/// One tile (component) of the image. A class, so that writes through it stick.
/// </summary>
internal sealed class Tile
{
	public int bsx;
	public int bsy;
	public int bsz;
	public int bta;
	public int btb;
	public bool btc;
	public int btd;
	public int bte;
	public int btf;
	public int btg;
	public int bth;
	public int bti;
	public CodeTable btj;
	private int horizontalFactor;
	private int verticalFactor;
	private int tableIndex;
	private int widthInBlocks;

	public int btm()
	{
		return horizontalFactor;
	}

	public int btn()
	{
		return verticalFactor;
	}

	public int bto()
	{
		return tableIndex;
	}

	public int btr()
	{
		return widthInBlocks;
	}

	public void btr(int value)
	{
		widthInBlocks = value;
	}
}

/// <summary>
/// A table of 64 two-byte values, with the flag that ul() reads and ul(value) sets.
/// </summary>
internal sealed class CodeTable
{
	public ushort[] uk = new ushort[64];
	private bool flag;

	public bool ul()
	{
		return flag;
	}

	public void ul(bool value)
	{
		flag = value;
	}
}

internal static class MathHelper
{
	// Zig-zag orders of the 8x8 down to the 2x2 block.
	public static readonly int[] blq = NaturalOrder(8);
	public static readonly int[] blr = NaturalOrder(7);
	public static readonly int[] bls = NaturalOrder(6);
	public static readonly int[] blt = NaturalOrder(5);
	public static readonly int[] blu = NaturalOrder(4);
	public static readonly int[] blv = NaturalOrder(3);
	public static readonly int[] blw = NaturalOrder(2);

	/// <summary>
	/// Division rounded up: 7 by 2 gives 4.
	/// </summary>
	public static long bly(long a, long b)
	{
		return (a + b - 1L) / b;
	}

	/// <summary>
	/// The zig-zag order of a size x size block as indexes into an 8x8 block, followed by 16
	/// entries of 63, so that a run past the end stays inside the block.
	/// </summary>
	private static int[] NaturalOrder(int size)
	{
		int[] order = new int[size * size + 16];
		int k = 0;
		for (int sum = 0; sum <= 2 * (size - 1); sum++)
		{
			for (int i = 0; i <= sum; i++)
			{
				int row = (sum % 2 == 0) ? sum - i : i;
				int col = sum - row;
				if (row < size && col < size)
				{
					order[k++] = row * 8 + col;
				}
			}
		}
		while (k < order.Length)
		{
			order[k++] = 63;
		}
		return order;
	}
}
