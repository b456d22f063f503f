/*
 * Holds page margins in points with every setter clamping negative values to zero, plus a static
 * table of default margins built in the static constructor from twip values.
 * GetPresetForOrientation returns the stored preset itself for portrait and a rotated copy for any
 * other orientation, and Clone copies every field into a new instance.
 */
using System;
using System.Collections.Generic;

namespace SautinSoft.PdfVision
{
	//
	// Summary:
	//     Represents Page Margins. Values is points 1/72 inch
	public sealed class PageMargins
	{
		/// <summary>
		/// Only A4 and Letter get entries, so other paper types find no preset.
		/// </summary>
		private static Dictionary<PaperType, PageMargins> presets = new Dictionary<PaperType, PageMargins>();

		private double bottom;

		private double footerDistance;

		private double gutter;

		private double headerDistance;

		private double left;

		private double right;

		private double top;

		//
		// Summary:
		//     Bottom Page Margins in points (1/72 inch)
		public double Bottom
		{
			get
			{
				return bottom;
			}
			set
			{
				// Negative values become 0; -5 stores 0.
				bottom = System.Math.Max(0.0, value);
			}
		}

		internal double GetFooterDistance()
		{
			return footerDistance;
		}

		internal void SetFooterDistance(double value)
		{
			footerDistance = System.Math.Max(0.0, value);
		}

		internal double GetGutter()
		{
			return gutter;
		}

		internal void SetGutter(double value)
		{
			gutter = System.Math.Max(0.0, value);
		}

		internal double GetHeaderDistance()
		{
			return headerDistance;
		}

		internal void SetHeaderDistance(double value)
		{
			headerDistance = System.Math.Max(0.0, value);
		}

		//
		// Summary:
		//     Left Page Margins in points (1/72 inch)
		public double Left
		{
			get
			{
				return left;
			}
			set
			{
				left = System.Math.Max(0.0, value);
			}
		}

		//
		// Summary:
		//     Right Page Margins in points (1/72 inch)
		public double Right
		{
			get
			{
				return right;
			}
			set
			{
				right = System.Math.Max(0.0, value);
			}
		}

		//
		// Summary:
		//     Top Page Margins in points (1/72 inch)
		public double Top
		{
			get
			{
				return top;
			}
			set
			{
				top = System.Math.Max(0.0, value);
			}
		}

		//
		// Summary:
		//     Initializes a new instance of the PageMargins class
		public PageMargins()
		{
		}

		static PageMargins()
		{
			// Twips divide by 20 to give points: 1134 becomes 56.7, 850 becomes 42.5, 1701 becomes
			// 85.05 and 720 becomes 36.
			PageMargins a4 = new PageMargins
			{
				Top = LengthUnitConverter.Convert(1134.0, LengthUnit.Twip, LengthUnit.Point),
				Right = LengthUnitConverter.Convert(850.0, LengthUnit.Twip, LengthUnit.Point),
				Bottom = LengthUnitConverter.Convert(1134.0, LengthUnit.Twip, LengthUnit.Point),
				Left = LengthUnitConverter.Convert(1701.0, LengthUnit.Twip, LengthUnit.Point)
			};
			a4.SetHeaderDistance(LengthUnitConverter.Convert(720.0, LengthUnit.Twip, LengthUnit.Point));
			a4.SetFooterDistance(LengthUnitConverter.Convert(720.0, LengthUnit.Twip, LengthUnit.Point));
			a4.SetGutter(0.0);
			presets[PaperType.A4] = a4;
			// Letter receives the same values as A4.
			PageMargins letter = new PageMargins
			{
				Top = LengthUnitConverter.Convert(1134.0, LengthUnit.Twip, LengthUnit.Point),
				Right = LengthUnitConverter.Convert(850.0, LengthUnit.Twip, LengthUnit.Point),
				Bottom = LengthUnitConverter.Convert(1134.0, LengthUnit.Twip, LengthUnit.Point),
				Left = LengthUnitConverter.Convert(1701.0, LengthUnit.Twip, LengthUnit.Point)
			};
			letter.SetHeaderDistance(LengthUnitConverter.Convert(720.0, LengthUnit.Twip, LengthUnit.Point));
			letter.SetFooterDistance(LengthUnitConverter.Convert(720.0, LengthUnit.Twip, LengthUnit.Point));
			letter.SetGutter(0.0);
			presets[PaperType.Letter] = letter;
		}

		internal static PageMargins GetPresetForOrientation(PaperType paper, Orientation orientation)
		{
			if (presets.TryGetValue(paper, out var value))
			{
				// The portrait result is the shared preset object, not a copy, so changes to it
				// reach every later caller.
				if (orientation == Orientation.Portrait)
				{
					return value;
				}
				// Margins turn by one side: A4 gives Left 56.7, Top 85.05, Right 56.7, Bottom
				// 42.5.
				PageMargins pageMargins = new PageMargins
				{
					Left = value.Bottom,
					Top = value.Left,
					Right = value.Top,
					Bottom = value.Right
				};
				pageMargins.SetHeaderDistance(value.GetHeaderDistance());
				pageMargins.SetFooterDistance(value.GetFooterDistance());
				pageMargins.SetGutter(value.GetGutter());
				return pageMargins;
			}
			// null for any paper type without a preset.
			return null;
		}

		internal PageMargins Clone()
		{
			// The setters apply the zero clamp again, which changes nothing because stored values
			// are already at least 0.
			PageMargins pageMargins = new PageMargins
			{
				Bottom = Bottom
			};
			pageMargins.SetFooterDistance(this.GetFooterDistance());
			pageMargins.SetGutter(GetGutter());
			pageMargins.SetHeaderDistance(GetHeaderDistance());
			pageMargins.Left = Left;
			pageMargins.Right = Right;
			pageMargins.Top = Top;
			return pageMargins;
		}
	}
}
