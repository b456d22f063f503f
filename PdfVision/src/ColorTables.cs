/// <summary>
/// Groups a ColorTransform with fixed-size integer arrays and a 256-entry byte lookup table.
/// </summary>
internal sealed class ColorTables
{
	public ColorTransform Transform;
	public int[] Coefficients = new int[18];
	public int[] Offsets = new int[17];
	public int[] Histogram = new int[256];
	public byte[] Lookup = new byte[256];
}
