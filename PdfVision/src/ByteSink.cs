/*
 * Writes bytes into a buffer that a subclass hands over through Attach. Attach must run before
 * WriteByte. When the buffer fills, WriteByte calls TryRefill and returns its failure as false.
 */
using System;
using System.Collections;
using System.IO;

internal abstract class ByteSink
{

    public abstract void Finish();

    public abstract bool TryRefill();

    public abstract void Reset();

    byte[] buffer;
    int position,
      remaining;
    protected ByteSink()
    {
        //empty because this class is an abstract class
    }
    public virtual bool WriteByte(int i)
    {
        buffer[position] = (byte)i;
        position++;
        if (--remaining == 0)
        {
            if (!TryRefill())
                return false;
        }
        return true;
    }
    /**
    * @param byte[]
    * @param int
    */
    protected void Attach(byte[] ds, int i)
    {
        buffer = ds;
        // A 100-byte array attached at 10 leaves 90 bytes of room.
        remaining = ds.Length - i;
        position = i;
    }
    /**
    * @return int
    */
    protected int GetRemaining()
    {
        return remaining;
    }
}
