/*
 * Provides an ICryptoTransform for a block cipher, where a subclass supplies the single-block step
 * through TransformEcbBlock and this class adds the chaining modes and padding around it.
 * TransformBlock and TransformFinalBlock check their arguments and then pass whole blocks through
 * InternalTransformBlock. That method copies each block into inputBlock, runs TransformByMode
 * (ECB, CBC or CFB chosen from Cipher.Mode; OFB and CTS throw) and copies outputBlock out.
 * chainValue carries the IV and then each block's feedback from call to call, so blocks must
 * arrive in stream order. When decrypting with a padding mode other than None or Zeros, the last
 * block of each call is held back, so FinalDecrypt can check and strip the padding.
 */
using System;
using System.Security.Cryptography;

internal abstract class CipherTransform : ICryptoTransform, IDisposable
{
	/// <summary>
	/// The subclass transforms exactly one blockSize-byte block from input into output; CBC and CFB
	/// call it with chainValue and workValue as well as the working blocks.
	/// </summary>
	protected abstract void TransformEcbBlock(byte[] input, byte[] output);

	public CipherTransform(SymmetricAlgorithm symmAlgo, bool encrypting, byte[] rgbIV)
	{
		this.Cipher = symmAlgo;
		this.Encrypting = encrypting;
		// BlockSize is in bits, so shifting by 3 gives bytes: a 128-bit cipher gets blockSize 16.
		this.blockSize = this.Cipher.BlockSize >> 3;
		if (rgbIV == null)
		{
			// A null IV is replaced by blockSize random bytes, while a given IV is cloned so that
			// later changes to the caller's array don't affect chaining.
			rgbIV = RandomBytes.GenerateRandomBytes(this.blockSize);
		}
		else
		{
			rgbIV = (byte[])rgbIV.Clone();
		}
		// An IV shorter than a block is rejected; a longer one is accepted and only its first
		// blockSize bytes are copied into chainValue.
		if (rgbIV.Length < this.blockSize)
		{
			throw new CryptographicException(string.Format(StringTable.GetString(-485973403), rgbIV.Length, this.blockSize));
		}
		this.chainValue = new byte[this.blockSize];
		Buffer.BlockCopy(rgbIV, 0, this.chainValue, 0, Math.Min(this.blockSize, rgbIV.Length));
		this.workValue = new byte[this.blockSize];
		// FeedbackSize is also in bits, and CFB walks each block in feedbackIterations segments of
		// feedbackBytes bytes, e.g. a 16-byte block with 8-bit feedback gives 16 one-byte
		// segments. Below 8 bits feedbackBytes is 0 and feedbackIterations stays 0.
		this.feedbackBytes = this.Cipher.FeedbackSize >> 3;
		if (this.feedbackBytes != 0)
		{
			this.feedbackIterations = this.blockSize / this.feedbackBytes;
		}
		this.inputBlock = new byte[this.blockSize];
		this.outputBlock = new byte[this.blockSize];
	}

	~CipherTransform()
	{
		this.Dispose(false);
	}

