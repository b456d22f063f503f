namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     Rotation of a page, clockwise.
	public enum PageRotation
	{
		None,
		Rotate90,
		Rotate180,
		Rotate270
	}
}
