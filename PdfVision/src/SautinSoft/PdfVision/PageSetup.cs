/*
 * Describes a page's size, orientation, margins, rotation, start number and auto-size flag. A
 * static table, built once, maps named paper types to fixed dimensions. Every member works on the
 * stored page width and height. Orientation swaps them when it changes, and PaperType writes them
 * from the table according to the current orientation. Reading PaperType matches them back against
 * the table. The constructor calls ClearFormatting, which gives a landscape A3 page with 5 mm
 * margins converted to points.
 */
using System;
using System.Collections.Generic;

namespace SautinSoft.PdfVision
{
    public sealed class PageSetup
    {
        /// <summary>
        /// The table is shared by all instances and filled once by the static constructor. Every
        /// entry except Auto is stored portrait, with the width not larger than the height.
        /// </summary>
        static System.Collections.Generic.Dictionary<PaperType, PaperSize> papersMap;
        Orientation orientation;
        double pageHeight;
        PageMargins pageMargins;
        PageRotation pageRotation;
        /// <summary>
        /// The start number is nullable, and ClearFormatting does not touch it, so a new instance
        /// starts with null.
        /// </summary>
        int? startPageNumber;
        bool autoSize;
        double pageWidth;

        /// <summary>
        /// Creates Page Setup format. [IN PROGRESS]
        /// </summary>
        public PageSetup()
        {
            ClearFormatting();
        }

        /// <summary>
        /// Most sizes are given in millimetres, Letter in inches and Auto in points. Some pairs
        /// share dimensions: C5 and EnvelopeC5, C6 and EnvelopeC6, and LedgerTabloid and
        /// Paper11x17.
        /// </summary>
        static PageSetup()
        {
            papersMap = new System.Collections.Generic.Dictionary<PaperType, PaperSize>();
            // Auto holds -1 by -1, so setting PaperType to Auto writes those values into the width
            // and height.
            papersMap.Add(PaperType.Auto, new PaperSize(-1, -1, LengthUnit.Point));
            papersMap.Add(PaperType.A0, new PaperSize(841, 1189, LengthUnit.Millimeter));
            papersMap.Add(PaperType.A1, new PaperSize(594, 841, LengthUnit.Millimeter));
            papersMap.Add(PaperType.A2, new PaperSize(420, 594, LengthUnit.Millimeter));
            papersMap.Add(PaperType.A3, new PaperSize(297, 420, LengthUnit.Millimeter));
            papersMap.Add(PaperType.A4, new PaperSize(210, 297, LengthUnit.Millimeter));
            papersMap.Add(PaperType.A5, new PaperSize(148, 210, LengthUnit.Millimeter));
            papersMap.Add(PaperType.A6, new PaperSize(105, 148, LengthUnit.Millimeter));
            papersMap.Add(PaperType.A7, new PaperSize(74, 105, LengthUnit.Millimeter));
            papersMap.Add(PaperType.B0, new PaperSize(1000, 1414, LengthUnit.Millimeter));
            papersMap.Add(PaperType.B1, new PaperSize(707, 1000, LengthUnit.Millimeter));
            papersMap.Add(PaperType.B2, new PaperSize(500, 707, LengthUnit.Millimeter));
            papersMap.Add(PaperType.B3, new PaperSize(353, 500, LengthUnit.Millimeter));
            papersMap.Add(PaperType.B4, new PaperSize(250, 353, LengthUnit.Millimeter));
            papersMap.Add(PaperType.B5, new PaperSize(176, 250, LengthUnit.Millimeter));
            papersMap.Add(PaperType.B6, new PaperSize(125, 176, LengthUnit.Millimeter));
            papersMap.Add(PaperType.B7, new PaperSize(88, 125, LengthUnit.Millimeter));
            papersMap.Add(PaperType.C0, new PaperSize(917, 1297, LengthUnit.Millimeter));
            papersMap.Add(PaperType.C1, new PaperSize(648, 917, LengthUnit.Millimeter));
            papersMap.Add(PaperType.C2, new PaperSize(458, 648, LengthUnit.Millimeter));
            papersMap.Add(PaperType.C3, new PaperSize(324, 458, LengthUnit.Millimeter));
            papersMap.Add(PaperType.C4, new PaperSize(229, 324, LengthUnit.Millimeter));
            papersMap.Add(PaperType.C5, new PaperSize(162, 229, LengthUnit.Millimeter));
            papersMap.Add(PaperType.C6, new PaperSize(114, 162, LengthUnit.Millimeter));
            papersMap.Add(PaperType.C7, new PaperSize(81, 114, LengthUnit.Millimeter));
            papersMap.Add(PaperType.EnvelopeC5, new PaperSize(162, 229, LengthUnit.Millimeter));
            papersMap.Add(PaperType.EnvelopeC6, new PaperSize(114, 162, LengthUnit.Millimeter));
            papersMap.Add(PaperType.EnvelopeDL, new PaperSize(110, 220, LengthUnit.Millimeter));
            papersMap.Add(PaperType.Executive, new PaperSize(190, 254, LengthUnit.Millimeter));
            papersMap.Add(PaperType.LedgerTabloid, new PaperSize(279, 432, LengthUnit.Millimeter));
            papersMap.Add(PaperType.Legal, new PaperSize(216, 356, LengthUnit.Millimeter));
            papersMap.Add(PaperType.Letter, new PaperSize(8.5, 11, LengthUnit.Inch));
            papersMap.Add(PaperType.Paper11x17, new PaperSize(279, 432, LengthUnit.Millimeter));
        }

