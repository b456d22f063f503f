/*
 * Decompresses a zlib stream, or raw deflate data when built with skipHeader, as a resumable state
 * machine over mode. Mode 0 reads the header, 1 the dictionary id, 2 a block header, 3 to 5 a
 * stored block, 6 dynamic tables, 7 to 10 a compressed block, 11 the trailer, and 12 means done.
 * Callers push bytes with AppendInput and pull output with Inflate. A step that runs short of bits
 * keeps its mode and returns false, so the next call resumes there.
 */
using System;

internal sealed class ZlibInflater
{
	private int mode;
	private int readChecksum;
	private int neededBits;
	private int repeatLength;
	private int repeatDistance;
	private int storedLength;
	private bool isLastBlock;
	private long totalOut;
	private long totalIn;
	private bool noHeader;
	private BitBuffer input;
	private OutputWindow output;
	private DynamicHuffmanTable dynamicTable;
	private HuffmanTree literalTree;
	private HuffmanTree distanceTree;
	private Adler32 adler;
	public ZlibInflater()
		: this(false)
	{
	}
	public ZlibInflater(bool skipHeader)
	{
		noHeader = skipHeader;
		adler = new Adler32();
		input = new BitBuffer();
		output = new OutputWindow();
		// Raw deflate has no header, so decoding starts at the first block header.
		mode = (skipHeader ? 2 : 0);
	}

	/// <summary>
	/// Indexed by length symbol minus 257: symbol 266 is index 9, base 13 plus 1 extra bit, giving
	/// 13 or 14.
	/// </summary>
	private static readonly int[] LengthBase = new int[29]
	{
		3, 4, 5, 6, 7, 8, 9, 10, 11, 13,
		15, 17, 19, 23, 27, 31, 35, 43, 51, 59,
		67, 83, 99, 115, 131, 163, 195, 227, 258
	};

	private static readonly int[] LengthExtraBits = new int[29]
	{
		0, 0, 0, 0, 0, 0, 0, 0, 1, 1,
		1, 1, 2, 2, 2, 2, 3, 3, 3, 3,
		4, 4, 4, 4, 5, 5, 5, 5, 0
	};

	private static readonly int[] DistanceBase = new int[30]
	{
		1, 2, 3, 4, 5, 7, 9, 13, 17, 25,
		33, 49, 65, 97, 129, 193, 257, 385, 513, 769,
		1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577
	};

