/*
 * Feeds bytes to an ICryptoTransform in whole blocks. A partial block is held between Write calls,
 * and FlushFinal passes what is left to TransformFinalBlock. Each block's output is written over
 * the held block and not kept.
 */
using System;
using System.Security.Cryptography;

internal sealed class CryptoBlockBuffer
{
	private ICryptoTransform transform;
	private byte[] block;
	private int blockSize;
	private int filled;
	public CryptoBlockBuffer(ICryptoTransform cryptoTransform)
		: this(cryptoTransform, cryptoTransform.InputBlockSize)
	{
	}
	public CryptoBlockBuffer(ICryptoTransform cryptoTransform, int size)
	{
		transform = cryptoTransform;
		blockSize = size;
		block = new byte[size];
	}
	~CryptoBlockBuffer()
	{
		Array.Clear(block, 0, blockSize);
	}
	public void Clear()
	{
		Array.Clear(block, 0, blockSize);
		filled = 0;
	}
	public void Write(byte[] buffer)
	{
		Write(buffer, 0, buffer.Length);
	}
	public void Write(byte[] buffer, int offset, int count)
	{
		int consumed = Math.Min(blockSize - filled, count);
		Buffer.BlockCopy(buffer, offset, block, filled, consumed);
		filled += consumed;
		if (filled != blockSize)
		{
			return;
		}
		transform.TransformBlock(block, 0, blockSize, block, 0);
		// For example, with blockSize 16, filled 10 and count 40, 6 bytes complete the held block.
		// Two full blocks then go straight from buffer (consumed becomes 38), and the last 2 bytes
		// are held with filled 2.
		int fullBlocks = (count - consumed) / blockSize;
		for (int i = 0; i < fullBlocks; i++)
		{
			transform.TransformBlock(buffer, consumed + offset, blockSize, block, 0);
			consumed += blockSize;
		}
		filled = count - consumed;
		if (filled > 0)
		{
			Buffer.BlockCopy(buffer, consumed + offset, block, 0, filled);
		}
	}
	public byte[] FlushFinal()
	{
		return transform.TransformFinalBlock(block, 0, filled);
	}
}
