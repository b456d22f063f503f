/// <summary>
/// Stand-in for the licence check, which is not part of these sources. It accepts no serial: the
/// status is always None, and the trial info comes back empty.
/// </summary>
internal static class FileProbe
{
	public static FileCheckResult GetLicenseStatus(string serial)
	{
		return FileCheckResult.None;
	}

	public static void GetLicenseInfo(out string day, out string info, out string hour)
	{
		day = info = hour = string.Empty;
	}
}

/// <summary>
/// Licence status: None for no valid serial, Trial for a trial that runs out, Full for a licence.
/// </summary>
internal enum FileCheckResult
{
	None,
	Trial,
	Full
}
