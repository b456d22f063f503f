using System;

/// <summary>
/// Color transform based on CIE-based color spaces
/// </summary>
internal sealed class LabConverter
{
	private int steps;
	private float redStep;
	private float greenStep;
	private float blueStep;
	private float whiteX;
	private float whiteY;
	private float whiteZ;
	private ColorProfile profile;
	private float[] redTable = new float[1501];
	private float[] greenTable = new float[1501];
	private float[] blueTable = new float[1501];

	public void Setup(ColorProfile colorProfile, float[] whitePoint)
	{
		// Each table holds steps plus one entries, so index steps (1500) is the last valid slot.
		steps = 1500;
		profile = colorProfile;
		double exponent = 1.0 / profile.nc;
		redStep = (profile.mt - profile.mz) / (float)steps;
		for (int i = 0; i <= steps; i++)
		{
			// Entry i holds the gamma-corrected output for input fraction i/1500, scaled to the
			// channel maximum.
			redTable[i] = profile.mw * (float)Math.Pow((double)i / (double)steps, exponent);
		}
		exponent = 1.0 / profile.nd;
		greenStep = (profile.mu - profile.na) / (float)steps;
		for (int i = 0; i <= steps; i++)
		{
			greenTable[i] = profile.mx * (float)Math.Pow((double)i / (double)steps, exponent);
		}
		exponent = 1.0 / profile.ne;
		blueStep = (profile.mv - profile.nb) / (float)steps;
		for (int i = 0; i <= steps; i++)
		{
			blueTable[i] = profile.my * (float)Math.Pow((double)i / (double)steps, exponent);
		}
		whiteX = whitePoint[0];
		whiteY = whitePoint[1];
		whiteZ = whitePoint[2];
	}

	public void ConvertLabToXyz(int l, int a, int b, out float x, out float y, out float z)
	{
		// Lightness arrives as a byte, so 0..255 maps onto 0..100; for example 255 gives 100.
		float lightness = (float)l * 100f / 255f;
		float fy;
		if (lightness < 8.856f)
		{
			// Below the Lab threshold the curve is linear; 903.292 is the slope applied to the
			// lightness scale.
			y = lightness * whiteY / 903.292f;
			fy = 7.787f * (y / whiteY) + 0.13793103f;
		}
		else
		{
			fy = (lightness + 16f) / 116f;
			y = whiteY * fy * fy * fy;
		}
		float f = (float)a / 500f + fy;
		if (f < 0.2069f)
		{
			x = whiteX * (f - 0.13793f) / 7.787f;
		}
		else
		{
			x = whiteX * f * f * f;
		}
		f = fy - (float)b / 200f;
		if (f < 0.2069f)
		{
			z = whiteZ * (f - 0.13793f) / 7.787f;
		}
		else
		{
			z = whiteZ * f * f * f;
		}
	}

	public void ConvertXyzToRgb(float x, float y, float z, out int r, out int g, out int b)
	{
		float linearR = profile.ms[0][0] * x + profile.ms[0][1] * y + profile.ms[0][2] * z;
		float linearG = profile.ms[1][0] * x + profile.ms[1][1] * y + profile.ms[1][2] * z;
		float linearB = profile.ms[2][0] * x + profile.ms[2][1] * y + profile.ms[2][2] * z;
		// Clamp each linear channel into the profile's value range before indexing, so the table
		// index below stays between 0 and steps.
		linearR = Math.Max(linearR, profile.mz);
		linearG = Math.Max(linearG, profile.na);
		linearB = Math.Max(linearB, profile.nb);
		linearR = Math.Min(linearR, profile.mt);
		linearG = Math.Min(linearG, profile.mu);
		linearB = Math.Min(linearB, profile.mv);
		int index = (int)((linearR - profile.mz) / redStep);
		// Float rounding can push the top value to steps plus a fraction; the cap keeps the index
		// inside the 1501-entry table.
		index = Math.Min(steps, index);
		r = Round(redTable[index]);
		index = (int)((linearG - profile.na) / greenStep);
		index = Math.Min(steps, index);
		g = Round(greenTable[index]);
		index = (int)((linearB - profile.nb) / blueStep);
		index = Math.Min(steps, index);
		b = Round(blueTable[index]);
		r = Math.Min(r, profile.mw);
		g = Math.Min(g, profile.mx);
		b = Math.Min(b, profile.my);
	}

	/// <summary>
	/// Rounds half away from zero, so 2.5 gives 3 and -2.5 gives -3.
	/// </summary>
	private static int Round(float value)
	{
		return (int)((double)value + ((value > 0f) ? 0.5 : (-0.5)));
	}
}
