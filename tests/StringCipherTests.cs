/*
 * Round-trips 32 bytes through AesCipher in CFB mode with a 64-bit feedback size, so the data runs
 * as four 8-byte segments, and each must decrypt back to the plain text.
 */
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace PdfVision.Tests
{
    // The block chaining under the string cipher.
    public class StringCipherTests
    {
        [Fact]
        public void FeedbackShorterThanTheBlockEncryptsAndDecryptsEverySegment()
        {
            AesCipher cipher = new AesCipher();
            cipher.Mode = CipherMode.CFB;
            cipher.FeedbackSize = 64;
            byte[] key = new byte[32];
            byte[] iv = new byte[16];
            key[0] = 7;
            byte[] plain = Encoding.ASCII.GetBytes("thirty-two bytes of plain text!!");

            byte[] encrypted = cipher.CreateEncryptor(key, iv).TransformFinalBlock(plain, 0, plain.Length);
            byte[] decrypted = cipher.CreateDecryptor(key, iv).TransformFinalBlock(encrypted, 0, encrypted.Length);

            Assert.Equal(plain, decrypted);
        }
    }
}
