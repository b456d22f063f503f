using System;

namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     Represents a clipping region, define the dimensions of the region to capture.
	public class Clip
	{
		//
		// Summary:
		//     position of clip area
		//     x-coordinate of the top-left corner of clip area, points (1 point = 1/72 inch)
		private decimal x = Decimal.Zero;
		/// <summary>
		/// All four clip values start at zero and are stored without checks, so zero or negative
		/// sizes are kept as given.
		/// </summary>
		private decimal y = Decimal.Zero;
		private decimal width = Decimal.Zero;
		private decimal height = Decimal.Zero;
		/// <summary>
		/// Integer scale with no range check.
		/// </summary>
		private int scale = 1;

		//
		// Summary:
		//     position of clip area
		//     x-coordinate of the top-left corner of clip area, points (1 point = 1/72 inch)
		public decimal X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		//
		// Summary:
		//     y-coordinate of the top-left corner of clip area, points (1 point = 1/72 inch)
		public decimal Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		//
		// Summary:
		//     width of clipped area, points (1 point = 1/72 inch)
		public decimal Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		//
		// Summary:
		//     height of clipped area, points (1 point = 1/72 inch)
		public decimal Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		//
		// Summary:
		//     page scale factor Default value 1
		public int Scale
		{
			get
			{
				return scale;
			}
			set
			{
				scale = value;
			}
		}
	}
}
