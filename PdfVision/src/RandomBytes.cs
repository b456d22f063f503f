using System.Security.Cryptography;

internal sealed class RandomBytes
{
    /// <summary>
    /// Created on first use and shared by both methods.
    /// </summary>
    static RandomNumberGenerator rng;

    /// <summary>
    /// Private constructor.
    /// </summary>
    private RandomBytes()
    {
    }

    /// <summary>
    /// Generate byte array with random data.
    /// </summary>
    /// <param name="length">Size of returned array.</param>
    /// <returns>byte array with random data.</returns>
    public static byte[] GetRandomBytes(int length)
    {
        if (rng == null)
            rng = RandomNumberGenerator.Create();
        // A length of 0 gives an empty array; a negative length throws OverflowException.
        byte[] rnd_byte_array = new byte[length];
        rng.GetBytes(rnd_byte_array);
        return rnd_byte_array;
    }

    /// <summary>
    /// Produces the same output as GetRandomBytes.
    /// </summary>
    public static byte[] GenerateRandomBytes(int length)
    {
        if (rng == null)
            rng = RandomNumberGenerator.Create();
        byte[] rnd_byte_array = new byte[length];
        rng.GetBytes(rnd_byte_array);
        return rnd_byte_array;
    }
}
