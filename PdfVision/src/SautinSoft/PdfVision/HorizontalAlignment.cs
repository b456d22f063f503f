namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     Horizontal alignment of the page numbers.
	public enum HorizontalAlignment
	{
		Left,
		Center,
		Right
	}
}
