using System.Collections;
using System.Text;
using SautinSoft.PdfVision;

/// <summary>
/// Builds the pdf-document of the images and hands it back in pieces, in file order, so that the
/// byte offset of each object is known when the cross-reference table is written: index -1 gives
/// the file header, 0 to n - 1 the n objects, n the cross-reference table and the trailer, and any
/// later index null.
/// </summary>
internal sealed class ImageToPdfWriter
{
    private ImageToPdfOptions options;
    private string serial;
    private PdfVision.ePdfVersion version;
    private RenderContext context;
    private long[] offsets;
    private long length;

    /// <param name="options">Conversion options; null takes the defaults.</param>
    /// <param name="serial">The licence key, handed to the page builder.</param>
    public ImageToPdfWriter(ImageToPdfOptions options, string serial)
    {
        this.options = options ?? new ImageToPdfOptions();
        this.serial = serial;
        version = PdfVision.ePdfVersion.PDF_14;
    }

    public void SetMainOptionsFromVision(PdfVision.ePdfVersion pdfVersion)
    {
        version = pdfVersion;
    }

    /// <summary>
    /// The first lines of a file of the given version; the comment of four bytes above 127 marks
    /// the file as binary.
    /// </summary>
    internal static string FileHeader(PdfVision.ePdfVersion pdfVersion)
    {
        string number;
        switch (pdfVersion)
        {
            case PdfVision.ePdfVersion.PDF_13:
                number = "1.3";
                break;
            case PdfVision.ePdfVersion.PDF_15:
                number = "1.5";
                break;
            case PdfVision.ePdfVersion.PDF_16:
                number = "1.6";
                break;
            // PDF/A-1 is built on PDF 1.4.
            default:
                number = "1.4";
                break;
        }
        return "%PDF-" + number + "\n%\u00e2\u00e3\u00cf\u00d3\n";
    }

    /// <summary>
    /// The cross-reference table of objects 1 to n, which start at the given offsets.
    /// </summary>
    internal static string CrossReference(long[] offsets)
    {
        StringBuilder table = new StringBuilder();
        table.Append("xref\n0 " + (offsets.Length + 1) + "\n0000000000 65535 f \n");
        foreach (long offset in offsets)
        {
            table.Append(offset.ToString("0000000000") + " 00000 n \n");
        }
        return table.ToString();
    }

    /// <summary>
    /// The piece at index. The options given here are those of the constructor, so they are not
    /// read again.
    /// </summary>
    public TextBuilder ConvertImageToPdf(ArrayList images, ImageToPdfOptions options, int index)
    {
        TextBuilder piece = new TextBuilder();
        if (index == -1)
        {
            Build(images);
            piece.AppendString(FileHeader(version));
        }
        else if (index < context.Objects.Count)
        {
            offsets[index] = length;
            piece.AppendBuffer(((PdfPartBase)context.Objects[index]).GetFullText());
        }
        else if (index == context.Objects.Count)
        {
            piece.AppendString(CrossReference(offsets));
            ContentWriter trailer = new ContentWriter(context);
            trailer.WriteFirstItem(context);
            trailer.WriteItemCount(context);
            trailer.WriteSecondItem(context);
            piece.AppendBuffer(trailer.Render());
            piece.AppendString("startxref\n" + length + "\n%%EOF\n");
        }
        else
        {
            return null;
        }
        length += piece.Length;
        return piece;
    }

    /// <summary>
    /// Creates every object: the info, header and document parts that the pages and the trailer
    /// look up, then the catalog, which builds the page tree, the pages and their numbers.
    /// </summary>
    private void Build(ArrayList images)
    {
        context = new RenderContext();
        new PdfPartBase(context) { State = RunState.Info };
        new PdfPartBase(context) { State = RunState.Header };
        new PdfPartBase(context) { State = RunState.Document };
        PdfCatalog catalog = new PdfCatalog(context, options, serial);
        catalog.Reconfigure(context, images, options);
        offsets = new long[context.Objects.Count];
    }
}
