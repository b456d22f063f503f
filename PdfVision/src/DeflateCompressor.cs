/*
 * Compresses input in the deflate format. SetInput hands over a caller buffer, and Deflate
 * repeatedly calls FillWindow to copy that buffer into a two-half sliding window, then runs the
 * stored, fast or lazy routine selected by compressionFunction. The fast and lazy routines find
 * repeated strings through the head and prev hash chains. They pass literals and distance/length
 * pairs to the BitHelper and flush a block when it reports full or the input runs out. An Adler-32
 * checksum covers every byte copied in or set as a dictionary. New input is accepted only after
 * the previous input is consumed, and SetLevel flushes pending data before switching routines.
 */
using System;

sealed class DeflateCompressor : DeflateTables
{
    private const int MIN_MATCH = 3;
    private const int MAX_MATCH = 258;
    private const int MIN_LOOKAHEAD = 262;
    /// <summary>
    /// Equals WSIZE minus MIN_LOOKAHEAD (32768 - 262 = 32506), so a match source stays within the
    /// data kept in the window.
    /// </summary>
    private const int max_dist = 32506;
    private const int WSIZE = 32768;
    private const int WMASK = 32767;
    private const int HASH_SIZE = 32768;
    private const int hash_mask = 32767;
    private const int hash_shift = 5;
    private const int DEFLATE_STORED = 0;
    private const int DEFLATE_FAST = 1;
    private const int DEFLATE_SLOW = 2;

    private Adler32 adler;
    private int blockStart;
    private int compressionFunction;
    private int goodLength;
    private short[] head;
    private BitHelper huffman;
    private byte[] inputBuf;
    private int inputEnd;
    private int inputOff;
    private int insertHash;
    private int lookahead;
    private int matchLen;
    private int matchStart;
    private int maxChain;
    private int maxLazy;
    private int niceLength;
    private StreamSource stream;
    private short[] prev;
    private bool prevAvailable;
    private DeflateStrategy strategy;
    private int strstart;
    private int totalIn;
    private byte[] window;
    /// <summary>
    /// The lazy routine drops a minimum-length (3-byte) match whose source lies more than 4096
    /// bytes back.
    /// </summary>
    private static int tooFar = 4096;

    public DeflateCompressor(StreamSource zlibStream)
    {
        stream = zlibStream;
        huffman = new BitHelper(zlibStream);
        adler = new Adler32();
        // There are two WSIZE halves; SlideWindow copies the upper half down once strstart nears
        // the end.
        window = new byte[2 * WSIZE];
        head = new short[HASH_SIZE];
        prev = new short[WSIZE];
        // Positions start at 1 because a chain entry of 0 means "no earlier string", so
        // InsertString returning 0 yields no candidate.
        blockStart = strstart = 1;
    }

    public bool Deflate(bool flush, bool finish)
    {
        bool progress;
        do
        {
            FillWindow();
            // A requested flush is honoured only once every supplied input byte has been copied
            // into the window.
            bool canFlush = flush && (inputOff == inputEnd);
            switch (compressionFunction)
            {
                case DEFLATE_STORED:
                    progress = DeflateStored(canFlush, finish);
                    break;
                case DEFLATE_FAST:
                    progress = DeflateFast(canFlush, finish);
                    break;
                case DEFLATE_SLOW:
                    progress = DeflateSlow(canFlush, finish);
                    break;
                default:
                    throw new InvalidOperationException(StringTable.GetString(-485967102));
            }
        }
        while (stream.IsFlushed() & progress);
        return progress;
    }

