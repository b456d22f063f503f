using System;

namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     Tune conversion from image to PDF
	public class ImageToPdfOptions
	{
		private bool fitImageToPageSize;

		private PdfCompressionType compressionType;

		private int jpegQuality;

		private bool placeImagesByHorizontal;

		private double distanceBetweenImages;

		private double? width;

		private double? height;

		private decimal scale;

		private decimal scaleFactor;

		private double extraSpacing;

		private double horizontalSpacing;

		private double verticalSpacing;

		private PageSetup pageSetup;

		private PageNumbering pageNumbering;

		//
		// Summary:
		//     If image little then page size, resize it to 100%, too large - resize to fit
		//     to page size If is true, then option Size of the page is ignored
		public bool FitImageToPageSize
		{
			get
			{
				return fitImageToPageSize;
			}
			set
			{
				fitImageToPageSize = value;
			}
		}

		//
		// Summary:
		//     Type of compression
		public PdfCompressionType CompressionType
		{
			get
			{
				return compressionType;
			}
			set
			{
				compressionType = value;
			}
		}

		//
		// Summary:
		//     Quality of Image/Jpeg compression, more quality - more size
		public int JpegQuality
		{
			get
			{
				return jpegQuality;
			}
			set
			{
				jpegQuality = value;
			}
		}

		//
		// Summary:
		//     If true, then the images split to pages by horizontal, else by vertical
		public bool PlaceImagesByHorizontal
		{
			get
			{
				return placeImagesByHorizontal;
			}
			set
			{
				placeImagesByHorizontal = value;
			}
		}

		//
		// Summary:
		//     The distance between images in the document For horizontal pages will equal to
		//     top margin = bottom margin, for vertical pages - left margin = right margin.
		//     In Points, 1 point = 1/72 of inch, default 15 points
		public double DistanceBetweenImages
		{
			get
			{
				return distanceBetweenImages;
			}
			set
			{
				distanceBetweenImages = value;
			}
		}

		//
		// Summary:
		//     Define the image width without page setup, i.e. image will be resized. Points.
		//     1 point = 1/72 inch.
		public double? Width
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
		//     Define the image height without page setup, i.e. image will be resized. Points.
		//     1 point = 1/72 inch.
		public double? Height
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
		//     Scale of the images placed on document. From 1 to 10000
		public decimal Scale
		{
			get
			{
				return scale;
			}
			set
			{
				// Values above zero and below 10001 are stored unchanged, so 0.5 or 10000.5 are
				// kept. Above 10000 is clamped to 10000, and zero or below becomes 1.
				if (value < new decimal(10001, 0, 0, false, 0) && value > Decimal.Zero)
				{
					scale = value;
				}
				else
				{
					if (value > new decimal(10000, 0, 0, false, 0))
					{
						scale = new decimal(10000, 0, 0, false, 0);
					}
					if (value < Decimal.One)
					{
						scale = Decimal.One;
					}
				}
			}
		}

		/// <summary>
		/// Internal scale factor, kept separately from Scale and stored without checks.
		/// </summary>
		internal decimal GetScaleFactor()
		{
			return scaleFactor;
		}

		internal void SetScaleFactor(decimal value)
		{
			scaleFactor = value;
		}

		internal double GetExtraSpacing()
		{
			return extraSpacing;
		}

		internal void SetExtraSpacing(double value)
		{
			extraSpacing = value;
		}

		internal double GetHorizontalSpacing()
		{
			return horizontalSpacing;
		}

		internal void SetHorizontalSpacing(double value)
		{
			horizontalSpacing = value;
		}

		internal double GetVerticalSpacing()
		{
			return verticalSpacing;
		}

		internal void SetVerticalSpacing(double value)
		{
			verticalSpacing = value;
		}

		public PageSetup PageSetup
		{
			get
			{
				return pageSetup;
			}
			set
			{
				pageSetup = value;
			}
		}

		public PageNumbering PageNumbering
		{
			get
			{
				return pageNumbering;
			}
			set
			{
				pageNumbering = value;
			}
		}

		//
		// Summary:
		//     Create default options
		public ImageToPdfOptions()
		{
			{
				fitImageToPageSize = true;
				compressionType = PdfCompressionType.Fastest;
				jpegQuality = 95;
				placeImagesByHorizontal = false;
				distanceBetweenImages = 15.0;
				// Null width and height mean no explicit image size.
				width = null;
				height = null;
				extraSpacing = 0.0;
				horizontalSpacing = 10.0;
				verticalSpacing = 10.0;
				// PageSetup is assigned first because the paper type and margins below are set
				// through it. Margin setters clamp negatives to zero.
				PageSetup = new PageSetup();
				PageSetup.PaperType = PaperType.Auto;
				PageSetup.PageMargins.Left = 0.0;
				PageSetup.PageMargins.Top = 0.0;
				PageSetup.PageMargins.Right = 0.0;
				PageSetup.PageMargins.Bottom = 0.0;
				PageNumbering = new PageNumbering();
				Scale = new decimal(100);
				// Scale and scale factor both start at 100. Scale goes through its clamping
				// setter, while the factor is stored directly.
				SetScaleFactor(new decimal(100));
			}
		}
	}
}
