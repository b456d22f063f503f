/*
 * Decodes a DEFLATE stream into the circular byte array Window as a resumable state machine that
 * stops whenever input or output space runs out. Inflate loads the input position, bit buffer and
 * window write position into locals, walks the states (block header, stored length, stored copy,
 * dynamic header, code-length codes, literal/distance lengths, Huffman data, final flush, done,
 * error), and saves the locals back through Suspend on every return. Decoded bytes wait in Window
 * from WindowReadPos to WindowWritePos until FlushWindow moves them to z.nextOut, updating the
 * adler32 checksum when ChecksumSource is set. Release clears the buffers, so the object cannot be
 * used after it.
 */
using System;

sealed class Inflater
{
    /// <summary>
    /// 9 is a sticky error state, 8 means the stream ended, and any value outside 0 to 9 makes
    /// Inflate return -2.
    /// </summary>
    internal int State;
    internal int StoredBlockLength;
    /// <summary>
    /// The 14 header bits of a dynamic block: the low 5 bits hold the extra literal/length count,
    /// the next 5 bits the extra distance count, and the top 4 bits the code-length-code count
    /// minus 4.
    /// </summary>
    internal int HeaderCounts;
    internal int CodeLengthIndex;

    internal int[] CodeLengths;
    internal InflateCodes CurrentTree;

    internal int LastBlock;

    /// <summary>
    /// Bits are taken least significant first; BitCount says how many low bits of BitBuffer are
    /// valid.
    /// </summary>
    internal int BitCount;
    internal int BitBuffer;

    /// <summary>
    /// 4320 ints holding entries of three ints each, where offset +1 is the bit length of a code
    /// and +2 its symbol; it holds the code-length table first and the literal and distance tables
    /// later.
    /// </summary>
    internal int[] LookupTable;
    internal byte[] Window;

    internal int WindowSize;
    internal int WindowReadPos;
    internal int WindowWritePos;

    internal Object ChecksumSource;
    internal long Checksum;

    /// <summary>
    /// One-element arrays act as out-parameters that InflateTree.BuildBitLengths fills.
    /// </summary>
    internal int[] TreeDepth = new int[1];
    internal int[] DistanceTableBits = new int[1];

    internal Inflater(InflaterState s, Object checkfn, int w)
    {
	LookupTable = new int[4320];
	Window = new byte[w];
	WindowSize = w;
	ChecksumSource = checkfn;
	State = 0;

	ResetState(s, null);
    }

    /// <summary>
    /// Entry n has the low n bits set, so k &amp; inflateMask[n] takes the next n input bits, for n
    /// from 0 to 16.
    /// </summary>
    private static readonly int[] inflateMask = {
	0x0000, 0x0001, 0x0003, 0x0007, 0x000f, 0x001f, 0x003f, 0x007f,
	0x00ff, 0x01ff, 0x03ff, 0x07ff, 0x0fff, 0x1fff, 0x3fff, 0x7fff, 0xffff
    };

    /// <summary>
    /// The order in which the 3-bit code-length-code lengths arrive in a dynamic header.
    /// </summary>
    internal static readonly int[] codeLengthOrder = {
	16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15
    };

    internal void ResetState(InflaterState s, long[] c)
    {
	// Hands the running checksum to the caller before it is restarted.
	if (c != null) c[0] = Checksum;
	if (State == 4 || State == 5)
	    CodeLengths = null;
	if (State == 6)
	    CurrentTree.Free(s);

	State = 0;
	BitCount = 0;
	BitBuffer = 0;
	WindowReadPos = WindowWritePos = 0;
	// Update over zero bytes yields the initial adler32 value.
	if (ChecksumSource != null) s.checksum = Checksum = s.adler32.Update(0L, null, 0, 0);
    }