    bool DeflateFast(bool flush, bool finish)
    {
        if (lookahead >= MIN_LOOKAHEAD || flush)
        {
            while (lookahead >= MIN_LOOKAHEAD || flush)
            {
                // This point is reached only on a flush, when no bytes are left. All bytes since
                // blockStart go out as one block, and false tells Deflate there is no more to do.
                if (lookahead == 0)
                {
                    huffman.FlushBlock(window, blockStart, strstart - blockStart, finish);
                    blockStart = strstart;
                    return false;
                }
                if (strstart > 2 * WSIZE - MIN_LOOKAHEAD)
                {
                    SlideWindow();
                }
                int hash_head;
                // The checks short-circuit in order. The hash insert happens only when at least 3
                // bytes remain, and LongestMatch runs only for a candidate within max_dist.
                if (lookahead >= MIN_MATCH && 
                    (hash_head = InsertString()) != 0 && 
                    strategy != DeflateStrategy.HuffmanOnly && 
                    strstart - hash_head <= max_dist && 
                    LongestMatch(hash_head))
                {
                    huffman.TallyDist(strstart - matchStart, matchLen);
                    lookahead -= matchLen;
                    // Short matches insert every covered position into the chains; long ones skip
                    // ahead and only reseed the rolling hash. For example, with matchLen 4 the
                    // loop inserts strstart+1 to strstart+3, and the final increment leaves
                    // strstart 4 further on.
                    if (matchLen <= maxLazy && lookahead >= MIN_MATCH)
                    {
                        while (--matchLen > 0)
                        {
                            strstart++;
                            InsertString();
                        }
                        strstart++;
                    }
                    else
                    {
                        strstart += matchLen;
                        if (lookahead >= 2)
                        {
                            UpdateHash();
                        }
                    }
                    // Resets the running best, so the next LongestMatch search starts from length
                    // 2.
                    matchLen = MIN_MATCH - 1;
                }
                else
                {
                    huffman.TallyLit(window[strstart] & 0xff);
                    strstart++;
                    lookahead--;
                }
                if (huffman.IsFull())
                {
                    // The block is marked last only when finishing with all lookahead consumed;
                    // returning false then stops Deflate.
                    bool temp = finish && lookahead == 0;
                    huffman.FlushBlock(window, blockStart, strstart - blockStart, temp);
                    blockStart = strstart;
                    return !temp;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lazy matching finds a match at each position but emits the previous position's match only if
    /// the current one is not longer. prevAvailable means the byte at strstart-1 is still pending
    /// as a literal.
    /// </summary>
    bool DeflateSlow(bool flush, bool finish)
    {
        if (lookahead >= MIN_LOOKAHEAD || flush)
        {
            while (lookahead >= MIN_LOOKAHEAD || flush)
            {
                if (lookahead == 0)
                {
                    // The pending literal is written before the final flush so it is not lost.
                    if (prevAvailable)
                        huffman.TallyLit(window[strstart - 1] & 0xff);

                    prevAvailable = false;
                    huffman.FlushBlock(window, blockStart, strstart - blockStart, finish);
                    blockStart = strstart;
                    return false;
                }
                if (strstart >= 2 * WSIZE - MIN_LOOKAHEAD)
                {
                    SlideWindow();
                }
                // Saves the previous match, because LongestMatch overwrites matchStart and
                // matchLen.
                int prevMatch = matchStart; int prevLength = matchLen;
                int hash_head;
                if (lookahead >= MIN_MATCH)
                {
                    hash_head = InsertString();
                    if (strategy != DeflateStrategy.HuffmanOnly && hash_head != 0 && strstart - hash_head <= max_dist &&
                        LongestMatch(hash_head) && matchLen <= 5)
                    {
                        // If prev_match is also MIN_MATCH, match_start is garbage
                        // but we will ignore the current match anyway.
                        if (strategy == DeflateStrategy.Filtered || (matchLen == MIN_MATCH && strstart - matchStart > tooFar))
                        {
                            matchLen = MIN_MATCH - 1;
                        }
                    }
                }
                if (prevLength >= MIN_MATCH && matchLen <= prevLength)
                {
                    // The previous match began at strstart-1. Positions strstart-1 and strstart
                    // are already hashed, hence the minus 2. For prevLength 5, the loop advances
                    // three times and the final increment makes four; together with strstart-1,
                    // that covers all 5 bytes.
                    huffman.TallyDist(strstart - 1 - prevMatch, prevLength);
                    prevLength -= 2;

                    do
                    {
                        strstart++;
                        lookahead--;
                        if (lookahead >= MIN_MATCH)
                        {
                            InsertString();
                        }
                    }
                    while (--prevLength > 0);
                    strstart++;
                    lookahead--;
                    prevAvailable = false;
                    matchLen = MIN_MATCH - 1;
                }
                else
                {
                    if (prevAvailable)
                    {
                        huffman.TallyLit(window[strstart - 1] & 0xff);
                    }
                    prevAvailable = true;
                    strstart++;
                    lookahead--;
                }
                if (huffman.IsFull())
                {
                    // A pending literal at strstart-1 is left out of this block, so it stays
                    // available for the next one.
                    int fillCount = strstart - blockStart;
                    if (prevAvailable)
                        fillCount--;

                    // The block can be last only if nothing is left, including a pending literal.
                    bool lastBlock = finish && (lookahead == 0) && !prevAvailable;
                    huffman.FlushBlock(window, blockStart, fillCount, lastBlock);
                    blockStart += fillCount;
                    return !lastBlock;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// All lookahead counts as consumed at once; bytes go out unencoded from blockStart.
    /// </summary>
    bool DeflateStored(bool flush, bool finish)
    {
        if (!flush && lookahead == 0)
        {
            return false;
        }
        strstart += lookahead;
        lookahead = 0;

        int storedLength = strstart - blockStart;
        // Flushes when the block reaches the stored maximum, when it still starts in the lower
        // half and has reached max_dist (before a slide would move its data), or when a flush is
        // requested.
        if (storedLength >= DeflateTables.MaxStoredBlockSize || (blockStart < WSIZE && storedLength >= max_dist) || flush)
        {
            // ok, we can flush some.
            bool lastBlock = finish;
            // An oversize block is capped. The rest is written on later calls, so this one cannot
            // be last.
            if (storedLength > DeflateTables.MaxStoredBlockSize)
            {
                // we can't flush all.
                storedLength = DeflateTables.MaxStoredBlockSize;
                lastBlock = false;
            }
            huffman.FlushStoredBlock(window, blockStart, storedLength, lastBlock);
            blockStart += storedLength;
            return !lastBlock;
        }
        return true;
    }

    /// <summary>
    /// Copies as much input as fits after strstart+lookahead. For example, with strstart 100,
    /// lookahead 0 and 1000 input bytes, more = 65536 - 0 - 100 = 65436, clipped to 1000.
    /// </summary>
    public void FillWindow()
    {
        if (strstart >= 2 * WSIZE - MIN_LOOKAHEAD)
        {
            SlideWindow();
        }
        while (lookahead < MIN_LOOKAHEAD && inputOff < inputEnd)
        {
            int more = 2 * WSIZE - lookahead - strstart;
            if (more > (inputEnd - inputOff)) more = inputEnd - inputOff;
            System.Array.Copy(inputBuf, inputOff, window, strstart + lookahead, more);
            adler.Update(inputBuf, inputOff, more);
            inputOff += more;
            totalIn += more;
            lookahead += more;
        }
        // Seeds the rolling hash with the first two bytes at strstart.
        if (lookahead >= MIN_MATCH)
        {
            UpdateHash();
        }
    }

    /// <summary>
    /// Folds the third byte of the string at strstart into the rolling hash and records the
    /// previous head of that chain in prev. Both arrays store positions up to 65535 in shorts, so
    /// values are read back with &amp; 0xffff. Returns the earlier position with the same hash, or
    /// 0.
    /// </summary>
    int InsertString()
    {
        short match;
        int hash = ((insertHash << hash_shift) ^ window[strstart + (MIN_MATCH - 1)]) & hash_mask;

        prev[strstart & WMASK] = match = head[hash];
        head[hash] = (short)strstart;
        insertHash = hash;
        return match & 0xffff;
    }

    public bool NeedsInput()
    {
        return inputEnd == inputOff;
    }

    /// <summary>
    /// Resets internal state.
    /// </summary>
    public void Reset()
    {
        huffman.Reset();
        adler.Reset();
        blockStart = strstart = 1;
        lookahead = 0;
        totalIn = 0;
        prevAvailable = false;
        matchLen = MIN_MATCH - 1;

        for (int h = 0; h < HASH_SIZE; h++)
            head[h] = 0;

        for (int i = 0; i < WSIZE; i++)
            prev[i] = 0;
    }

    public void ResetChecksum()
    {
        adler.Reset();
    }

    /// <summary>
    /// Only the last max_dist dictionary bytes are kept. Each position except the last two is
    /// inserted into the chains, then strstart += 2 moves past all length bytes. blockStart is set
    /// to that point so the dictionary is never emitted.
    /// </summary>
    public void SetDictionary(byte[] stock, int offset, int length)
    {
        adler.Update(stock, offset, length);
        if (length >= MIN_MATCH)
        {
            if (length > max_dist)
            {
                offset += (length - max_dist);
                length = max_dist;
            }
            System.Array.Copy(stock, offset, window, strstart, length);
            UpdateHash();
            length--;
            while (--length > 0)
            {
                InsertString();
                strstart++;
            }
            strstart += 2;
            blockStart = strstart;
        }
    }

    /// <summary>
    /// The buffer is kept by reference, so the caller must not change it until NeedsInput returns
    /// true. A call made while earlier input is still unconsumed throws.
    /// </summary>
    public void SetInput(byte[] b, int off, int len)
    {
        if (inputOff < inputEnd)
        {
            throw new System.InvalidOperationException(StringTable.GetString(-485967062));
        }
        int end = off + len;
        if (off < 0 || off > end || end > b.Length)
        {
            throw new System.ArgumentOutOfRangeException();
        }
        inputBuf = b;
        inputOff = off;
        inputEnd = end;
    }

    public void SetLevel(int lvl)
    {
        goodLength = DeflateTables.GoodMatchLengths[lvl];
        maxLazy = DeflateTables.NiceMatchLengths[lvl];
        niceLength = DeflateTables.MaxChainLengths[lvl];
        maxChain = DeflateTables.MaxLazyMatches[lvl];
        // When the routine changes, data pending in the old mode is flushed first, so the new
        // routine starts at a block boundary.
        if (DeflateTables.ExtraBitCounts[lvl] != compressionFunction)
        {
            switch (compressionFunction)
            {
                case DEFLATE_STORED:
                    if (strstart > blockStart)
                    {
                        huffman.FlushStoredBlock(window, blockStart, strstart - blockStart, false);
                        blockStart = strstart;
                    }
                    // Stored mode never maintains the rolling hash, so it is reseeded before a
                    // matching routine takes over.
                    UpdateHash();
                    break;
                case DEFLATE_FAST:
                    if (strstart > blockStart)
                    {
                        huffman.FlushBlock(window, blockStart, strstart - blockStart, false);
                        blockStart = strstart;
                    }
                    break;
                case DEFLATE_SLOW:
                    // Emits the lazy routine's pending literal before its block is closed.
                    if (prevAvailable)
                    {
                        huffman.TallyLit(window[strstart - 1] & 0xff);
                    }
                    if (strstart > blockStart)
                    {
                        huffman.FlushBlock(window, blockStart, strstart - blockStart, false);
                        blockStart = strstart;
                    }
                    prevAvailable = false;
                    matchLen = MIN_MATCH - 1;
                    break;
            }
            compressionFunction = DeflateTables.ExtraBitCounts[lvl];
        }
    }

    /// <summary>
    /// Moves the upper half down by WSIZE and shifts every saved position by the same amount. Chain
    /// entries that pointed into the discarded half become 0, which ends those chains.
    /// </summary>
    private void SlideWindow()
    {
        System.Array.Copy(window, WSIZE, window, 0, WSIZE);
        matchStart -= WSIZE;
        strstart -= WSIZE;
        blockStart -= WSIZE;
        for (int i = 0; i < HASH_SIZE; i++)
        {
            int m = head[i] & 0xffff;
            head[i] = (m >= WSIZE ? (short)(m - WSIZE) : (short)0);
        }
        for (int i = 0; i < WSIZE; i++)
        {
            int m = prev[i] & 0xffff;
            prev[i] = (m >= WSIZE ? (short)(m - WSIZE) : (short)0);
        }
    }

    private void UpdateHash()
    {
        insertHash = ((window[strstart] << hash_shift) ^ window[strstart + 1]);
    }

    /// <summary>
    /// Walks the hash chain from match, checking at most maxChain candidates. A candidate gets a
    /// full compare only if its bytes at the current best end and its first two bytes agree.
    /// Compares run up to MAX_MATCH bytes, and the search stops early once niceLen is reached or a
    /// candidate falls at or below limit.
    /// </summary>
    private bool LongestMatch(int match)
    {
        int chain = maxChain;
        int niceLen = niceLength;
        short[] prevChain = prev;
        int scan = strstart;
        int srco;
        int matchEnd = strstart + matchLen;
        int len = Math.Max(matchLen, 2);
        int limit = Math.Max(strstart - max_dist, 0);
        int scanMax = strstart + MAX_MATCH - 1;
        byte scanE = window[matchEnd - 1];
        byte scanD = window[matchEnd];
        // Already holding a good-length match, the search quarters its chain budget.
        if (len >= goodLength)
        {
            chain >>= 2;
        }
        // A match can never be longer than the bytes actually available.
        if (niceLen > lookahead)
        {
            niceLen = lookahead;
        }
        do
        {
            if (window[match + len] == scanD
                && window[match + len - 1] == scanE
                && window[match] == window[scan]
                && window[match + 1] == window[scan + 1])
            {
                srco = match + 2;
                scan += 2;
                do
                {
                    if (window[++scan] != window[++srco])
                        break;
                    if (window[++scan] != window[++srco])
                        break;
                    if (window[++scan] != window[++srco])
                        break;
                    if (window[++scan] != window[++srco])
                        break;
                    if (window[++scan] != window[++srco])
                        break;
                    if (window[++scan] != window[++srco])
                        break;
                    if (window[++scan] != window[++srco])
                        break;
                }
                while (window[++scan] == window[++srco] && scan < scanMax);
                // A longer match replaces the best one, and the end bytes used for the quick check
                // are refreshed.
                if (scan > matchEnd)
                {
                    matchStart = match;
                    matchEnd = scan;
                    len = scan - strstart;
                    if (len >= niceLen)
                    {
                        break;
                    }
                    scanE = window[matchEnd - 1];
                    scanD = window[matchEnd];
                }
                scan = strstart;
            }
            if ((match = prevChain[match & WMASK] & 0xffff) <= limit)
            {
                break;
            }
        }
        while (--chain != 0);
        // The result is clipped to lookahead; true only for at least MIN_MATCH (3) bytes.
        matchLen = Math.Min(len, lookahead);
        return matchLen >= MIN_MATCH;
    }

    public int GetChecksum()
    {
        return (int)adler.GetValue();
    }

    public DeflateStrategy GetStrategy()
    {
        return strategy;
    }

    public void SetStrategy(DeflateStrategy lvl)
    {
        this.strategy = lvl;
    }

    public int GetTotalBytesRead()
    {
        return totalIn;
    }
}
