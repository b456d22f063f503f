/// <summary>
/// Stand-in. The hidden string table is not part of these sources and is not to be decoded:
/// every id gives back an empty string.
/// </summary>
internal static class StringTable
{
	public static string GetString(int id)
	{
		return string.Empty;
	}
}
