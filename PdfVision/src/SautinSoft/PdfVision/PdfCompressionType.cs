namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     How the image data is compressed in the PDF.
	public enum PdfCompressionType
	{
		None,
		Fastest,
		Optimal
	}
}
