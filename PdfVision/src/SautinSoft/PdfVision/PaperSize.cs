namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     Width and height of a paper, held in points (1/72 inch).
	public sealed class PaperSize
	{
		private double width;

		private double height;

		//
		// Summary:
		//     Width and height in points.
		public PaperSize(double width, double height)
		{
			this.width = width;
			this.height = height;
		}

		//
		// Summary:
		//     Width and height in the given unit, converted to points.
		public PaperSize(double width, double height, LengthUnit unit)
			: this(LengthUnitConverter.ToPoint(width, unit), LengthUnitConverter.ToPoint(height, unit))
		{
		}

		public double Width
		{
			get
			{
				return width;
			}
		}

		public double Height
		{
			get
			{
				return height;
			}
		}
	}
}
