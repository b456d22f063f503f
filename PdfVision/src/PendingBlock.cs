/*
 * Holds one block: a tag byte and an offset kept as given, and a payload array of the requested
 * length that starts all zero.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class PendingBlock
{
    private byte tag;
    private int offset;
    private byte[] payload;

    internal PendingBlock(byte tag, int offset,
      int length)
    {
        this.tag = tag;
        this.offset = offset;
        // A negative length throws OverflowException here.
        payload = new byte[length];
    }
    /**
    * @return byte
    */
    public byte GetTag()
    {
        return tag;
    }
    /**
    * @return int
    */
    public int GetOffset()
    {
        return offset;
    }
    /**
    * @return byte[]
    */
    public byte[] GetPayload()
    {
        // The same array comes back on every call, so writes through it change this block.
        return payload;
    }
}
