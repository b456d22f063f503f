/*
 * Static helpers: identity conversions, unsigned right shifts done on signed int and long, reads
 * that fill part of a byte array from a Stream or TextReader, and UTF-8 conversion.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class NumericConversions
{
    public NumericConversions()
    {
    }

    public static long IdentityLong(long x)
    {
        return x;
    }
    public static ulong IdentityULong(ulong x)
    {
        return x;
    }
    public static float IdentityFloat(float x)
    {
        return x;
    }
    public static double IdentityDouble(double x)
    {
        return x;
    }
    public static int ShiftRightUnsigned(int i1, int i2)
    {
        // Adding 2 << ~i2 clears the copied sign bits. For -8 >> 1 = -4, ~1 = -2 masks to shift
        // 30, 2 << 30 is int.MinValue, and the sum wraps to 2147483644, the unsigned result. A
        // shift of 0 adds 2 << 31, which is 0.
        if (i1 >= 0)
            return i1 >> i2;
        else
            return (i1 >> i2) + (2 << ~i2);
    }
    public static int ShiftRightUnsignedByLong(int i, long l)
    {
        return ShiftRightUnsigned(i, (int)l);
    }
    public static long ShiftRightUnsignedLong(long l, int i)
    {
        if (l >= 0)
            return l >> i;
        else
            return (l >> i) + (2L << ~i);
    }
    public static long ShiftRightUnsignedLongByLong(long l1, long l2)
    {
        return ShiftRightUnsignedLong(l1, (int)l2);
    }
    /// <summary>
    /// Reads into a temporary array at the same offset and copies back only the bytes read. Returns
    /// -1 at end of input and 0 for an empty array.
    /// </summary>
    public static int ReadStream(Stream stream, byte[] by, int i, int count)
    {
        if (by.Length == 0)
            return 0;
        byte[] by2 = new byte[by.Length];
        int read = stream.Read(by2, i, count);
        if (read == 0)
            return -1;
        for (int i2 = i; i2 < i + read; i2++)
            by[i2] = by2[i2];
        return read;
    }
    public static int ReadText(TextReader reader, byte[] by, int i, int count)
    {
        if (by.Length == 0)
            return 0;
        char[] cs = new char[by.Length];
        int read = reader.Read(cs, i, count);
        if (read == 0)
            return -1;
        // Each char is cast to byte, keeping only its low eight bits.
        for (int i2 = i; i2 < i + read; i2++)
            by[i2] = (byte)cs[i2];
        return read;
    }
    public static byte[] GetUtf8Bytes(String s)
    {
        return System.Text.Encoding.UTF8.GetBytes(s);
    }
    public static char[] GetUtf8Chars(byte[] b)
    {
        return System.Text.Encoding.UTF8.GetChars(b);
    }

}