    /// <summary>
    /// Copies the local bit buffer and positions back into the fields before returning, so the next
    /// call resumes exactly here. z.totalIn grows by the input bytes consumed since the last save.
    /// </summary>
    private int Suspend(InflaterState z, int r, int k, int m, int n, int p, int q)
    {
	BitBuffer = k;
	BitCount = m;

	z.availableIn = n;
	z.totalIn += (p - z.nextInIndex);
	z.nextInIndex = p;

	WindowWritePos = q;
	return FlushWindow(z, r);
    }

    internal int Inflate(InflaterState z, int r)
    {
	int b, c, i, j;

	int p = z.nextInIndex;
	int n = z.availableIn;

	int k = BitBuffer;
	int m = BitCount;

	int q = WindowWritePos;
	// Free space: with a wrapped writer it stops one byte short of the reader, so equal positions
	// always mean empty. Example: size 32768, read 100, write 50 gives f = 49.
	int f = (q < WindowReadPos ? WindowReadPos - q - 1 : WindowSize - q);

	while (true)
	{
	    switch (State)
	    {
	    case 0:
		while (m < 3)
		{
		    // Making progress turns a pending code passed in r into 0.
		    if (n != 0) r = 0;
		    else return Suspend(z, r, k, m, n, p, q);

		    n--;
		    k |= (z.nextIn[p++] & 0xff) << m;
		    m += 8;
		}

		b = k & 7;
		LastBlock = b & 1;

		// Block type: 0 stored, 1 fixed codes, 2 dynamic codes, 3 rejected.
		switch (NumericConversions.ShiftRightUnsigned(b, 1))
		{
		case 0:
		    k = NumericConversions.ShiftRightUnsigned(k, 3);
		    m -= 3;
		    // Stored data starts on a byte boundary, so the bits left in the partial byte are
		    // dropped. Example: m = 13 becomes 10 after the header, b = 2, leaving 8 bits.
		    b = m & 7;

		    k = NumericConversions.ShiftRightUnsigned(k, b);
		    m -= b;

		    State = 1;
		    break;

		case 1:
		    {
			int[] bl = new int[1];
			int[] bd = new int[1];
			int[][] tl = new int[1][];
			int[][] td = new int[1][];

			InflateTree.BuildFixed(bl, bd, tl, td, z);

			CurrentTree = new InflateCodes(bl[0], bd[0], tl[0], td[0], z);
		    }

		    k = NumericConversions.ShiftRightUnsigned(k, 3);
		    m -= 3;

		    State = 6;
		    break;

		case 2:
		    k = NumericConversions.ShiftRightUnsigned(k, 3);
		    m -= 3;

		    State = 3;
		    break;

		case 3:
		    k = NumericConversions.ShiftRightUnsigned(k, 3);
		    m -= 3;
		    State = 9;

		    z.message = StringTable.GetString(-485970703);

		    r = -3;
		    return Suspend(z, r, k, m, n, p, q);
		}
		break;

	    case 1:
		while (m < 32)
		{
		    if (n != 0) r = 0;
		    else return Suspend(z, r, k, m, n, p, q);

		    n--;
		    k |= (z.nextIn[p++] & 0xff) << m;
		    m += 8;
		}

		// NLEN must be the one's complement of LEN; LEN 0x0005 needs NLEN 0xFFFA.
		if ((NumericConversions.ShiftRightUnsigned(~k, 16) & 65535) != (k & 65535))
		{
		    State = 9;

		    z.message = StringTable.GetString(-485970790);

		    r = -3;
		    return Suspend(z, r, k, m, n, p, q);
		}

		StoredBlockLength = k & 65535;

		// The bit buffer is cleared because stored bytes are copied straight from z.nextIn.
		m = k = 0;

		// A zero-length stored block skips the copy state.
		State = (StoredBlockLength != 0 ? 2 :
				(LastBlock != 0 ? 7 : 0));
		break;

	    case 2:
		if (n == 0)
		{
		    return Suspend(z, r, k, m, n, p, q);
		}

		// With a full window it first wraps the writer to 0 if the reader has left position 0,
		// then flushes to output and retries; if still no space, it suspends.
		if (f == 0)
		{
		    if (q == WindowSize && WindowReadPos != 0)
		    {
			q = 0;
			f = (q < WindowReadPos ? WindowReadPos - q - 1 : WindowSize - q);
		    }

		    if (f == 0)
		    {
			WindowWritePos = q;
			r = FlushWindow(z, r);

			q = WindowWritePos;
			f = (q < WindowReadPos ? WindowReadPos - q - 1 : WindowSize - q);

			if (q == WindowSize && WindowReadPos != 0)
			{
			    q = 0;
			    f = (q < WindowReadPos ? WindowReadPos - q - 1 : WindowSize - q);
			}

			if (f == 0)
			{
			    return Suspend(z, r, k, m, n, p, q);
			}
		    }
		}

		r = 0;

		// The copy is limited by the bytes left in the block, the input available and the free
		// window space.
		b = StoredBlockLength;
		if (b > n) b = n;
		if (b > f) b = f;
		Array.Copy(z.nextIn, p, Window, q, b);

		p += b;
		n -= b;

		q += b;
		f -= b;

		if ((StoredBlockLength -= b) != 0)
		    break;
		State = (LastBlock != 0 ? 7 : 0);
		break;

	    case 3:
		while (m < 14)
		{
		    if (n != 0) r = 0;
		    else return Suspend(z, r, k, m, n, p, q);

		    n--;
		    k |= (z.nextIn[p++] & 0xff) << m;
		    m += 8;
		}

		HeaderCounts = b = k & 0x3fff;

		// Either 5-bit field above 29 would exceed 286 literal/length or 30 distance codes; 30 in
		// the low field means 287 codes and is rejected.
		if (((b & 0x1f) > 29) || (((b >> 5) & 0x1f) > 29))
		{
		    State = 9;

		    z.message = StringTable.GetString(-485970755);

		    r = -3;
		    return Suspend(z, r, k, m, n, p, q);
		}

		// 257 plus the literal count plus 1 plus the distance count gives the number of code
		// lengths to read.
		b = 258 + (b & 0x1f) + ((b >> 5) & 0x1f);

		CodeLengths = new int[b];

		k = NumericConversions.ShiftRightUnsigned(k, 14);
		m -= 14;

		CodeLengthIndex = 0;
		State = 4;
		goto case 4;

	    case 4:
		while (CodeLengthIndex < 4 + NumericConversions.ShiftRightUnsigned(HeaderCounts, 10))
		{
		    while (m < 3)
		    {
			if (n != 0) r = 0;
			else return Suspend(z, r, k, m, n, p, q);

			n--;
			k |= (z.nextIn[p++] & 0xff) << m;
			m += 8;
		    }

		    CodeLengths[codeLengthOrder[CodeLengthIndex++]] = k & 7;

		    k = NumericConversions.ShiftRightUnsigned(k, 3);
		    m -= 3;
		}

		// Code-length codes not sent in the header have length 0.
		while (CodeLengthIndex < 19)
		{
		    CodeLengths[codeLengthOrder[CodeLengthIndex++]] = 0;
		}

		// 7 is the largest code-length code length; BuildBitLengths returns the lookup width in
		// TreeDepth and the table start in DistanceTableBits, which state 5 uses.
		TreeDepth[0] = 7;

		b = InflateTree.BuildBitLengths(CodeLengths, TreeDepth, DistanceTableBits, LookupTable, z);

		// Only -3 makes the error sticky; other nonzero results leave State at 4, and
		// CodeLengthIndex stays at 19, so the next call rebuilds from the stored lengths.
		if (b != 0)
		{
		    r = b;

		    if (r == -3)
		    {
			CodeLengths = null;
			State = 9;
		    }

		    return Suspend(z, r, k, m, n, p, q);
		}

		CodeLengthIndex = 0;
		State = 5;
		goto case 5;

	    case 5:
		{
		    while (true)
		    {
			b = HeaderCounts;

			if (CodeLengthIndex >= 258 + (b & 0x1f) + ((b >> 5) & 0x1f))
			{
			    break;
			}

			b = TreeDepth[0];

			for (; m < b; m += 8)
			{
			    if (n != 0) r = 0;
			    else return Suspend(z, r, k, m, n, p, q);

			    n--;
			    k |= (z.nextIn[p++] & 0xff) << m;
			}

			b = LookupTable[(DistanceTableBits[0] + (k & inflateMask[b])) * 3 + 1];
			c = LookupTable[(DistanceTableBits[0] + (k & inflateMask[b])) * 3 + 2];

			// Symbols 0 to 15 are lengths; 16 repeats the previous length 3 to 6 times, 17 writes
			// 3 to 10 zeros, 18 writes 11 to 138 zeros. Example: c = 18 with extra bits 5 gives j
			// = 16.
			if (c < 16)
			{
			    k = NumericConversions.ShiftRightUnsigned(k, b);
			    m -= b;

			    CodeLengths[CodeLengthIndex++] = c;
			}
			else
			{
			    i = (c == 18 ? 7 : c - 14);
			    j = (c == 18 ? 11 : 3);

			    // Code bits and extra bits are both buffered before any are consumed, so a suspend
			    // never splits a symbol.
			    for (; m < (b + i); m += 8)
			    {
				if (n != 0) r = 0;
				else return Suspend(z, r, k, m, n, p, q);

				n--;
				k |= (z.nextIn[p++] & 0xff) << m;
			    }

			    k = NumericConversions.ShiftRightUnsigned(k, b);
			    m -= b;

			    j += (k & inflateMask[i]);

			    k = NumericConversions.ShiftRightUnsigned(k, i);
			    m -= i;

			    i = CodeLengthIndex;
			    b = HeaderCounts;

			    // Rejects a run that passes the declared total and a repeat (16) with no previous
			    // length.
			    if (i + j > 258 + (b & 0x1f) + ((b >> 5) & 0x1f) ||
				(c == 16 && i < 1))
			    {
				CodeLengths = null;

				State = 9;

				z.message = StringTable.GetString(-485970857);

				r = -3;
				return Suspend(z, r, k, m, n, p, q);
			    }

			    c = (c == 16 ? CodeLengths[i - 1] : 0);

			    do {
				CodeLengths[i++] = c;
			    } while ((--j) != 0);

			    CodeLengthIndex = i;
			}
		    }

		    DistanceTableBits[0] = -1;
		    int[] ml = new int[1];
		    int[] md = new int[1];
		    int[] tl = new int[1];
		    int[] td = new int[1];

		    // Requested lookup widths for the literal and distance tables; BuildDynamic writes
		    // back the widths and the offsets of both tables inside LookupTable.
		    ml[0] = 9;
		    md[0] = 6;

		    b = HeaderCounts;
		    b = InflateTree.BuildDynamic(257 + (b & 0x1f),
			1 + ((b >> 5) & 0x1f),
			CodeLengths, ml, md, tl, td, LookupTable, z);

		    if (b != 0)
		    {
			if (b == -3)
			{
			    CodeLengths = null;
			    State = 9;
			}

			r = b;

			return Suspend(z, r, k, m, n, p, q);
		    }

		    CurrentTree = new InflateCodes(ml[0], md[0],
			LookupTable, tl[0], LookupTable, td[0], z);

		    CodeLengths = null;
		    State = 6;
		}
		goto case 6;

	    case 6:
		// The locals go back into the fields and z before Process runs because it reads and
		// advances them through this and z.
		BitBuffer = k;
		BitCount = m;

		z.availableIn = n;
		z.totalIn += (p - z.nextInIndex);
		z.nextInIndex = p;

		WindowWritePos = q;

		// Process returns 1 at the end of a block; any other result is returned after flushing.
		if ((r = CurrentTree.Process(this, z, r)) != 1)
		{
		    return FlushWindow(z, r);
		}

		r = 0;
		CurrentTree.Free(z);

		// Process moved input, bits and window, so the locals are reloaded.
		p = z.nextInIndex;
		n = z.availableIn;

		k = BitBuffer;
		m = BitCount;

		q = WindowWritePos;
		f = (q < WindowReadPos ? WindowReadPos - q - 1 : WindowSize - q);

		if (LastBlock == 0)
		{
		    State = 0;
		    break;
		}
		State = 7;
		goto case 7;

	    case 7:
		WindowWritePos = q;
		r = FlushWindow(z, r);

		q = WindowWritePos;
		f = (q < WindowReadPos ? WindowReadPos - q - 1 : WindowSize - q);

		// The final state is reached only once every window byte has reached the output.
		if (WindowReadPos != WindowWritePos)
		{
		    return Suspend(z, r, k, m, n, p, q);
		}
		State = 8;
		goto case 8;

	    case 8:
		// 1 reports the end of the stream.
		r = 1;
		return Suspend(z, r, k, m, n, p, q);

	    case 9:
		r = -3;
		return Suspend(z, r, k, m, n, p, q);

	    default:
		r = -2;
		return Suspend(z, r, k, m, n, p, q);
	    }
	}
    }

