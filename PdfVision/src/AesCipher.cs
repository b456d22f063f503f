/*
 * Sets AES defaults of 128-bit blocks, a 256-bit key, CBC and PKCS7. Each encryptor or decryptor
 * it creates is an AesTransform, which passes one 16-byte block at a time to .NET's Aes.
 */
using System.Security.Cryptography;

/// <summary>
/// AES for StringCipher: the chaining and padding come from CipherTransform, and each single
/// block is ciphered with .NET's AES.
/// </summary>
internal sealed class AesCipher : SymmetricAlgorithm
{
	public AesCipher()
	{
		BlockSizeValue = 128;
		FeedbackSizeValue = 128;
		KeySizeValue = 256;
		ModeValue = CipherMode.CBC;
		PaddingValue = PaddingMode.PKCS7;
	}

	public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
	{
		return new AesTransform(this, true, rgbKey, rgbIV);
	}

	public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
	{
		return new AesTransform(this, false, rgbKey, rgbIV);
	}

	public override void GenerateKey()
	{
		// The shift converts bits to bytes, so 256 gives a 32-byte key.
		KeyValue = RandomBytes.GenerateRandomBytes(KeySizeValue >> 3);
	}

	public override void GenerateIV()
	{
		// 128 bits gives a 16-byte IV.
		IVValue = RandomBytes.GenerateRandomBytes(BlockSizeValue >> 3);
	}

	private sealed class AesTransform : CipherTransform
	{
		private Aes aes;

		public AesTransform(SymmetricAlgorithm algorithm, bool encrypting, byte[] key, byte[] iv)
			: base(algorithm, encrypting, iv)
		{
			aes = Aes.Create();
			// Only the key goes to aes, because the IV is passed to CipherTransform.
			aes.Key = key;
		}

		protected override void TransformEcbBlock(byte[] input, byte[] output)
		{
			// PaddingMode.None is used because each call ciphers exactly one whole block.
			byte[] result = Encrypting ? aes.EncryptEcb(input, PaddingMode.None) : aes.DecryptEcb(input, PaddingMode.None);
			System.Buffer.BlockCopy(result, 0, output, 0, result.Length);
		}
	}
}