	/// <summary>
	/// Indexed by distance symbol: symbol 4 is base 5 plus 1 extra bit, giving 5 or 6. Symbol 29
	/// reaches 24577 + 8191 = 32768.
	/// </summary>
	private static readonly int[] DistanceExtraBits = new int[30]
	{
		0, 0, 0, 0, 1, 1, 2, 2, 3, 3,
		4, 4, 5, 5, 6, 6, 7, 7, 8, 8,
		9, 9, 10, 10, 11, 11, 12, 12, 13, 13
	};
	public void Reset()
	{
		mode = (noHeader ? 2 : 0);
		totalIn = (totalOut = 0L);
		input.Reset();
		output.Reset();
		dynamicTable = null;
		literalTree = null;
		distanceTree = null;
		isLastBlock = false;
		adler.Reset();
	}
	private bool DecodeHeader()
	{
		int header = input.PeekBits(16);
		if (header < 0)
		{
			return false;
		}
		input.DropBits(16);
		// The bit buffer returns the first byte in the low 8 bits. Swapping reads the pair
		// big-endian, so 0x78 0x9C gives 0x789C = 31 × 996, which passes the check.
		header = ((header << 8) | (header >> 8)) & 0xFFFF;
		if (header % 31 != 0)
		{
			throw new Exception(StringTable.GetString(-485966689));
		}
		if ((header & 0xF00) != ZlibConstants.Deflated << 8)
		{
			throw new Exception(StringTable.GetString(-485966659));
		}
		// Bit 0x20 flags a preset dictionary, whose 4-byte id follows.
		if ((header & 0x20) == 0)
		{
			mode = 2;
		}
		else
		{
			mode = 1;
			neededBits = 32;
		}
		return true;
	}
	private bool DecodeDictionaryId()
	{
		while (neededBits > 0)
		{
			int value = input.PeekBits(8);
			if (value < 0)
			{
				return false;
			}
			input.DropBits(8);
			readChecksum = (readChecksum << 8) | value;
			neededBits -= 8;
		}
		// Returns false even after all 4 bytes are read. Inflate halts with mode 1 and neededBits
		// 0, CanAcceptInput turns true, and the caller must supply the dictionary through
		// SetInput.
		return false;
	}
	private bool DecodeHuffman()
	{
		int free = output.GetFreeSpace();
		// 258 is the longest match, so each pass keeps room for a full copy.
		while (free >= 258)
		{
			int step = mode;
			if (step < 7 || step > 10)
			{
				throw new Exception(StringTable.GetString(-485966824));
			}
			if (step == 7)
			{
				int symbol;
				// Masking with -256 gives zero only for literals 0 to 255. End of block (256),
				// length symbols and negative results leave the loop.
				while (((symbol = literalTree.DecodeSymbol(input)) & -256) == 0)
				{
					output.Write(symbol);
					if (--free < 258)
					{
						return true;
					}
				}
				if (symbol < 257)
				{
					if (symbol < 0)
					{
						return false;
					}
					distanceTree = null;
					literalTree = null;
					mode = 2;
					return true;
				}
				try
				{
					repeatLength = LengthBase[symbol - 257];
					neededBits = LengthExtraBits[symbol - 257];
				}
				catch (Exception)
				{
					throw new Exception(StringTable.GetString(-485966754));
				}
				step = 8;
			}
			if (step == 8)
			{
				if (neededBits > 0)
				{
					// mode is saved before reading the extra bits, so a short read resumes here
					// with repeatLength already holding the base.
					mode = 8;
					int extra = input.PeekBits(neededBits);
					if (extra < 0)
					{
						return false;
					}
					input.DropBits(neededBits);
					repeatLength += extra;
				}
				mode = 9;
				step = 9;
			}
			if (step == 9)
			{
				int symbol = distanceTree.DecodeSymbol(input);
				if (symbol < 0)
				{
					return false;
				}
				try
				{
					repeatDistance = DistanceBase[symbol];
					neededBits = DistanceExtraBits[symbol];
				}
				catch (Exception)
				{
					throw new Exception(StringTable.GetString(-485966724));
				}
				step = 10;
			}
			if (neededBits > 0)
			{
				mode = 10;
				int extra = input.PeekBits(neededBits);
				if (extra < 0)
				{
					return false;
				}
				input.DropBits(neededBits);
				repeatDistance += extra;
			}
			output.Repeat(repeatLength, repeatDistance);
			free -= repeatLength;
			mode = 7;
		}
		return true;
	}
	private bool DecodeChecksum()
	{
		while (neededBits > 0)
		{
			int value = input.PeekBits(8);
			if (value < 0)
			{
				return false;
			}
			input.DropBits(8);
			readChecksum = (readChecksum << 8) | value;
			neededBits -= 8;
		}
		// readChecksum holds the trailer read big-endian. adler covers the bytes Inflate copied
		// out.
		if ((int)adler.GetValue() != readChecksum)
		{
			throw new Exception(StringTable.GetString(-485966812) + (int)adler.GetValue() + StringTable.GetString(-485968953) + readChecksum);
		}
		mode = 12;
		return false;
	}
	private bool Decode()
	{
		switch (mode)
		{
		case 0:
			return DecodeHeader();
		case 1:
			return DecodeDictionaryId();
		case 11:
			return DecodeChecksum();
		case 2:
		{
			if (isLastBlock)
			{
				// Raw deflate has no trailer, so decoding ends here. Zlib data aligns to a byte
				// and reads the 4-byte checksum.
				if (noHeader)
				{
					mode = 12;
					return false;
				}
				input.SkipToByteBoundary();
				neededBits = 32;
				mode = 11;
				return true;
			}
			int blockType = input.PeekBits(3);
			if (blockType < 0)
			{
				return false;
			}
			input.DropBits(3);
			// Bit 0 marks the final block and bits 1 and 2 give the type: 0 stored, 1 fixed codes,
			// 2 dynamic codes, 3 rejected.
			if ((blockType & 1) != 0)
			{
				isLastBlock = true;
			}
			switch (blockType >> 1)
			{
			case 0:
				input.SkipToByteBoundary();
				mode = 3;
				break;
			case 1:
				literalTree = HuffmanTree.FixedLiteralTree;
				distanceTree = HuffmanTree.FixedDistanceTree;
				mode = 7;
				break;
			case 2:
				dynamicTable = new DynamicHuffmanTable();
				mode = 6;
				break;
			default:
				throw new Exception(StringTable.GetString(-485968941) + blockType);
			}
			return true;
		}
		case 3:
		case 4:
		case 5:
		{
			if (mode == 3)
			{
				int length;
				storedLength = (length = input.PeekBits(16));
				if (length < 0)
				{
					return false;
				}
				input.DropBits(16);
				mode = 4;
			}
			if (mode == 4)
			{
				int complement = input.PeekBits(16);
				if (complement < 0)
				{
					return false;
				}
				input.DropBits(16);
				// The second 16-bit word must be the ones' complement of the length: length 5
				// needs 0xFFFA.
				if (complement != (storedLength ^ 0xFFFF))
				{
					throw new Exception(StringTable.GetString(-485968899));
				}
				mode = 5;
			}
			int copied = output.CopyStored(input, storedLength);
			storedLength -= copied;
			if (storedLength == 0)
			{
				mode = 2;
				return true;
			}
			// A partly copied stored block continues only while the bit buffer still holds bytes.
			return !input.IsNeedingInput();
		}
		case 6:
			if (!dynamicTable.Decode(input))
			{
				return false;
			}
			literalTree = dynamicTable.BuildLiteralTree();
			distanceTree = dynamicTable.BuildDistanceTree();
			mode = 7;
			return DecodeHuffman();
		case 7:
		case 8:
		case 9:
		case 10:
			return DecodeHuffman();
		case 12:
			return false;
		default:
			throw new Exception(StringTable.GetString(-485968995));
		}
	}
	public void SetInput(byte[] buffer)
	{
		SetInput(buffer, 0, buffer.Length);
	}
	public void SetInput(byte[] buffer, int offset, int count)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-485968976));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-485969077));
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-485969082));
		}
		if (!CanAcceptInput())
		{
			throw new InvalidOperationException(StringTable.GetString(-485969071));
		}
		adler.Update(buffer, offset, count);
		// The dictionary must hash to the id read from the stream. adler is then reset so the
		// checksum covers output only.
		if ((int)adler.GetValue() != readChecksum)
		{
			throw new Exception(StringTable.GetString(-485969040));
		}
		adler.Reset();
		output.CopyDictionary(buffer, offset, count);
		mode = 2;
	}
	public void AppendInput(byte[] buffer)
	{
		AppendInput(buffer, 0, buffer.Length);
	}
	public void AppendInput(byte[] buffer, int offset, int count)
	{
		input.SetInput(buffer, offset, count);
		totalIn += count;
	}
	public int Inflate(byte[] buffer)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-485969125));
		}
		return Inflate(buffer, 0, buffer.Length);
	}
	public int Inflate(byte[] buffer, int offset, int count)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-485969130));
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-485969119), StringTable.GetString(-485969092));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-485969189), StringTable.GetString(-485969194));
		}
		if (offset + count > buffer.Length)
		{
			throw new ArgumentException(StringTable.GetString(-485969162));
		}
		// A zero count runs one decode step and copies no output.
		if (count == 0)
		{
			if (!IsStreamFinished())
			{
				Decode();
			}
			return 0;
		}
		int produced = 0;
		do
		{
			// No output is copied while the trailer is read. The loop goes on while Decode makes
			// progress or output is waiting.
			if (mode != 11)
			{
				int copied = output.CopyOutput(buffer, offset, count);
				if (copied > 0)
				{
					adler.Update(buffer, offset, copied);
					offset += copied;
					produced += copied;
					totalOut += copied;
					count -= copied;
					if (count == 0)
					{
						return produced;
					}
				}
			}
		}
		while (Decode() || (output.GetAvailable() > 0 && mode != 11));
		return produced;
	}
	public bool NeedsInput()
	{
		return input.IsNeedingInput();
	}
	public bool CanAcceptInput()
	{
		if (mode == 1)
		{
			return neededBits == 0;
		}
		return false;
	}
	public bool IsStreamFinished()
	{
		if (mode == 12)
		{
			return output.GetAvailable() == 0;
		}
		return false;
	}
	public int GetChecksum()
	{
		if (!CanAcceptInput())
		{
			return (int)adler.GetValue();
		}
		// While a dictionary is awaited this is its expected id. Otherwise the running Adler-32 is
		// returned.
		return readChecksum;
	}
	public long TotalOutputBytes()
	{
		return totalOut;
	}
	public long TotalInputConsumed()
	{
		// Bytes still held in the bit buffer were appended but not yet decoded.
		return totalIn - UnconsumedInput();
	}
	public int UnconsumedInput()
	{
		return input.GetAvailableBytes();
	}
}
