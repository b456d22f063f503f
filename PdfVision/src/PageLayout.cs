/*
 * Holds page geometry in points for image placement. The main constructor takes margins from
 * PageSetup, turns non-positive values into 0, fixes a 612 by 792 page and derives the content
 * area. The copy constructor and CopyFrom duplicate every field.
 */
using System;

/// <summary>
/// Page and content sizes are in points. PositionX and PositionY, the top left corner of the next
/// image, stay 0 until a page sets them or they are copied from another layout.
/// </summary>
internal sealed class PageLayout
{
    public double PositionX;
    public double PositionY;
    public int Flags;
    public double LeftMargin;
    public double RightMargin;
    public double TopMargin;
    public double BottomMargin;
    public double PageWidth;
    public double PageHeight;
    public double ContentWidth;
    public double ContentHeight;

    public PageLayout(SautinSoft.PdfVision.PageSetup setup)
    {
        Flags = 0;
        // A zero or negative margin becomes 0, so the content area is never wider than the page.
        if (setup.PageMargins.Left <= 0)
            LeftMargin = 0;
        else
            LeftMargin = setup.PageMargins.Left;

        if (setup.PageMargins.Right <= 0)
            RightMargin = 0;
        else
            RightMargin = setup.PageMargins.Right;

        if (setup.PageMargins.Top <= 0)
            TopMargin = 0;
        else
            TopMargin = setup.PageMargins.Top;

        if (setup.PageMargins.Bottom <= 0)
            BottomMargin = 0;
        else
            BottomMargin = setup.PageMargins.Bottom;
        PageWidth = 612;
        PageHeight = 792;
        // For example, with 72-point margins on all sides, the content area is 612 - 144 = 468
        // wide and 792 - 144 = 648 high.
        ContentWidth = PageWidth - RightMargin - LeftMargin;
        ContentHeight = PageHeight - TopMargin - BottomMargin;
    }
    public PageLayout(PageLayout other)
    {
        CopyFrom(other);
    }
    public void CopyFrom(PageLayout other)
    {
        PositionX = other.PositionX;
        PositionY = other.PositionY;
        Flags = other.Flags;
        LeftMargin = other.LeftMargin;
        RightMargin = other.RightMargin;
        TopMargin = other.TopMargin;
        BottomMargin = other.BottomMargin;
        PageWidth = other.PageWidth;
        PageHeight = other.PageHeight;
        ContentWidth = other.ContentWidth;
        ContentHeight = other.ContentHeight;
    }
    /// <summary>
    /// Twenty twips make a point; integer division truncates, so 30 twips give 1 and 19 give 0.
    /// </summary>
    public int TwipsToPoints(int twip)
    {
        return twip / 20;
    }
}
