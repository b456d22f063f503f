/*
 * Converts L*a*b* samples given on a 0..255 lightness scale to XYZ against a stored white point,
 * then converts XYZ to integer RGB through the profile's matrix and per-channel gamma lookup
 * tables. Setup must run first, because it stores the profile, builds the three 1501-entry tables
 * and stores the white point that both conversions read.
 */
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

	/// <summary>
	/// Entry i holds maximum * (i/1500)^(1/gamma), where i spans the channel's lower..upper range
	/// in 1500 equal steps. For example, with gamma 2 and maximum 255, entry 375 gives 255 * 0.5 =
	/// 127.5.
	/// </summary>
	public void Setup(ColorProfile colorProfile, float[] whitePoint)
	{
		steps = 1500;
		profile = colorProfile;
		double exponent = 1.0 / profile.redGamma;
		redStep = (profile.redUpper - profile.redLower) / (float)steps;
		for (int i = 0; i <= steps; i++)
		{
			redTable[i] = profile.redMaximum * (float)Math.Pow((double)i / (double)steps, exponent);
		}
		exponent = 1.0 / profile.greenGamma;
		greenStep = (profile.greenUpper - profile.greenLower) / (float)steps;
		for (int i = 0; i <= steps; i++)
		{
			greenTable[i] = profile.greenMaximum * (float)Math.Pow((double)i / (double)steps, exponent);
		}
		exponent = 1.0 / profile.blueGamma;
		blueStep = (profile.blueUpper - profile.blueLower) / (float)steps;
		for (int i = 0; i <= steps; i++)
		{
			blueTable[i] = profile.blueMaximum * (float)Math.Pow((double)i / (double)steps, exponent);
		}
		whiteX = whitePoint[0];
		whiteY = whitePoint[1];
		whiteZ = whitePoint[2];
	}

	public void ConvertLabToXyz(int l, int a, int b, out float x, out float y, out float z)
	{
		// Scales l from 0..255 to a lightness of 0..100, so l=255 gives 100, fy=1 and y equal to
		// whiteY.
		float lightness = (float)l * 100f / 255f;
		float fy;
		// Dark values take the linear branch of the CIE inverse instead of the cube.
		if (lightness < 8.856f)
		{
			y = lightness * whiteY / 903.292f;
			fy = 7.787f * (y / whiteY) + 0.13793103f;
		}
		else
		{
			fy = (lightness + 16f) / 116f;
			y = whiteY * fy * fy * fy;
		}
		// The a and b values shift fy by a/500 and by -b/200, and any result below 0.2069 takes
		// the linear branch.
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
		float linearR = profile.xyzToRgb[0][0] * x + profile.xyzToRgb[0][1] * y + profile.xyzToRgb[0][2] * z;
		float linearG = profile.xyzToRgb[1][0] * x + profile.xyzToRgb[1][1] * y + profile.xyzToRgb[1][2] * z;
		float linearB = profile.xyzToRgb[2][0] * x + profile.xyzToRgb[2][1] * y + profile.xyzToRgb[2][2] * z;
		// Clamping each channel to its lower..upper range keeps the table index between 0 and
		// 1500. The later Min with steps covers float error when a value sits exactly at upper.
		linearR = Math.Max(linearR, profile.redLower);
		linearG = Math.Max(linearG, profile.greenLower);
		linearB = Math.Max(linearB, profile.blueLower);
		linearR = Math.Min(linearR, profile.redUpper);
		linearG = Math.Min(linearG, profile.greenUpper);
		linearB = Math.Min(linearB, profile.blueUpper);
		int index = (int)((linearR - profile.redLower) / redStep);
		index = Math.Min(steps, index);
		r = Round(redTable[index]);
		index = (int)((linearG - profile.greenLower) / greenStep);
		index = Math.Min(steps, index);
		g = Round(greenTable[index]);
		index = (int)((linearB - profile.blueLower) / blueStep);
		index = Math.Min(steps, index);
		b = Round(blueTable[index]);
		r = Math.Min(r, profile.redMaximum);
		g = Math.Min(g, profile.greenMaximum);
		b = Math.Min(b, profile.blueMaximum);
	}

	/// <summary>
	/// Rounds half away from zero, so 2.5 gives 3 and -2.5 gives -3.
	/// </summary>
	private static int Round(float value)
	{
		return (int)((double)value + ((value > 0f) ? 0.5 : (-0.5)));
	}
}
