using System;

namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     Provides methods to convert lengths between different physical units.
	public static class LengthUnitConverter
	{
		//
		// Summary:
		//     Converts a length from a source physical unit to a destination physical unit.
		//
		// Parameters:
		//   length:
		//     The length value to convert.
		//
		//   sourceUnit:
		//     The unit of the specified length value.
		//
		//   destinationUnit:
		//     The unit to convert the value to.
		//
		// Returns:
		//     The converted length in the destination unit.
		public static double Convert(double length, LengthUnit sourceUnit, LengthUnit destinationUnit)
		{
			// Every conversion passes through points. A twip destination is therefore rounded to a
			// whole number even when the source is exact.
			return FromPoint(ToPoint(length, sourceUnit), destinationUnit);
		}

		//
		// Summary:
		//     Converts a length value from a specified physical unit to points.
		//
		// Parameters:
		//   value:
		//     The length value to convert.
		//
		//   sourceUnit:
		//     The unit of the specified length value.
		//
		// Returns:
		//     The converted length in points.
		public static double ToPoint(double value, LengthUnit sourceUnit)
		{
			switch (sourceUnit)
			{
			case LengthUnit.Centimeter:
				// 2.54 cm per inch and 72 points per inch, so 2.54 cm gives 72 points.
				return value / 2.54 * 72.0;
			case LengthUnit.Millimeter:
				return value / 10.0 / 2.54 * 72.0;
			case LengthUnit.Inch:
				return value * 72.0;
			case LengthUnit.Pica:
				return value * 12.0;
			case LengthUnit.Pixel:
				return value * 0.75;
			case LengthUnit.Emu:
				// 12700 EMU per point, so 914400 EMU gives 72 points.
				return value / 12700.0;
			case LengthUnit.Twip:
				return value / 20.0;
			// Units not listed, points included, are returned unchanged.
			default:
				return value;
			}
		}

		//
		// Summary:
		//     Converts a length value from points to a specified physical unit.
		//
		// Parameters:
		//   value:
		//     The length value in points to convert.
		//
		//   destinationUnit:
		//     The unit to convert the value to.
		//
		// Returns:
		//     The converted length in the destination unit.
		internal static double FromPoint(double value, LengthUnit destinationUnit)
		{
			switch (destinationUnit)
			{
			case LengthUnit.Centimeter:
				return value * 2.54 / 72.0;
			case LengthUnit.Millimeter:
				return value * 10.0 * 2.54 / 72.0;
			case LengthUnit.Inch:
				return value / 72.0;
			case LengthUnit.Pica:
				return value / 12.0;
			case LengthUnit.Pixel:
				return value / 0.75;
			case LengthUnit.Emu:
				return value * 12700.0;
			case LengthUnit.Twip:
				// Twips are rounded to whole numbers: 10.3 points gives 206.
				return RoundToInt(value * 20.0);
			default:
				return value;
			}
		}

		internal static int RoundToInt(double value)
		{
			// The int cast truncates toward zero, so adding half with the value's sign rounds
			// halves away from zero: 2.5 gives 3 and -2.5 gives -3.
			return (int)(value + (double)System.Math.Sign(value) * 0.5);
		}
	}
}
