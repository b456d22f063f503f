using System;

/// <summary>
/// The state that CompressionDriver reads and sets while it takes an image in: the image size, the
/// tiles and those of the current scan, and the coefficient range that picks the block size and its
/// order. Only that fragment uses it, and no public method reaches it. The host that reads the
/// markers, the coefficients and the entropy-coded data, and reports errors, is not part of these
/// sources.
/// </summary>
internal abstract class EncoderContext
{
	public ErrorHandlerBase ErrorHandler;
	public int ImageWidth;
	public int ImageHeight;
	public int ComponentCount;
	public int ScaleNumerator;
	public int ScaleDenominator;
	public int OutputWidth;
	public int OutputHeight;
	public int InputScanNumber;
	public int OutputScanNumber;
	public object CoefficientBits;
	public CodeTable[] QuantTables = new CodeTable[4];
	public int DataPrecision;
	public bool IsBaseline;
	public bool IsProgressive;
	public int MaxHorizontalFactor;
	public int MaxVerticalFactor;
	public int MinHorizontalBlockSize;
	public int MinVerticalBlockSize;
	public int TotalMcuRows;
	public int ScanComponentCount;
	public int[] ScanComponents = new int[4];
	public int McusPerRow;
	public int McuRowsInScan;
	public int BlocksInMcu;
	public int[] McuMembership = new int[10];
	public int SpectralStart;
	public int SpectralEnd;
	public int ApproxHigh;
	public int ApproxLow;
	public int BlockSize;
	public int[] NaturalOrder;
	public int SpectralLimit;
	public CoefficientInput Coefficients;
	public CompressionDriver InputController;
	public MarkerInput Markers;
	public ProgressHooks Progress;

	public abstract Tile[] GetTiles();

	public abstract void ReportError(ErrorCode code, params int[] values);
}

internal abstract class MarkerInput
{
	public abstract void Reset();

	public abstract ReadResult ReadMarkers();

	public abstract bool SawFrameHeader();
}

internal abstract class CoefficientInput
{
	public abstract ReadResult ConsumeData();

	public abstract void StartInputPass();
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
	public int HeightInBlocks;
	public int HorizontalBlockSize;
	public int VerticalBlockSize;
	public int DownsampledWidth;
	public int DownsampledHeight;
	public bool IsNeeded;
	public int McuWidth;
	public int McuHeight;
	public int McuBlocks;
	public int McuSampleWidth;
	public int LastColumnWidth;
	public int LastRowHeight;
	public CodeTable QuantTable;
	private int horizontalFactor;
	private int verticalFactor;
	private int tableIndex;
	private int widthInBlocks;

	public int GetHorizontalFactor()
	{
		return horizontalFactor;
	}

	public int GetVerticalFactor()
	{
		return verticalFactor;
	}

	public int GetQuantTableIndex()
	{
		return tableIndex;
	}

	public int GetWidthInBlocks()
	{
		return widthInBlocks;
	}

	public void SetWidthInBlocks(int value)
	{
		widthInBlocks = value;
	}
}

/// <summary>
/// A table of 64 two-byte values, with the flag that GetFlag() reads and SetFlag(value) sets.
/// </summary>
internal sealed class CodeTable
{
	public ushort[] Values = new ushort[64];
	private bool flag;

	public bool GetFlag()
	{
		return flag;
	}

	public void SetFlag(bool value)
	{
		flag = value;
	}
}

internal static class MathHelper
{
	// Zig-zag orders of the 8x8 down to the 2x2 block.
	public static readonly int[] Order8 = NaturalOrder(8);
	public static readonly int[] Order7 = NaturalOrder(7);
	public static readonly int[] Order6 = NaturalOrder(6);
	public static readonly int[] Order5 = NaturalOrder(5);
	public static readonly int[] Order4 = NaturalOrder(4);
	public static readonly int[] Order3 = NaturalOrder(3);
	public static readonly int[] Order2 = NaturalOrder(2);

	/// <summary>
	/// Division rounded up: 7 by 2 gives 4.
	/// </summary>
	public static long DivRoundUp(long a, long b)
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