	void IDisposable.Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Only an explicit Dispose wipes the chaining buffers; the finalizer path just marks the
	/// object disposed, after which both transform methods throw ObjectDisposedException.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (!this.disposed)
		{
			if (disposing)
			{
				Array.Clear(this.chainValue, 0, this.blockSize);
				this.chainValue = null;
				Array.Clear(this.workValue, 0, this.blockSize);
				this.workValue = null;
			}
			this.disposed = true;
		}
	}

	public virtual bool CanTransformMultipleBlocks
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// chainValue and lastBlockPending carry over between calls and nothing resets them, so a
	/// finished instance can't start a new message.
	/// </summary>
	public virtual bool CanReuseTransform
	{
		get
		{
			return false;
		}
	}

	public virtual int InputBlockSize
	{
		get
		{
			return this.blockSize;
		}
	}

	public virtual int OutputBlockSize
	{
		get
		{
			return this.blockSize;
		}
	}

	protected virtual void TransformByMode(byte[] input, byte[] output)
	{
		CipherMode mode = this.Cipher.Mode;
		switch (mode)
		{
		case CipherMode.ECB:
			this.TransformEcbBlock(input, output);
			return;
		case CipherMode.CBC:
			this.TransformCbc(input, output);
			return;
		case CipherMode.CFB:
			this.TransformCfb(input, output);
			return;
		case CipherMode.OFB:
			this.TransformOfb(input, output);
			return;
		case CipherMode.CTS:
			this.TransformCts(input, output);
			return;
		default:
			throw new NotImplementedException(StringTable.GetString(-485973467) + this.Cipher.Mode.ToString());
		}
	}

	/// <summary>
	/// Encryption XORs the plaintext into chainValue in place, encrypts it and keeps the ciphertext
	/// as the next chain value. Decryption saves the ciphertext in workValue first, because
	/// chainValue is still needed for the XOR after the block step and may only be replaced
	/// afterwards.
	/// </summary>
	protected virtual void TransformCbc(byte[] input, byte[] output)
	{
		if (this.Encrypting)
		{
			for (int i = 0; i < this.blockSize; i++)
			{
				this.chainValue[i] ^= input[i];
			}
			this.TransformEcbBlock(this.chainValue, output);
			Buffer.BlockCopy(output, 0, this.chainValue, 0, this.blockSize);
			return;
		}
		Buffer.BlockCopy(input, 0, this.workValue, 0, this.blockSize);
		this.TransformEcbBlock(input, output);
		for (int i = 0; i < this.blockSize; i++)
		{
			output[i] ^= this.chainValue[i];
		}
		Buffer.BlockCopy(this.workValue, 0, this.chainValue, 0, this.blockSize);
	}

	/// <summary>
	/// Each segment encrypts the whole chainValue register into workValue, XORs its first
	/// feedbackBytes bytes with the matching input segment, then shifts the register left by
	/// feedbackBytes and appends the ciphertext segment. That segment is the freshly written output
	/// when encrypting and the input when decrypting.
	/// </summary>
	protected virtual void TransformCfb(byte[] input, byte[] output)
	{
		if (this.Encrypting)
		{
			for (int i = 0; i < this.feedbackIterations; i++)
			{
				this.TransformEcbBlock(this.chainValue, this.workValue);
				for (int j = 0; j < this.feedbackBytes; j++)
				{
					output[j + i * this.feedbackBytes] = (byte)(this.workValue[j] ^ input[j + i * this.feedbackBytes]);
				}
				Buffer.BlockCopy(this.chainValue, this.feedbackBytes, this.chainValue, 0, this.blockSize - this.feedbackBytes);
				Buffer.BlockCopy(output, i * this.feedbackBytes, this.chainValue, this.blockSize - this.feedbackBytes, this.feedbackBytes);
			}
			return;
		}
		for (int k = 0; k < this.feedbackIterations; k++)
		{
			// CFB uses the forward cipher in both directions, so Encrypting, which the subclass's
			// block step can read, is set true around that step and then back to false.
			this.Encrypting = true;
			this.TransformEcbBlock(this.chainValue, this.workValue);
			this.Encrypting = false;
			Buffer.BlockCopy(this.chainValue, this.feedbackBytes, this.chainValue, 0, this.blockSize - this.feedbackBytes);
			Buffer.BlockCopy(input, k * this.feedbackBytes, this.chainValue, this.blockSize - this.feedbackBytes, this.feedbackBytes);
			for (int m = 0; m < this.feedbackBytes; m++)
			{
				output[m + k * this.feedbackBytes] = (byte)(this.workValue[m] ^ input[m + k * this.feedbackBytes]);
			}
		}
	}

	protected virtual void TransformOfb(byte[] input, byte[] output)
	{
		throw new CryptographicException(StringTable.GetString(-485973555));
	}

	protected virtual void TransformCts(byte[] input, byte[] output)
	{
		throw new CryptographicException(StringTable.GetString(-485973512));
	}

	/// <summary>
	/// Comparing offset with buffer.Length - count, after both are known to be non-negative, checks
	/// the range without the int overflow that offset + count could hit.
	/// </summary>
	private void CheckInput(byte[] buffer, int offset, int count)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-485973613));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-485973586), StringTable.GetString(-485973575));
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-485973581), StringTable.GetString(-485973575));
		}
		if (offset > buffer.Length - count)
		{
			throw new ArgumentException(StringTable.GetString(-485973682), StringTable.GetString(-485973680));
		}
	}

	public virtual int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(-485973649));
		}
		this.CheckInput(inputBuffer, inputOffset, inputCount);
		if (outputBuffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-485973752));
		}
		if (outputOffset < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-485973757), StringTable.GetString(-485973575));
		}
		// free is the output space left after a one-to-one copy of inputCount bytes, so a negative
		// value means the output buffer is too small for that.
		int free = outputBuffer.Length - inputCount - outputOffset;
		if (!this.Encrypting && 0 > free)
		{
			if (this.Cipher.Padding == PaddingMode.None || this.Cipher.Padding == PaddingMode.Zeros)
			{
				throw new CryptographicException(StringTable.GetString(-485973730), StringTable.GetString(-485973680));
			}
		}
		// When padding will be checked on decryption, one block per call is withheld, so the
		// output may be up to one block smaller than the input.
		if (this.KeepLastBlock())
		{
			if (0 > free + this.blockSize)
			{
				throw new CryptographicException(StringTable.GetString(-485973730), StringTable.GetString(-485973680));
			}
		}
		else if (0 > free)
		{
			// Otherwise a shortfall is accepted only when the input past inputOffset is exactly
			// one block longer than the whole output buffer; inputCount is then cut to the space
			// from outputOffset to its end.
			if (inputBuffer.Length - inputOffset - outputBuffer.Length == this.blockSize)
			{
				inputCount = outputBuffer.Length - outputOffset;
			}
			else
			{
				throw new CryptographicException(StringTable.GetString(-485973730), StringTable.GetString(-485973680));
			}
		}
		return this.InternalTransformBlock(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
	}

	private bool KeepLastBlock()
	{
		return !this.Encrypting && this.Cipher.Padding != PaddingMode.None && this.Cipher.Padding != PaddingMode.Zeros;
	}

	/// <summary>
	/// Returns the bytes written. Example, decrypting PKCS7 with 48 bytes, a blockSize of 16 and
	/// nothing pending: blockCount drops to 2, 32 bytes are written, and the third block is kept in
	/// inputBlock with lastBlockPending set, to be emitted first by the next call.
	/// </summary>
	private int InternalTransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
	{
		int inputPosition = inputOffset;
		int blockCount;
		// inputCount must be a whole number of blocks, and zero gives blockCount 0.
		if (inputCount != this.blockSize)
		{
			if (inputCount % this.blockSize != 0)
			{
				throw new CryptographicException(StringTable.GetString(-485973727));
			}
			blockCount = inputCount / this.blockSize;
		}
		else
		{
			blockCount = 1;
		}
		if (this.KeepLastBlock())
		{
			blockCount--;
		}
		int total = 0;
		if (this.lastBlockPending)
		{
			this.TransformByMode(this.inputBlock, this.outputBlock);
			Buffer.BlockCopy(this.outputBlock, 0, outputBuffer, outputOffset, this.blockSize);
			outputOffset += this.blockSize;
			total += this.blockSize;
			this.lastBlockPending = false;
		}
		for (int i = 0; i < blockCount; i++)
		{
			Buffer.BlockCopy(inputBuffer, inputPosition, this.inputBlock, 0, this.blockSize);
			this.TransformByMode(this.inputBlock, this.outputBlock);
			Buffer.BlockCopy(this.outputBlock, 0, outputBuffer, outputOffset, this.blockSize);
			inputPosition += this.blockSize;
			outputOffset += this.blockSize;
			total += this.blockSize;
		}
		if (this.KeepLastBlock())
		{
			Buffer.BlockCopy(inputBuffer, inputPosition, this.inputBlock, 0, this.blockSize);
			this.lastBlockPending = true;
		}
		return total;
	}

	/// <summary>
	/// The generator is created on first use, and only ISO10126 padding calls this.
	/// </summary>
	private void FillRandom(byte[] buffer, int offset, int count)
	{
		if (this.random == null)
		{
			this.random = RandomNumberGenerator.Create();
		}
		byte[] bytes = new byte[count];
		this.random.GetBytes(bytes);
		Buffer.BlockCopy(bytes, 0, buffer, offset, count);
	}

	/// <summary>
	/// A negative length or position leaves that detail out of the message.
	/// </summary>
	private void ThrowBadPadding(PaddingMode padding, int length, int position)
	{
		string text = string.Format(StringTable.GetString(-485973823), padding);
		if (length >= 0)
		{
			text += string.Format(StringTable.GetString(-485973784), length);
		}
		if (position >= 0)
		{
			text += string.Format(StringTable.GetString(-485973774), position);
		}
		throw new CryptographicException(text);
	}

	/// <summary>
	/// PKCS7, ANSIX923 and ISO10126 always add one padding block's worth, e.g. blockSize 16 with 21
	/// bytes gives fullLength 16, rest 5, total 32 and padByte 11. Under None or Zeros, empty input
	/// gives empty output, and a partial last block throws under None and is zero-filled to a whole
	/// block under Zeros.
	/// </summary>
	private byte[] FinalEncrypt(byte[] input, int inputOffset, int inputCount)
	{
		int fullLength = inputCount / this.blockSize * this.blockSize;
		int rest = inputCount - fullLength;
		int total = fullLength;
		PaddingMode padding = this.Cipher.Padding;
		if (padding == PaddingMode.PKCS7 || padding == PaddingMode.ANSIX923 || padding == PaddingMode.ISO10126)
		{
			total += this.blockSize;
		}
		else
		{
			if (inputCount == 0)
			{
				return new byte[0];
			}
			if (rest != 0)
			{
				if (this.Cipher.Padding == PaddingMode.None)
				{
					throw new CryptographicException(StringTable.GetString(-485973867));
				}
				byte[] padded = new byte[fullLength + this.blockSize];
				Buffer.BlockCopy(input, inputOffset, padded, 0, inputCount);
				input = padded;
				inputOffset = 0;
				inputCount = padded.Length;
				total = inputCount;
			}
		}
		byte[] result = new byte[total];
		int position = 0;
		// Transforms every block except the last, which the switch below builds and transforms.
		while (total > this.blockSize)
		{
			this.InternalTransformBlock(input, inputOffset, this.blockSize, result, position);
			inputOffset += this.blockSize;
			position += this.blockSize;
			total -= this.blockSize;
		}
		// With rest 0 padByte equals blockSize, so block-aligned input gets a whole block of
		// padding.
		byte padByte = (byte)(this.blockSize - rest);
		padding = this.Cipher.Padding;
		switch (padding)
		{
		case PaddingMode.ANSIX923:
			// result starts zeroed, so ANSIX923 sets only the count byte; the leftover plaintext
			// goes in front of it, and the final block is encrypted in place inside result.
			result[result.Length - 1] = padByte;
			Buffer.BlockCopy(input, inputOffset, result, fullLength, rest);
			this.InternalTransformBlock(result, fullLength, this.blockSize, result, fullLength);
			break;
		case PaddingMode.ISO10126:
			// ISO10126 fills the padByte - 1 bytes before the count byte with random data.
			this.FillRandom(result, result.Length - padByte, padByte - 1);
			result[result.Length - 1] = padByte;
			Buffer.BlockCopy(input, inputOffset, result, fullLength, rest);
			this.InternalTransformBlock(result, fullLength, this.blockSize, result, fullLength);
			break;
		case PaddingMode.PKCS7:
		{
			int index = result.Length;
			// PKCS7 writes padByte into each of the last padByte bytes, e.g. padByte 11 fills
			// result[21] through result[31].
			while (--index >= result.Length - padByte)
			{
				result[index] = padByte;
			}
			Buffer.BlockCopy(input, inputOffset, result, fullLength, rest);
			this.InternalTransformBlock(result, fullLength, this.blockSize, result, fullLength);
			break;
		}
		default:
			// For None and Zeros the last block, zero-filled earlier if it was partial, is taken
			// straight from input.
			this.InternalTransformBlock(input, inputOffset, this.blockSize, result, position);
			break;
		}
		return result;
	}

	/// <summary>
	/// While padding is checked, InternalTransformBlock holds each block back, so each loop call
	/// writes either the block held from before or nothing, and the last held block is flushed
	/// after the loop. total also counts a block still held from an earlier TransformBlock call.
	/// </summary>
	private byte[] FinalDecrypt(byte[] input, int inputOffset, int inputCount)
	{
		if (inputCount % this.blockSize > 0)
		{
			throw new CryptographicException(StringTable.GetString(-485973727));
		}
		int total = inputCount;
		if (this.lastBlockPending)
		{
			total += this.blockSize;
		}
		byte[] result = new byte[total];
		int position = 0;
		while (inputCount > 0)
		{
			int written = this.InternalTransformBlock(input, inputOffset, this.blockSize, result, position);
			inputOffset += this.blockSize;
			position += written;
			inputCount -= this.blockSize;
		}
		if (this.lastBlockPending)
		{
			this.TransformByMode(this.inputBlock, this.outputBlock);
			Buffer.BlockCopy(this.outputBlock, 0, result, position, this.blockSize);
			position += this.blockSize;
			this.lastBlockPending = false;
		}
		// The pad count is the last decrypted byte; an empty result gives 0, which the range
		// checks below reject.
		byte padByte = (total > 0) ? result[total - 1] : (byte)0;
		PaddingMode padding = this.Cipher.Padding;
		switch (padding)
		{
		case PaddingMode.ANSIX923:
			// ANSIX923 needs a count from 1 to blockSize with zeros in the count - 1 bytes before
			// it. PKCS7 instead needs each of those bytes to equal the count, e.g. 3 checks
			// result[total-3] and result[total-2], and ISO10126 checks only the range because its
			// filler is random.
			if (padByte == 0 || (int)padByte > this.blockSize)
			{
				this.ThrowBadPadding(this.Cipher.Padding, (int)padByte, -1);
			}
			for (int i = (int)(padByte - 1); i > 0; i--)
			{
				if (result[total - 1 - i] != 0)
				{
					this.ThrowBadPadding(this.Cipher.Padding, -1, i);
				}
			}
			total -= (int)padByte;
			break;
		case PaddingMode.ISO10126:
			if (padByte == 0 || (int)padByte > this.blockSize)
			{
				this.ThrowBadPadding(this.Cipher.Padding, (int)padByte, -1);
			}
			total -= (int)padByte;
			break;
		case PaddingMode.PKCS7:
			if (padByte == 0 || (int)padByte > this.blockSize)
			{
				this.ThrowBadPadding(this.Cipher.Padding, (int)padByte, -1);
			}
			for (int j = (int)(padByte - 1); j > 0; j--)
			{
				if (result[total - 1 - j] != padByte)
				{
					this.ThrowBadPadding(this.Cipher.Padding, -1, j);
				}
			}
			total -= (int)padByte;
			break;
		// Zeros has no case, so its trailing zero bytes stay in the result.
		case PaddingMode.None:
			break;
		}
		// Returns a copy of exactly total bytes and clears the whole decrypted buffer, padding
		// included.
		if (total > 0)
		{
			byte[] trimmed = new byte[total];
			Buffer.BlockCopy(result, 0, trimmed, 0, total);
			Array.Clear(result, 0, result.Length);
			return trimmed;
		}
		return new byte[0];
	}

	public virtual byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(-485973649));
		}
		this.CheckInput(inputBuffer, inputOffset, inputCount);
		if (this.Encrypting)
		{
			return this.FinalEncrypt(inputBuffer, inputOffset, inputCount);
		}
		return this.FinalDecrypt(inputBuffer, inputOffset, inputCount);
	}

	protected SymmetricAlgorithm Cipher;

	protected bool Encrypting;

	private int blockSize;

	/// <summary>
	/// Holds the IV and then the running feedback: the last ciphertext block for CBC, or the shift
	/// register for CFB.
	/// </summary>
	private byte[] chainValue;

	/// <summary>
	/// Scratch block used to save ciphertext in CBC decryption and to hold the encrypted register
	/// in CFB.
	/// </summary>
	private byte[] workValue;

	private byte[] inputBlock;

	private byte[] outputBlock;

	private int feedbackBytes;

	private int feedbackIterations;

	private bool disposed;

	/// <summary>
	/// True while inputBlock holds a ciphertext block withheld for padding checks, to be emitted
	/// before the next block or by FinalDecrypt.
	/// </summary>
	private bool lastBlockPending;

	private RandomNumberGenerator random;
}
