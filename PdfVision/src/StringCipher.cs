/*
 * Encrypts and decrypts strings in CBC mode with a key that PasswordDeriveBytes derives from the
 * password, ASCII salt, hash name and iteration count. The IV is the ASCII bytes of initVector.
 * Plaintext is UTF-8 and ciphertext is Base64, so Decrypt needs the same settings that Encrypt
 * used.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

internal static class StringCipher
{
	public static string Encrypt(string plainText, string password, string salt, string hashAlgorithm, int iterations, string initVector, int keySize)
	{
		// Null or empty input maps to an empty string without touching the cipher.
		if (string.IsNullOrEmpty(plainText))
		{
			return string.Empty;
		}
		byte[] ivBytes = Encoding.ASCII.GetBytes(initVector);
		byte[] saltBytes = Encoding.ASCII.GetBytes(salt);
		byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
		// keySize is in bits, so 256 asks for 32 key bytes.
		byte[] keyBytes = new PasswordDeriveBytes(password, saltBytes, hashAlgorithm, iterations).GetBytes(keySize / 8);
		AesCipher cipher = new AesCipher();
		cipher.Mode = CipherMode.CBC;
		byte[] cipherBytes = null;
		using (ICryptoTransform cryptoTransform = cipher.CreateEncryptor(keyBytes, ivBytes))
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
				{
					cryptoStream.Write(plainBytes, 0, plainBytes.Length);
					cryptoStream.FlushFinalBlock();
					// Read after FlushFinalBlock so the padded final block is already in the
					// stream.
					cipherBytes = memoryStream.ToArray();
					memoryStream.Close();
					cryptoStream.Close();
				}
			}
		}
		cipher.Clear();
		return Convert.ToBase64String(cipherBytes);
	}
	public static string Decrypt(string cipherText, string password, string salt, string hashAlgorithm, int iterations, string initVector, int keySize)
	{
		if (string.IsNullOrEmpty(cipherText))
		{
			return string.Empty;
		}
		byte[] ivBytes = Encoding.ASCII.GetBytes(initVector);
		byte[] saltBytes = Encoding.ASCII.GetBytes(salt);
		byte[] cipherBytes = Convert.FromBase64String(cipherText);
		byte[] keyBytes = new PasswordDeriveBytes(password, saltBytes, hashAlgorithm, iterations).GetBytes(keySize / 8);
		AesCipher cipher = new AesCipher();
		cipher.Mode = CipherMode.CBC;
		// CBC decryption never yields more bytes than it reads, so this buffer is large enough.
		// readCount gives the real length once padding is removed.
		byte[] plainBytes = new byte[cipherBytes.Length];
		int readCount = 0;
		using (ICryptoTransform cryptoTransform = cipher.CreateDecryptor(keyBytes, ivBytes))
		{
			using (MemoryStream memoryStream = new MemoryStream(cipherBytes))
			{
				using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Read))
				{
					// With throwOnEndOfStream false, the read stops at the end of the stream
					// instead of throwing.
					readCount = cryptoStream.ReadAtLeast(plainBytes, plainBytes.Length, false);
					memoryStream.Close();
					cryptoStream.Close();
				}
			}
		}
		cipher.Clear();
		return Encoding.UTF8.GetString(plainBytes, 0, readCount);
	}
}
