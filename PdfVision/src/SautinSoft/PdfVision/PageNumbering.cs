/*
 * Holds the settings for text stamped at the top and bottom of pages, and turns the chosen
 * standard PDF font into a family name or a SkiaSharp typeface. The settings are the two text
 * strings, the margins, the alignment, the font size, the color and the font. The constructor sets
 * the defaults: empty top and bottom text, 10 for both margins and the font size, centered
 * alignment and Times New Roman. GetFontName and CreateTypeface read FontFamily each time they are
 * called, so a font change after construction shows up in later calls. The margins have no
 * property and are reached only through the internal get and set method pairs.
 */
using SkiaSharp;

namespace SautinSoft.PdfVision
{
    public class PageNumbering
    {
        /// <summary>
        /// Page Numbering. [IN PROGRESS]
        /// </summary>
        public PageNumbering()
        {
            // Both texts start as empty strings rather than null, so a reader gets a string even
            // when no text was ever assigned.
            this.PageNumbersInTop = string.Empty;
            this.PageNumbersInBottom = string.Empty;
            // The margins go through the internal setter methods because no public margin property
            // exists.
            this.BottomMargin(10f);
            this.TopMargin(10f);
            this.Aligment = HorizontalAlignment.Center;
            this.FontSize = 10;
            // FontColor is not assigned here and keeps the default SKColor value until a caller
            // sets it.
            this.FontFamily = PdfStandardFonts.TimesNewRoman;
        }

        float m_TopMargin;
        float m_BottomMargin;
        HorizontalAlignment m_Alignment;
        string m_PageNumbersInTop;
        string m_PageNumbersInBottom;

        int m_FontSize;
        SKColor m_FontColor;

        /// <summary>
        /// Selects both a family and a style; GetFontName uses only the family part, while
        /// CreateTypeface also uses the weight and slant.
        /// </summary>
        PdfStandardFonts m_FontFamily;

