using System;
using System.Collections;
using System.Globalization;
using SautinSoft.PdfVision;
using SkiaSharp;

/// <summary>
/// The content of one page; Operators holds the drawing operators that WriteContent writes.
/// </summary>
internal sealed class PageContent
{
    public TextBuilder Operators;

    public PageContent()
    {
        Operators = new TextBuilder();
    }

    /// <summary>
    /// Places the next image on this page. The layout's page counter (Flags) tells which image is
    /// next. Returns 2 on the last page and 0 while more images follow.
    /// </summary>
    public int WriteContent(RenderContext context, ArrayList images, TextFlowList textFlows, ElementRegistry registry, ElementCollection elements, PageLayout layout, LayoutState state, int index, ImageToPdfOptions options)
    {
        int next = layout.Flags;
        if (next < images.Count)
        {
            using (SKBitmap bitmap = SKBitmap.Decode((byte[])images[next]))
            {
                // Pixels count at 96 per inch and Scale is a percentage; Width and Height, when
                // set, give the size in points instead.
                double width = LengthUnitConverter.ToPoint(bitmap.Width, LengthUnit.Pixel) * (double)options.Scale / 100.0;
                double height = LengthUnitConverter.ToPoint(bitmap.Height, LengthUnit.Pixel) * (double)options.Scale / 100.0;
                if (options.Width.HasValue)
                    width = options.Width.Value;
                if (options.Height.HasValue)
                    height = options.Height.Value;

                if (options.PageSetup.PaperType == PaperType.Auto)
                {
                    // The page takes the image's size, with the margins around it.
                    layout.PageWidth = width + layout.LeftMargin + layout.RightMargin;
                    layout.PageHeight = height + layout.TopMargin + layout.BottomMargin;
                    layout.ContentWidth = width;
                    layout.ContentHeight = height;
                    layout.PositionX = layout.LeftMargin;
                    layout.PositionY = layout.PageHeight - layout.TopMargin;
                }
                else if (options.FitImageToPageSize && (width > layout.ContentWidth || height > layout.ContentHeight))
                {
                    // Too large for the usable area: shrunk to fit, keeping its proportions.
                    double fit = Math.Min(layout.ContentWidth / width, layout.ContentHeight / height);
                    width *= fit;
                    height *= fit;
                }

                ContentElement element = elements.CreateElement(context, this, next);
                element.SetImage(bitmap, options.CompressionType);
                // The image's top-left corner sits at the start point of the usable area.
                Operators.AppendString("q " + Format(width) + " 0 0 " + Format(height) + " " + Format(layout.PositionX) + " " + Format(layout.PositionY - height) + " cm " + element.GetName() + " Do Q\n");
            }
        }
        return next + 1 >= images.Count ? 2 : 0;
    }

    private static string Format(double value)
    {
        return value.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
