/*
 * Lays out pages and page-number text, then hands the collected text flows and elements to a
 * writer. BuildPages first calls fillPageSetup to fix margins, page size, content area and start
 * position in the shared PageLayout. It then calls createPage in a loop. Each call builds a
 * PageRenderer over the same layout state, text flow list, registry and element collection, so
 * later pages see what earlier ones added. AddPageNumbers must run after BuildPages, because it
 * walks the stored renderers and uses their count for totals. TextFlowList keeps items keyed by
 * row, kind and variant, and reuses the newest match before creating a new one.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using SautinSoft.PdfVision;

internal sealed class PdfPageBuilder : PdfPartBase
{
    private ImageToPdfOptions options;
    /// <summary>
    /// One PageRenderer per createPage call, in page order; its Count supplies the page totals in
    /// makeTextPageNumbers.
    /// </summary>
    private ArrayList pages;
    /// <summary>
    /// Shared by every renderer: fillPageSetup fills its margins and sizes, and createPage
    /// increments its Flags once per page.
    /// </summary>
    private PageLayout pageSetup;
    /// <summary>
    /// Shared layout state; createPage may add a PageNumberEntry to its Nodes, and GetOrCreateItem
    /// reads the last Lines, Markers and Arrows entries from it.
    /// </summary>
    private LayoutState layoutState;
    /// <summary>
    /// When numbering text is set, fillPageSetup adds the numbering font as the first item before
    /// any page is rendered.
    /// </summary>
    private TextFlowList textFlowList;
    private ElementRegistry elementRegistry;
    private ElementCollection elementCollection;
    private FlowListWriter pdfObjectData;
    private string outputPath;

    /// <summary>
    /// Options are stored before PageLayout is built from options.PageSetup, which that line reads;
    /// the object ends in the Ready state.
    /// </summary>
    public PdfPageBuilder(RenderContext log, ImageToPdfOptions options, string outputPath) : base(log)
    {
        SetOptions(options);
        SetOutputPath(outputPath);

        this.pages = new ArrayList();
        this.pageSetup = new PageLayout(options.PageSetup);
        this.layoutState = new LayoutState();
        this.textFlowList = new TextFlowList(log);
        this.elementRegistry = new ElementRegistry();

        this.elementCollection = new ElementCollection(log);
        this.pdfObjectData = new FlowListWriter(log);

        OutputLog.AppendString("Constructing of the PdfDocument in PR.PdfDocumentClass");

        State = RunState.Ready;
    }

    public ImageToPdfOptions GetOptions()
    {
        return options;
    }

    public void SetOptions(ImageToPdfOptions value)
    {
        this.options = value;
    }

    public string GetOutputPath()
    {
        return outputPath;
    }

    public void SetOutputPath(string value)
    {
        this.outputPath = value;
    }

    private int getStringIndex(byte[] text, int index)
    {
        int open_parentheses = 1;
        int close_parentheses = 0;
        int i = index;

        while (open_parentheses != close_parentheses && i < text.Length)
        {
            i++;

            if (i > (text.Length - 1))
                break;

            if ((text[i - 1] != 92) && (text[i] == 125))
                close_parentheses++;
            if ((text[i - 1] != 92) && (text[i] == 123))
                open_parentheses++;
        }

        return i;
    }

    /// <summary>
    /// Fills the page setup once, renders pages until createPage signals the end, then writes the
    /// text flows and the element collection after every page has had its chance to add to them.
    /// </summary>
    public void BuildPages(RenderContext log, ArrayList lines)
    {
        fillPageSetup(log, lines, this.textFlowList, this.elementRegistry, GetOutputPath());

        int res = 0;
        // The loop continues while createPage returns 0, or returns 1, which is reset to 0. A
        // return of 2, or any other value, ends the loop.
        while (res == 0)
        {
            res = createPage(log, lines, res);
            switch (res)
            {
                case 1:
                    res = 0;
                    break;
                case 2:
                    break;
            }
        }

        this.pdfObjectData.WriteElements(this.textFlowList);

        this.pdfObjectData.WriteItems(this.elementCollection);
    }

    /// <summary>
    /// Opens the file in append mode, writes the text followed by CRLF and closes it; any exception
    /// is caught and ignored, so the caller never sees a failure.
    /// </summary>
    public void WriteLineToFile(string what_add, string where_add)
    {
        try
        {
            StreamWriter sw = new StreamWriter(where_add, true);
            sw.Write(what_add + "\r\n");
            sw.Close();
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Builds a fresh PageContent and PageRenderer over the shared state, converts one page, and
    /// stores the renderer; the Convert result is returned unchanged and drives the loop in
    /// BuildPages.
    /// </summary>
    private int createPage(RenderContext log, ArrayList lines, int lineIndex)
    {
        int ret;
        PageContent content = new PageContent();
        PageRenderer renderer = new PageRenderer(log, lines, this.pageSetup, this.layoutState, this.textFlowList, this.elementRegistry, this.elementCollection);

        renderer.LogDocumentInfo(log);
        renderer.LogOutputInfo(log);

        ret = renderer.Convert(log, content, lineIndex, GetOptions());
        renderer.LogPageSize(this.pageSetup.PageWidth, this.pageSetup.PageHeight);

        // The page width is truncated to an integer before the integer division; for example, a
        // width of 612 gives 612 / 35 = 17.
        int footnoteNumber = ((int)this.pageSetup.PageWidth / 35);

        FileCheckResult check = FileProbe.GetLicenseStatus(GetOutputPath());

        string probeInfo, leader, markText;
        FileProbe.GetLicenseInfo(out probeInfo, out leader, out markText);

        var t = "" + leader + "";
        string lineSpacingStr = "";

        // When the check is not Full, an entry sized from footnoteNumber is added to the shared
        // layout nodes. With 17 that gives scale 4.4, height 2.7, width 290 and shift -16.3.
        if (check != FileCheckResult.Full)
        {
            PageNumberEntry tmpLine = new PageNumberEntry();
            tmpLine.index = 5;
            tmpLine.scale = 1.0f + 0.2f * footnoteNumber;
            tmpLine.height = 1.0f + 0.1f * footnoteNumber;
            tmpLine.width = 1 + 17 * footnoteNumber;
            tmpLine.shift = -(1.0f + 0.9f * footnoteNumber);
            tmpLine.text.AppendString(markText);
            this.layoutState.Nodes.Add(tmpLine);
        }

        // Counts rendered pages on the shared layout, one increment per createPage call.
        this.pageSetup.Flags++;

        if (check != FileCheckResult.Full)
        {
            // A result of 2, which ends BuildPages' loop, appends an extra pair of operator
            // strings before the pair that every unchecked page gets; numbers are formatted with
            // at most three decimals.
            if (ret == 2)
            {
                content.Operators.AppendString("" + footnoteNumber.ToString("0.###", new System.Globalization.CultureInfo("")) + "" + (1.0f + 0.2f * footnoteNumber).ToString("0.###", new System.Globalization.CultureInfo("")) + "" + (1.0f + 1.5f * footnoteNumber).ToString("0.###", new System.Globalization.CultureInfo("")) + "");
                content.Operators.AppendString("" + t + "");

                content.Operators.AppendString("" + footnoteNumber.ToString("0.###", new System.Globalization.CultureInfo("")) + "" + (1.0f + 0.2f * footnoteNumber).ToString("0.###", new System.Globalization.CultureInfo("")) + "" + (1.0f + 0.2f * footnoteNumber).ToString("0.###", new System.Globalization.CultureInfo("")) + "");
                content.Operators.AppendString("" + lineSpacingStr + "");
            }
            else
            {
                content.Operators.AppendString("" + footnoteNumber.ToString("0.###", new System.Globalization.CultureInfo("")) + "" + (1.0f + 0.2f * footnoteNumber).ToString("0.###", new System.Globalization.CultureInfo("")) + "" + (1.0f + 0.2f * footnoteNumber).ToString("0.###", new System.Globalization.CultureInfo("")) + "");
                content.Operators.AppendString("" + lineSpacingStr + "");
            }
        }

        renderer.MergePages(log);

        // Renderers are kept in call order, so index p in AddPageNumbers is page p + 1.
        this.pages.Add(renderer);

        return ret;
    }

    /// <summary>
    /// For every stored page, appends optional top and bottom numbering text to its output, then
    /// always calls AppendTotals, even when neither numbering string is set.
    /// </summary>
    public void AddPageNumbers(ImageToPdfOptions options)
    {
        OutputLog.AppendString("pdf page numbering");
        for (int p = 0; p < this.pages.Count; p++)
        {
            OutputLog.AppendString("");
            OutputLog.AppendString(((PageRenderer)this.pages[p]).GetReference());

            if (!string.IsNullOrEmpty(options.PageNumbering.PageNumbersInTop))
            {
                // The top line sits below the page top by the vertical spacing, converted to pixels,
                // plus one font size, so the text baseline stays inside the page.
                TextBuilder textPageNumbers = CreatePageNumberText(options.PageNumbering.PageNumbersInTop, this.pageSetup.LeftMargin, this.pageSetup.PageHeight - LengthUnitConverter.FromPoint(options.GetVerticalSpacing(), LengthUnit.Pixel) - options.PageNumbering.FontSize, this.pageSetup, options, p, true);

                ((PageRenderer)this.pages[p]).Output.Detail.AppendBuffer(textPageNumbers);
            }

            if (!string.IsNullOrEmpty(options.PageNumbering.PageNumbersInBottom))
            {
                // The bottom line's y is just the vertical spacing converted to pixels, measured
                // up from the page bottom, with no font-size term unlike the top line.
                TextBuilder textPageNumbers = CreatePageNumberText(options.PageNumbering.PageNumbersInBottom, this.pageSetup.LeftMargin, LengthUnitConverter.FromPoint(options.GetVerticalSpacing(), LengthUnit.Pixel), this.pageSetup, options, p, false);
                ((PageRenderer)this.pages[p]).Output.Detail.AppendBuffer(textPageNumbers);
            }

            ((PageRenderer)this.pages[p]).Output.AppendTotals();
        }

        OutputLog.AppendString("");
    }

    /// <summary>
    /// Returns a text block placing the expanded numbering text at (left + offset, y). The offset
    /// stays 0 for left alignment and is computed from the measured text width only for Center and
    /// Right.
    /// </summary>
    public TextBuilder CreatePageNumberText(string textPageNumbers, double left, double y, PageLayout pageSetup, ImageToPdfOptions options, int p, bool top)
    {
        double offset = 0;
        string text = makeTextPageNumbers(textPageNumbers, p);

        if (options.PageNumbering.Aligment == HorizontalAlignment.Center || options.PageNumbering.Aligment == HorizontalAlignment.Right)
        {
            double textWidth = 0;

            // SkiaSharp measures the text at the numbering font size, and the result is scaled by
            // 0.75; typeface, font and paint are disposed right after measuring.
            using (SkiaSharp.SKTypeface typeface = options.PageNumbering.CreateTypeface())
            using (SkiaSharp.SKFont font = new SkiaSharp.SKFont(typeface, (float)options.PageNumbering.FontSize, 1f, 0f))
            using (SkiaSharp.SKPaint paint = new SkiaSharp.SKPaint(font))
                textWidth = paint.MeasureText(text) * 0.75f;

            if (options.PageNumbering.Aligment == HorizontalAlignment.Center)
            {
                // Example: page width 600, left margin 50, text width 40 gives 300 - 20 - 50 =
                // 230, so x = 50 + 230 = 280 and the text is centred on 300.
                offset = ((pageSetup.PageWidth) / 2) - (textWidth / 2) - (pageSetup.LeftMargin);
            }
            else if (options.PageNumbering.Aligment == HorizontalAlignment.Right)
            {
                // Example: page width 600, both margins 50, text width 40 gives 460, so x = 510
                // and the text ends at 550, the right margin.
                offset = (pageSetup.PageWidth) - (pageSetup.RightMargin) - (pageSetup.LeftMargin) - textWidth;
            }
        }

        TextBuilder content = new TextBuilder();
        content.AppendString("");
        // Each colour channel is divided by 255 into the 0–1 range; for example, 128 becomes
        // 0.502.
        content.AppendString((options.PageNumbering.FontColor.Red / 255f).ToString("0.###", new System.Globalization.CultureInfo("")));
        content.AppendString("");
        content.AppendString((options.PageNumbering.FontColor.Green / 255f).ToString("0.###", new System.Globalization.CultureInfo("")));
        content.AppendString("");
        content.AppendString((options.PageNumbering.FontColor.Blue / 255f).ToString("0.###", new System.Globalization.CultureInfo("")));
        content.AppendString("");
        content.AppendString("");
        content.AppendString(options.PageNumbering.FontSize.ToString("0.###", new System.Globalization.CultureInfo("")));
        content.AppendString("");
        content.AppendString("");
        content.AppendString((left + offset).ToString("0.###", new System.Globalization.CultureInfo("")));
        content.AppendString("");
        content.AppendString(y.ToString("0.###", new System.Globalization.CultureInfo("")));
        content.AppendString("");
        content.AppendString(text);
        content.AppendString("");
        content.AppendString("");

        return content;
    }

    /// <summary>
    /// Replaces both capitalisations of the total and current-page placeholders. The page number is
    /// 1-based: "{PageNumber} of {totalPages}" with p = 1 and 5 pages gives "2 of 5".
    /// </summary>
    private string makeTextPageNumbers(string textPageNumbers, int p)
    {
        string ret;

        ret = textPageNumbers.Replace("{totalPages}", this.pages.Count.ToString()).Replace("{TotalPages}", this.pages.Count.ToString()).Replace("{pageNumber}", (p + 1).ToString()).Replace("{PageNumber}", (p + 1).ToString());

        return ret;
    }

    /// <summary>
    /// Logs an end marker followed by the number of stored pages.
    /// </summary>
    public void LogPageCount()
    {
        OutputLog.AppendString("\r\n*************** PDF END-OF-FILE ***************");
        OutputLog.AppendString(this.pages.Count.ToString());
        OutputLog.AppendString("\r\n\r\n");
    }

    /// <summary>
    /// Chooses a width table by the first font-name substring that matches, so order matters.
    /// NotoSerif is tested before NotoSans, and a name containing both Times and Arial uses Times.
    /// The table width per 1000 units is scaled by the numbering font size; for example, 500 at
    /// size 12 gives 6.
    /// </summary>
    private float getCharSize(byte c, string fontName)
    {
        int chWidth = 760;
        FontMetrics metrics = new FontMetrics();

        if (fontName.IndexOf("Times") != -1)
        {
            chWidth = metrics.TimesNewRomanWidth(((char)c));
        }
        else if (fontName.IndexOf("Helvetica") != -1)
        {
            chWidth = metrics.HelveticaWidth(((char)c));
        }
        else if (fontName.IndexOf("Courier") != -1)
        {
            chWidth = metrics.CourierNewWidth(((char)c));
        }
        else if (fontName.IndexOf("Arial") != -1)
        {
            chWidth = metrics.ArialWidth(((char)c));
        }
        else if (fontName.IndexOf("FreeSans") != -1)
        {
            chWidth = metrics.FreeSansWidth(((char)c));
        }
        else if (fontName.IndexOf("LuxiSans") != -1)
        {
            chWidth = metrics.LuxiSansWidth(((char)c));
        }
        else if (fontName.IndexOf("DejaVu") != -1)
        {
            chWidth = metrics.DejaVuSansWidth(((char)c));
        }
        else if (fontName.IndexOf("OpenSans") != -1)
        {
            chWidth = metrics.OpenSansWidth(((char)c));
        }
        else if (fontName.IndexOf("SourceSans") != -1)
        {
            chWidth = metrics.SourceSansProWidth(((char)c));
        }
        else if (fontName.IndexOf("PTSans") != -1)
        {
            chWidth = metrics.PtSansWidth(((char)c));
        }
        else if (fontName.IndexOf("NotoSerif") != -1)
        {
            chWidth = metrics.NotoSerifWidth(((char)c));
        }
        else if (fontName.IndexOf("NotoSans") != -1)
        {
            chWidth = metrics.NotoSansWidth(((char)c));
        }
        else if (fontName.IndexOf("OpenGlyph") != -1)
        {
            chWidth = metrics.OpenGlyphWidth(((char)c));
        }
        else if (fontName.IndexOf("") != -1)
        {
            chWidth = metrics.DefaultWidth(((char)c));
        }

        return (chWidth * GetOptions().PageNumbering.FontSize / 1000f);
    }

    /// <summary>
    /// Only when top or bottom numbering text is set, registers the numbering font as a text flow
    /// and grows the numbering margins. It always copies margins from the options, copies the page
    /// size for a fixed paper type, and derives the content area and start position.
    /// </summary>
    private void fillPageSetup(RenderContext log, ArrayList lines, TextFlowList textFlows, ElementRegistry registry, string outputPath)
    {
        if (!string.IsNullOrEmpty(GetOptions().PageNumbering.PageNumbersInTop) || !string.IsNullOrEmpty(GetOptions().PageNumbering.PageNumbersInBottom))
        {
            TextBuilder sb_PageNumbersFontPart = new TextBuilder(20);
            sb_PageNumbersFontPart.AppendString(GetOptions().PageNumbering.GetFontName());
            textFlows.AddItem(log, 0, sb_PageNumbersFontPart);
            sb_PageNumbersFontPart.Clear();

            // Both numbering margins are reset to 10 before widths are added, even if only one of
            // the two strings is set, so repeated calls do not keep accumulating.
            GetOptions().PageNumbering.BottomMargin(10f);
            GetOptions().PageNumbering.TopMargin(10f);

            if (!string.IsNullOrEmpty(GetOptions().PageNumbering.PageNumbersInTop))
            {
                for (int p = 0; p < GetOptions().PageNumbering.PageNumbersInTop.Length; p++)
                {
                    PageNumbering numbering = GetOptions().PageNumbering;
                    // Each character is cast to byte, keeping only its low 8 bits, and its width
                    // is added to the top margin, so the margin grows with the placeholder
                    // string's length.
                    numbering.TopMargin(numbering.TopMargin() + getCharSize((byte)GetOptions().PageNumbering.PageNumbersInTop[p], GetOptions().PageNumbering.GetFontName()));
                }
            }

            if (!string.IsNullOrEmpty(GetOptions().PageNumbering.PageNumbersInBottom))
            {
                for (int p = 0; p < GetOptions().PageNumbering.PageNumbersInBottom.Length; p++)
                {
                    PageNumbering numbering = GetOptions().PageNumbering;
                    numbering.BottomMargin(numbering.BottomMargin() + getCharSize((byte)GetOptions().PageNumbering.PageNumbersInBottom[p], GetOptions().PageNumbering.GetFontName()));
                }
            }
        }

        this.pageSetup.LeftMargin = GetOptions().PageSetup.PageMargins.Left;
        this.pageSetup.RightMargin = GetOptions().PageSetup.PageMargins.Right;
        this.pageSetup.TopMargin = GetOptions().PageSetup.PageMargins.Top;
        this.pageSetup.BottomMargin = GetOptions().PageSetup.PageMargins.Bottom;

        // With PaperType.Auto the width and height keep whatever the PageLayout constructor set
        // from options.PageSetup.
        if (GetOptions().PageSetup.PaperType != PaperType.Auto)
        {
            this.pageSetup.PageWidth = GetOptions().PageSetup.PageWidth;
            this.pageSetup.PageHeight = GetOptions().PageSetup.PageHeight;
        }

        // For example, width 595 with margins of 50 and 50 leaves 495 for content.
        this.pageSetup.ContentWidth = (this.pageSetup.PageWidth - this.pageSetup.RightMargin - this.pageSetup.LeftMargin);
        this.pageSetup.ContentHeight = (this.pageSetup.PageHeight) - (this.pageSetup.TopMargin) - (this.pageSetup.BottomMargin);

        // Starts at the top-left corner of the content area, with Y measured up from the page
        // bottom.
        this.pageSetup.PositionX = this.pageSetup.LeftMargin;
        this.pageSetup.PositionY = this.pageSetup.PageHeight - this.pageSetup.TopMargin;
    }
}

/// <summary>
/// Ordered list of TextFlowItem objects; each new item's depth is set to the list count before it
/// is added, so depth equals its index.
/// </summary>
internal sealed class TextFlowList
{
    public ArrayList items;

    public TextFlowList(RenderContext log)
    {
        this.items = new ArrayList();
    }

    public void AddItem(RenderContext log, int ind, TextBuilder sb)
    {
        TextFlowItem newPart = new TextFlowItem(log, ind, sb, 0, 0);

        newPart.SetDepth(this.items.Count);
        newPart.AppendDepth();
        newPart.AppendBuffer();

        if (newPart.Buffer.IndexOfIgnoreCase("") == -1 && newPart.Buffer.IndexOfIgnoreCase("") == -1)
        {
            newPart.AppendEnd();
        }

        this.items.Add(newPart);
    }

    /// <summary>
    /// Searches from the newest item backwards for one whose RowIndex, Kind and Variant equal the
    /// Height of the last Lines, Markers and Arrows entries; all three lists must be non-empty. A
    /// match becomes state.Owner and is returned; otherwise a new item is built, added, made the
    /// owner and returned.
    /// </summary>
    public object GetOrCreateItem(RenderContext log, LayoutState state)
    {
        int i = this.items.Count;
        bool existPart = false;
        while (!existPart && i > 0)
        {
            --i;
            if (((TextFlowItem)this.items[i]).RowIndex == ((Measure)state.Lines[state.Lines.Count - 1]).Height)
            {
                if (((TextFlowItem)this.items[i]).Kind == ((Measure)state.Markers[state.Markers.Count - 1]).Height)
                {
                    if (((TextFlowItem)this.items[i]).Variant == ((Measure)state.Arrows[state.Arrows.Count - 1]).Height)
                    {
                        existPart = true;
                    }
                }
            }
        }

        if (existPart)
        {
            state.Owner = ((TextFlowItem)this.items[i]).Buffer;
            return this.items[i];
        }
        else
        {
            TextBuilder sb = new TextBuilder(200);
            sb.AppendString("/Type/Font/BaseFont/Arial");

            i = 0;
            // The fallback source is taken from the oldest item with the same row only, ignoring
            // kind and variant; with none, the default font builder above is kept.
            for (; i < this.items.Count; ++i)
            {
                if (((Measure)state.Lines[state.Lines.Count - 1]).Height == ((TextFlowItem)this.items[i]).RowIndex)
                {
                    sb = ((TextFlowItem)this.items[i]).Source;
                    break;
                }
            }

            TextFlowItem newBlock = new TextFlowItem(log, ((Measure)state.Lines[state.Lines.Count - 1]).Height, sb, ((Measure)state.Markers[state.Markers.Count - 1]).Height, ((Measure)state.Arrows[state.Arrows.Count - 1]).Height);

            newBlock.SetDepth(this.items.Count);
            newBlock.AppendDepth();
            newBlock.AppendBuffer();

            if (newBlock.Buffer.IndexOfIgnoreCase("") == -1 && newBlock.Buffer.IndexOfIgnoreCase("") == -1)
            {
                newBlock.AppendEnd();
            }

            this.items.Add(newBlock);

            state.Owner = newBlock.Buffer;

            return newBlock;
        }
    }
}
