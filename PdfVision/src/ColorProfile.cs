/// <summary>
/// RGB profile for LabConverter: the 3x3 XYZ-to-RGB matrix, the upper and lower bounds of the
/// linear red, green and blue values, the channel maxima and the gammas.
/// </summary>
internal sealed class ColorProfile
{
	public float[][] xyzToRgb = new float[][] { new float[3], new float[3], new float[3] };
	public float redUpper;
	public float greenUpper;
	public float blueUpper;
	public int redMaximum;
	public int greenMaximum;
	public int blueMaximum;
	public float redLower;
	public float greenLower;
	public float blueLower;
	public double redGamma;
	public double greenGamma;
	public double blueGamma;
}

/// <summary>
/// The transform that ColorTables keeps its arrays for; no member of it is called in these sources.
/// </summary>
internal sealed class ColorTransform
{
}