  /// <summary>
  /// ResetState frees per-state data first, then the buffers are dropped.
  /// </summary>
  internal void Release(InflaterState z)
  {
    ResetState(z, null);

    Window = null;
    LookupTable = null;
  }

  /// <summary>
  /// Copies v bytes to the start of Window with both positions at v, so later distances can reach
  /// them while none of them are output; v must fit in WindowSize.
  /// </summary>
  internal void SetInput(byte[] array, int l, int v)
  {
    Array.Copy(array, l, Window, 0, v);
    WindowReadPos = WindowWritePos = v;
  }

  internal int IsInStoredBlock()
  {
    // 1 only while waiting for a stored block's length fields.
    return ((State == 1) ? 1 : 0);
  }

  /// <summary>
  /// Copies pending window bytes to the output, limited by z.availableOut. A pending -5 becomes 0 once any
  /// byte moves. The checksum covers exactly the bytes copied.
  /// </summary>
  internal int FlushWindow(InflaterState z, int r)
  {
    int n;

    int p = z.nextOutIndex;
    int q = WindowReadPos;

    // The first copy runs from the reader to the writer or, if wrapped, to the array end; the
    // second covers the wrapped part. Example: size 100, read 90, write 20 copies 90–99, then
    // 0–19, each capped by availableOut.
    n = (q <= WindowWritePos ? WindowWritePos : WindowSize) - q;

    if (n > z.availableOut) n = z.availableOut;

    if (n != 0 && r == -5) r = 0;
    z.availableOut -= n;
    z.totalOut += n;

    if (ChecksumSource != null) z.checksum = Checksum = z.adler32.Update(Checksum, Window, q, n);

    Array.Copy(Window, q, z.nextOut, p, n);

    p += n;
    q += n;

    if (q == WindowSize)
    {
      q = 0;
      // A writer at the array end wraps together with the reader.
      if (WindowWritePos == WindowSize) WindowWritePos = 0;

      n = WindowWritePos - q;

      if (n > z.availableOut) n = z.availableOut;

      if (n != 0 && r == -5) r = 0;

      z.availableOut -= n;
      z.totalOut += n;

      if (ChecksumSource != null) z.checksum = Checksum = z.adler32.Update(Checksum, Window, q, n);

      Array.Copy(Window, q, z.nextOut, p, n);

      p += n;
      q += n;
    }

    z.nextOutIndex = p;
    WindowReadPos = q;

    return r;
  }
}
