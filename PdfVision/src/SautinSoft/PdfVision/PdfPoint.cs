/*
 * Immutable pair of coordinates; the default value of the struct is (0, 0), since both fields
 * start at zero.
 */
namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     A point in points (1/72 inch).
	public struct PdfPoint
	{
		private double x;

		private double y;

		public PdfPoint(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		public double X
		{
			get
			{
				return x;
			}
		}

		public double Y
		{
			get
			{
				return y;
			}
		}
	}
}
