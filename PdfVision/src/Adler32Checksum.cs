/*
 * Computes an Adler-32 checksum incrementally. Update splits the previous checksum into a low sum
 * s1 and a high sum s2, adds len bytes of buf from index into both, and packs them back together.
 * A null buf returns 1, the Adler-32 starting value.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class Adler32Checksum
{

    public Adler32Checksum()
    {
    }
    /**
* Calculate the Adler-32 checksum over the given bytes.
* <p>
* @param adler Current Adler-32 checksum
* @param buf   Bytes being added to the checksum
* @param index Start of the bytes in buf
* @param len   Number of bytes
* @return A new Adler-32 checksum
*/
    internal long Update(long adler, byte[] buf,
      int index, int len)
    {
        if (buf == null)
        {
            return 1L;
        }

        long s1 = adler & 65535L;
        // The ulong cast makes the shift logical, and the mask keeps only the 16 bits of s2.
        long s2 = (long)((ulong)adler >> 16) & 65535L;

        while (len > 0)
        {
            // Bytes are taken in chunks of at most 5552, the well-known largest count before the
            // sums must be reduced. For example, len 6000 gives chunks of 5552 and 448.
            int k = len < 5552 ? len : 5552;
            len -= k;
            // This loop handles 16 bytes per pass, and the do-while below handles the rest of the
            // chunk.
            while (k >= 16)
            {
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                k -= 16;
            }
            if (k != 0)
            {
                do
                {
                    s1 += (buf[index++] & 255);
                    s2 += s1;
                }
                while (--k != 0);
            }
            // 65521 is the largest prime below 65536, the Adler-32 modulus. Both sums are reduced
            // after each chunk.
            s1 %= 65521L;
            s2 %= 65521L;
        }
        // s2 goes in the high 16 bits. From adler 1, the single byte 97 gives s1 = s2 = 98, so the
        // result is 98 << 16 | 98.
        return s2 << 16 | s1;
    }
}