        public Orientation Orientation
        {
            get
            {
                return this.orientation;
            }
            set
            {
                // Width and height swap only when the orientation actually changes, so assigning
                // the same value again leaves the page as it is. For example, a 420 by 297
                // landscape page becomes 297 by 420 when switched to portrait.
                if (this.orientation != value)
                {
                    var tmp = this.pageWidth;
                    this.pageWidth = this.pageHeight;
                    this.pageHeight = tmp;
                }
                this.orientation = value;
            }
        }

        /// <summary>
        /// Unlike the Orientation setter, this leaves width and height untouched, so they can end
        /// up disagreeing with the new orientation.
        /// </summary>
        internal void SetOrientation(Orientation value)
        {
            this.orientation = value;
        }

        public double PageHeight
        {
            get
            {
                return this.pageHeight;
            }
            set
            {
                // The height is stored as given, with no orientation check and no swap.
                this.pageHeight = value;
            }
        }

        public PageMargins PageMargins
        {
            get
            {
                return this.pageMargins;
            }
            set
            {
                // Null is rejected, so once ClearFormatting has run PageMargins always holds an
                // object.
                if (value == null)
                    throw new ArgumentNullException();
                this.pageMargins = value;
            }
        }

        internal PageRotation GetPageRotation()
        {
            return this.pageRotation;
        }
        internal void SetPageRotation(PageRotation value)
        {
            this.pageRotation = value;
        }

        internal int? GetStartPageNumber()
        {
            return this.startPageNumber;
        }

        internal void SetStartPageNumber(int? value)
        {
            this.startPageNumber = value;
        }

        internal bool GetAutoSize()
        {
            return this.autoSize;
        }

        internal void SetAutoSize(bool value)
        {
            this.autoSize = value;
        }

        public double PageWidth
        {
            get
            {
                return this.pageWidth;
            }
            set
            {
                this.pageWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets paper type for the PDF-document.
        /// </summary>
        public PaperType PaperType
        {
            get
            {
                // For landscape, the stored width and height are swapped back, so the page is
                // compared in the same portrait form as the table entries.
                PaperSize curSize = this.Orientation == Orientation.Portrait ? new PaperSize(this.pageWidth, this.pageHeight) : new PaperSize(this.pageHeight, this.pageWidth);
                // The first entry within 3 in each dimension wins. Because some types share sizes,
                // reading back can return a different key from the one assigned, for example C5
                // for EnvelopeC5.
                foreach (var pair in papersMap)
                {
                    if (Math.Abs(curSize.Width - pair.Value.Width) <= 3 && Math.Abs(curSize.Height - pair.Value.Height) <= 3)
                        return pair.Key;
                }
                // A size that matches no entry within the tolerance, such as a custom size,
                // reports Auto.
                return PaperType.Auto;
            }
            set
            {
                // A value with no table entry makes the Dictionary indexer throw
                // KeyNotFoundException.
                PaperSize size = papersMap[value];
                if (this.Orientation == Orientation.Portrait)
                {

                    this.pageWidth = size.Width;
                    this.pageHeight = size.Height;

                }
                else
                {

                    // Landscape puts the table's height value into pageWidth. For A3, this makes
                    // the 420 entry the width and the 297 entry the height.
                    this.pageWidth = size.Height;
                    this.pageHeight = size.Width;

                }
            }
        }

        /// <summary>
        /// Sets the formatting attributes of the section to their default values.
        /// </summary>
        public void ClearFormatting()
        {
            this.SetPageRotation(default(PageRotation));
            this.SetAutoSize(false);
            // Orientation is set before PaperType because the PaperType setter lays out the
            // dimensions by the current orientation. With Landscape already in place, A3 gets its
            // longer side as the width.
            this.Orientation = Orientation.Landscape;
            this.PaperType = PaperType.A3;
            // Each margin is 5 mm converted to points, so the margins are held in points.
            this.PageMargins = new PageMargins(){
                Left = LengthUnitConverter.ToPoint(5, LengthUnit.Millimeter),
                Top = LengthUnitConverter.ToPoint(5, LengthUnit.Millimeter),
                Right = LengthUnitConverter.ToPoint(5, LengthUnit.Millimeter),
                Bottom = LengthUnitConverter.ToPoint(5, LengthUnit.Millimeter)
            };
        }
    }
}
