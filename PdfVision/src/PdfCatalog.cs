using System.Collections;

/// <summary>
/// Writes the document catalog that refers to the page tree.
/// </summary>
internal sealed class PdfCatalog : PdfPartBase
{
    PdfPageBuilder pageBuilder;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="context">Holds the objects declared in the pdf-document,
    /// used to sequential numbering of future objects.</param>
    /// <param name="options">Conversion options.</param>
    /// <param name="path">Value passed to the page builder.</param>
    public PdfCatalog(RenderContext context, SautinSoft.PdfVision.ImageToPdfOptions options, string path) : base(context)
    {
        // The state must be Catalog because the trailer finds the catalog with
        // FindObject(RunState.Catalog).
        State = RunState.Catalog;
        OutputLog.AppendString(StringTable.GetString(-485966911));
        // The page builder must exist before WriteDocument, which writes a reference to it.
        pageBuilder = new PdfPageBuilder(context, options, path);
        WriteDocument();
    }

    public void WriteDocument()
    {
        OutputLog.AppendString(StringTable.GetString(-485966889));
        OutputLog.AppendString(pageBuilder.GetReference());
        OutputLog.AppendString(StringTable.GetString(-485966875));
    }

    public void Reconfigure(RenderContext context, ArrayList items, SautinSoft.PdfVision.ImageToPdfOptions options)
    {
        // Pages are built before numbering, and the count is logged only once numbering is done.
        pageBuilder.BuildPages(context, items);
        pageBuilder.AddPageNumbers(options);
        pageBuilder.LogPageCount();
    }
}
