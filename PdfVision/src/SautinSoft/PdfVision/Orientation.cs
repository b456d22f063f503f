namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     Page orientation; Portrait is the default.
	public enum Orientation
	{
		Portrait,
		Landscape
	}
}
