/*
 * Courier is 0 and so the default; each of the first three families runs regular, bold, slanted,
 * then both.
 */
namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     The 14 standard PDF fonts.
	public enum PdfStandardFonts
	{
		Courier,
		CourierBold,
		CourierOblique,
		CourierBoldOblique,
		Helvetica,
		HelveticaBold,
		HelveticaOblique,
		HelveticaBoldOblique,
		TimesNewRoman,
		TimesBold,
		TimesItalic,
		TimesBoldItalic,
		Symbol,
		ZapfDingbats
	}
}
