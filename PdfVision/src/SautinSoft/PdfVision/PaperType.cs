namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     Paper sizes known to PageSetup. Auto means the page takes the size of its content.
	public enum PaperType
	{
		Auto,
		A0,
		A1,
		A2,
		A3,
		A4,
		A5,
		A6,
		A7,
		B0,
		B1,
		B2,
		B3,
		B4,
		B5,
		B6,
		B7,
		C0,
		C1,
		C2,
		C3,
		C4,
		C5,
		C6,
		C7,
		EnvelopeC5,
		EnvelopeC6,
		EnvelopeDL,
		Executive,
		LedgerTabloid,
		Legal,
		Letter,
		Paper11x17
	}
}
