/*
 * Builds a lookup table for canonical Huffman codes from each symbol's code length and decodes one
 * symbol at a time from a BitBuffer. The static constructor builds the fixed DEFLATE
 * literal/length and distance trees once, shared through two static fields. DecodeSymbol reads the
 * table built by BuildTable: a direct 512-entry level indexed by 9 bits, followed by second-level
 * tables for longer codes.
 */
using System;

internal sealed class HuffmanTree
{
	static HuffmanTree()
	{
		try
		{
			// Fixed DEFLATE lengths: symbols 0 to 143 use 8 bits, 144 to 255 use 9, 256 to 279 use
			// 7 and 280 to 287 use 8; all 32 distance codes use 5.
			byte[] lengths = new byte[288];
			int index = 0;
			while (index < 144)
			{
				lengths[index++] = 8;
			}
			while (index < 256)
			{
				lengths[index++] = 9;
			}
			while (index < 280)
			{
				lengths[index++] = 7;
			}
			while (index < 288)
			{
				lengths[index++] = 8;
			}
			HuffmanTree.FixedLiteralTree = new HuffmanTree(lengths);
			lengths = new byte[32];
			index = 0;
			while (index < 32)
			{
				lengths[index++] = 5;
			}
			HuffmanTree.FixedDistanceTree = new HuffmanTree(lengths);
		}
		catch (Exception)
		{
			throw new Exception(StringTable.GetString(-485969240));
		}
	}

	public HuffmanTree(byte[] codeLengths)
	{
		this.BuildTable(codeLengths);
	}

	/// <summary>
	/// blCount counts codes per length, and nextCode[bits] is the first canonical code of that
	/// length, left-aligned in 16 bits (count &lt;&lt; (16 - bits)). An entry of 0 or more is
	/// symbol &lt;&lt; 4 | length, and a negative entry holds a second-level table offset above its
	/// low 4 bits, which give the length group.
	/// </summary>
	private void BuildTable(byte[] codeLengths)
	{
		int code;
		int bits;
		int treePointer;
		int reversed;
		int length;
		int symbol;
		int[] nextCode;
		int index;
		int treeSize;
		int[] blCount = new int[16];
		nextCode = new int[16];
		for (index = 0; index < codeLengths.Length; index++)
		{
			int bitLength = codeLengths[index];
			if (bitLength > 0)
			{
				blCount[bitLength]++;
			}
		}
		code = 0;
		treeSize = 512;
		for (bits = 1; bits <= 15; bits++)
		{
			nextCode[bits] = code;
			code += blCount[bits] << 16 - bits;
			if (bits >= 10)
			{
				int start = nextCode[bits] & 130944;
				int end = code & 130944;
				treeSize += end - start >> 16 - bits;
			}
		}
		this.table = new short[treeSize];
		treePointer = 512;
		// Walks lengths 15 down to 10, giving each distinct 9-bit prefix (a step of 128 in
		// left-aligned form) a second-level table of 1 << (bits - 9) entries at treePointer.
		for (bits = 15; bits >= 10; bits--)
		{
			int end = code & 130944;
			code -= blCount[bits] << 16 - bits;
			for (reversed = code & 130944; reversed < end; reversed += 128)
			{
				this.table[BitHelper.BitReverse(reversed)] = (short)(-treePointer << 4 | bits);
				treePointer += 1 << bits - 9;
			}
		}
		for (symbol = 0; symbol < codeLengths.Length; symbol++)
		{
			length = codeLengths[symbol];
			if (length != 0)
			{
				code = nextCode[length];
				// DEFLATE packs Huffman code bits starting with the most significant, so the table
				// is indexed by the bit-reversed code.
				reversed = BitHelper.BitReverse(code);
				if (length <= 9)
				{
					// A code of 9 bits or fewer is repeated every 1 << length slots so that each
					// 9-bit lookahead starting with it finds the entry; a 7-bit code fills 4
					// slots.
					do
					{
						this.table[reversed] = (short)(symbol << 4 | length);
						reversed += 1 << length;
					}
					while (reversed < 512);
				}
				else
				{
					treePointer = this.table[reversed & 511];
					int treeLength = 1 << (treePointer & 15);
					treePointer = -(treePointer >> 4);
					do
					{
						this.table[treePointer | reversed >> 9] = (short)(symbol << 4 | length);
						reversed += 1 << length;
					}
					while (reversed < treeLength);
				}
				// Advances to the next canonical code of this length.
				nextCode[length] = code + (1 << 16 - length);
			}
		}
	}

	/// <summary>
	/// Returns the decoded symbol, or -1 when too few bits remain.
	/// </summary>
	public int DecodeSymbol(BitBuffer input)
	{
		int lookahead;
		int entryValue;
		int subtree;
		int available;
		if ((lookahead = input.PeekBits(9)) >= 0)
		{
			short entry = this.table[lookahead];
			entryValue = entry;
			if (entry >= 0)
			{
				input.DropBits(entryValue & 15);
				return entryValue >> 4;
			}
			subtree = -(entryValue >> 4);
			int bitLength = entryValue & 15;
			if ((lookahead = input.PeekBits(bitLength)) >= 0)
			{
				entryValue = this.table[subtree | lookahead >> 9];
				input.DropBits(entryValue & 15);
				return entryValue >> 4;
			}
			// Near the end of input, a match counts only if its length fits in the bits still
			// available. Otherwise -1 is returned and DropBits is not called.
			available = input.GetAvailableBits();
			lookahead = input.PeekBits(available);
			entryValue = this.table[subtree | lookahead >> 9];
			if ((entryValue & 15) <= available)
			{
				input.DropBits(entryValue & 15);
				return entryValue >> 4;
			}
			return -1;
		}
		// With fewer than 9 bits left, peeks all that remain and accepts only a direct entry whose
		// length fits.
		available = input.GetAvailableBits();
		lookahead = input.PeekBits(available);
		entryValue = this.table[lookahead];
		if (entryValue >= 0 && (entryValue & 15) <= available)
		{
			input.DropBits(entryValue & 15);
			return entryValue >> 4;
		}
		return -1;
	}

	private short[] table;

	public static HuffmanTree FixedLiteralTree;

	public static HuffmanTree FixedDistanceTree;
}
