using System.IO;

/// <summary>
/// BinaryReader that feeds InnerStream through InflaterState in BufferSize chunks. nowrap, set by
/// the constructor used, picks Inflate or RawInflate in ReadData.
/// </summary>
internal sealed class InflaterReader : BinaryReader
{
	public InflaterReader(Stream stream) : base(stream)
	{
		this.ResetBuffer();
		this.InnerStream = stream;
		this.Inflater.InflateInit();
		this.nowrap = false;
		this.Inflater.nextIn = this.inputBuffer;
		this.Inflater.nextInIndex = 0;
		this.Inflater.availableIn = 0;
	}

	public InflaterReader(Stream stream, int iSizeData) : base(stream)
	{
		this.ResetBuffer();
		this.InnerStream = stream;
		this.Inflater.RawInflateInit(iSizeData);
		this.nowrap = true;
		this.Inflater.nextIn = this.inputBuffer;
		this.Inflater.nextInIndex = 0;
		this.Inflater.availableIn = 0;
	}

	internal void ResetBuffer()
	{
		this.Offset = 0;
		this.inputBuffer = new byte[this.BufferSize];
	}

	public int ReadPosition()
	{
		return this.Offset;
	}

	public void ReadPosition(int value)
	{
		this.Offset = value;
	}

	public long TotalBytesIn()
	{
		return this.Inflater.totalIn;
	}

	public long TotalBytesOut()
	{
		return this.Inflater.totalOut;
	}

	public override int Read()
	{
		if (this.ReadData(this.SingleByte, 0, 1) == -1)
		{
			return -1;
		}
		return (int)(this.SingleByte[0] & byte.MaxValue);
	}

	public int ReadData(byte[] buffer, int offset, int count)
	{
		if (count == 0)
		{
			return 0;
		}
		this.Inflater.nextOut = buffer;
		this.Inflater.nextOutIndex = offset;
		this.Inflater.availableOut = count;
		int status;
		do
		{
			// Refill only when availableIn reaches 0 and input isn't exhausted. A -1 from ReadStream marks
			// the end of input.
			if (this.Inflater.availableIn == 0 && !this.EndOfInput)
			{
				this.Inflater.nextInIndex = 0;
				this.Inflater.availableIn = NumericConversions.ReadStream(this.InnerStream, this.inputBuffer, 0, this.BufferSize);
				if (this.Inflater.availableIn == -1)
				{
					this.Inflater.availableIn = 0;
					this.EndOfInput = true;
				}
			}
			if (this.nowrap)
			{
				status = this.Inflater.Inflate(this.Offset);
			}
			else
			{
				status = this.Inflater.RawInflate(this.Offset);
			}
			// At end of input, status -5 gives -1 rather than 0, and so does producing no bytes at
			// the end of input or of the compressed stream (status 1).
			if (this.EndOfInput && status == -5)
			{
				return -1;
			}
			if (status != 0 && status != 1)
			{
				throw new InflateException((this.nowrap ? StringTable.GetString(-485973440) : StringTable.GetString(-485973321)) + StringTable.GetString(-485973415) + this.Inflater.message);
			}
			if ((this.EndOfInput || status == 1) && this.Inflater.availableOut == count)
			{
				return -1;
			}
		}
		while (this.Inflater.availableOut == count && status == 0);
		return count - this.Inflater.availableOut;
	}

	/// <summary>
	/// This reads and drops at most 512 inflated bytes, and returns how many were read, or -1 at
	/// the end.
	/// </summary>
	public long SkipBytes(long byteCount)
	{
		int size = 0x200;
		if (byteCount < (long)size)
		{
			size = (int)byteCount;
		}
		byte[] buffer = new byte[size];
		return (long)this.ReadData(buffer, 0, buffer.Length);
	}

	public override void Close()
	{
		this.InnerStream.Close();
	}

	protected int Offset;

	protected byte[] inputBuffer;

	protected bool nowrap;

	internal Stream InnerStream;

	internal bool EndOfInput;

	protected InflaterState Inflater = new InflaterState();

	protected int BufferSize = 0x200;

	protected byte[] SingleByte = new byte[1];
}