        /// <summary>
        /// Maps FontFamily to a family name only, so the bold, oblique and italic variants give the
        /// same name as their regular font. For example, CourierBoldOblique gives "Courier New" and
        /// TimesBold gives "Times New Roman".
        /// </summary>
        internal string GetFontName()
        {
            // The starting value is what any enum value without a matching case returns.
            string result = "Times New Roman";
            switch (this.FontFamily)
            {
                case PdfStandardFonts.Courier:
                    result = "Courier New";
                    break;

                case PdfStandardFonts.CourierBold:
                    result = "Courier New";
                    break;

                case PdfStandardFonts.CourierOblique:
                    result = "Courier New";
                    break;

                case PdfStandardFonts.CourierBoldOblique:
                    result = "Courier New";
                    break;

                case PdfStandardFonts.Helvetica:
                    result = "Helvetica";
                    break;

                case PdfStandardFonts.HelveticaBold:
                    result = "Helvetica";
                    break;

                case PdfStandardFonts.HelveticaOblique:
                    result = "Helvetica";
                    break;

                case PdfStandardFonts.HelveticaBoldOblique:
                    result = "Helvetica";
                    break;

                case PdfStandardFonts.TimesNewRoman:
                    result = "Times New Roman";
                    break;

                case PdfStandardFonts.TimesBold:
                    result = "Times New Roman";
                    break;

                case PdfStandardFonts.TimesItalic:
                    result = "Times New Roman";
                    break;

                case PdfStandardFonts.TimesBoldItalic:
                    result = "Times New Roman";
                    break;

                case PdfStandardFonts.Symbol:
                    result = "Symbol";
                    break;

                case PdfStandardFonts.ZapfDingbats:
                    result = "Zapf Dingbats";
                    break;
            }

            return result;
        }
        /// <summary>
        /// Builds a typeface from FontFamily using the same family names as GetFontName. The Bold
        /// variants add Bold weight, the Oblique and Italic variants add Italic slant, and the
        /// width always stays Normal. For example, HelveticaBoldOblique asks for Helvetica with
        /// Bold weight, Normal width and Italic slant.
        /// </summary>
        internal SKTypeface CreateTypeface()
        {
            // These starting values cover any enum value without a case: upright, normal-weight
            // Times New Roman.
            string family = "Times New Roman";
            SKFontStyleWeight bold = SKFontStyleWeight.Normal;
            SKFontStyleWidth width = SKFontStyleWidth.Normal;
            SKFontStyleSlant slant = SKFontStyleSlant.Upright;

            switch (this.FontFamily)
            {
                case PdfStandardFonts.Courier:
                    family = "Courier New";
                    break;

                case PdfStandardFonts.CourierBold:
                    family = "Courier New";
                    bold = SKFontStyleWeight.Bold;
                    break;

                case PdfStandardFonts.CourierOblique:
                    family = "Courier New";
                    // Oblique variants are requested with the Italic slant, not
                    // SKFontStyleSlant.Oblique.
                    slant = SKFontStyleSlant.Italic;
                    break;

                case PdfStandardFonts.CourierBoldOblique:
                    family = "Courier New";
                    bold = SKFontStyleWeight.Bold;
                    slant = SKFontStyleSlant.Italic;
                    break;

                case PdfStandardFonts.Helvetica:
                    family = "Helvetica";
                    break;

                case PdfStandardFonts.HelveticaBold:
                    family = "Helvetica";
                    bold = SKFontStyleWeight.Bold;
                    break;

                case PdfStandardFonts.HelveticaOblique:
                    family = "Helvetica";
                    slant = SKFontStyleSlant.Italic;
                    break;

                case PdfStandardFonts.HelveticaBoldOblique:
                    family = "Helvetica";
                    bold = SKFontStyleWeight.Bold;
                    slant = SKFontStyleSlant.Italic;
                    break;

                case PdfStandardFonts.TimesNewRoman:
                    family = "Times New Roman";
                    break;

                case PdfStandardFonts.TimesBold:
                    family = "Times New Roman";
                    bold = SKFontStyleWeight.Bold;
                    break;

                case PdfStandardFonts.TimesItalic:
                    family = "Times New Roman";
                    slant = SKFontStyleSlant.Italic;
                    break;

                case PdfStandardFonts.TimesBoldItalic:
                    family = "Times New Roman";
                    bold = SKFontStyleWeight.Bold;
                    slant = SKFontStyleSlant.Italic;
                    break;

                // Symbol and ZapfDingbats keep the normal weight and upright slant.
                case PdfStandardFonts.Symbol:
                    family = "Symbol";
                    break;

                case PdfStandardFonts.ZapfDingbats:
                    family = "Zapf Dingbats";
                    break;
            }
            // Nothing is cached here, so each call builds a new typeface from the current
            // FontFamily.
            return SKTypeface.FromFamilyName(family, bold, width, slant);
        }
        /// <summary>
        /// The get and set method pairs stand in for a margin property. Values are stored exactly
        /// as given, with no range check, so zero or negative margins pass through unchanged.
        /// </summary>
        internal float TopMargin()
        {
            return this.m_TopMargin;
        }
        internal void TopMargin(float value)
        {
            
            this.m_TopMargin = value;
            
        }
        internal float BottomMargin()
        {
            return this.m_BottomMargin;
        }
        internal void BottomMargin(float value)
        {
            
            this.m_BottomMargin = value;
            
        }

        /// <summary>
        /// Gets or sets a value indicating the type of alignment for page numbers.
        /// </summary>
        public HorizontalAlignment Aligment
        {
            // The alignment is only stored here; nothing in this class reads it.
            get { return this.m_Alignment; }
            set { this.m_Alignment = value; }
        }

        /// <summary>
        /// Gets or sets a text, which will be added like Page numbers or other string on top of the PDF-news.
        /// </summary>
        public string PageNumbersInTop
        {
            // There is no null check, so assigning null replaces the empty default.
            get { return this.m_PageNumbersInTop; }
            set { this.m_PageNumbersInTop = value; }
        }

        /// <summary>
        /// Gets or sets a text, which will be added like Page numbers or other string in bottom of the PDF-news.
        /// </summary>
        public string PageNumbersInBottom
        {
            get { return this.m_PageNumbersInBottom; }
            set { this.m_PageNumbersInBottom = value; }
        }

        /// <summary>
        /// Gets or sets the size of the font which is used for the page numbers resulted pdf.
        /// </summary>
        public int FontSize
        {
            // There is no range check, so zero or negative sizes are stored as given.
            get { return this.m_FontSize; }
            set { this.m_FontSize = value; }
        }

        /// <summary>
        /// Gets or sets the color of the font which is used for the page numbers.
        /// </summary>
        public SKColor FontColor
        {
            get { return this.m_FontColor; }
            set { this.m_FontColor = value; }
        }

        /// <summary>
        /// Gets or sets the type of font which is used for the pagenumbers.
        /// </summary>
        public PdfStandardFonts FontFamily
        {
            // GetFontName and CreateTypeface both read this value each time they run.
            get { return this.m_FontFamily; }
            set { this.m_FontFamily = value; }
        }
    }
}
