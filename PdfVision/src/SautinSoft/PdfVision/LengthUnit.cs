namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     Physical units of length that LengthUnitConverter converts through points.
	public enum LengthUnit
	{
		Point,
		Centimeter,
		Millimeter,
		Inch,
		Pica,
		Pixel,
		Emu,
		Twip
	}
}
