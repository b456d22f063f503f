/// <summary>
/// RGB profile for LabConverter: ms is the 3x3 XYZ-to-RGB matrix; mt, mu, mv the upper and mz, na,
/// nb the lower bounds of the linear red, green and blue values; mw, mx, my the channel maxima; nc,
/// nd, ne the gammas.
/// </summary>
internal sealed class ColorProfile
{
	public float[][] ms = new float[][] { new float[3], new float[3], new float[3] };
	public float mt;
	public float mu;
	public float mv;
	public int mw;
	public int mx;
	public int my;
	public float mz;
	public float na;
	public float nb;
	public double nc;
	public double nd;
	public double ne;
}

/// <summary>
/// The transform that ColorTables keeps its arrays for; no member of it is called in these sources.
/// </summary>
internal sealed class ColorTransform
{
}
