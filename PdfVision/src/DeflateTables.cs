/*
 * Holds ten-entry static tables, each with one value for every index from 0 to 9.
 */
using System;
using System.Collections;
using System.IO;

internal class DeflateTables
{
    public static int[] ExtraBitCounts = new int[] { 0, 1, 1, 1, 1, 2, 2, 2, 2, 2 };
    public static int[] GoodMatchLengths = new int[] { 0, 4, 4, 4, 4, 8, 8, 8, 32, 32 };

    /// <summary>
    /// Math.Min makes this 65531.
    /// </summary>
    public static int MaxStoredBlockSize = Math.Min(65535, 65531);
    public static int[] MaxLazyMatches = new int[] { 0, 4, 8, 32, 16, 32, 128, 256, 1024, 4096 };
    public static int[] NiceMatchLengths = new int[] { 0, 4, 5, 6, 4, 16, 16, 32, 128, 258 };
    public static int[] MaxChainLengths = new int[] { 0, 8, 16, 32, 16, 32, 128, 128, 258, 258 };
}
