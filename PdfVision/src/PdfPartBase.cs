/// <summary>
/// One numbered object of the pdf-document, a dictionary. The constructor registers it in the
/// context, which gives it the next number. OutputLog holds the entries; the header opens the
/// object and its dictionary, and the full text closes both after the entries.
/// </summary>
internal class PdfPartBase
{
    public TextBuilder OutputLog;
    public RunState State;
    /// <summary>
    /// Bytes written after the header by the full text.
    /// </summary>
    public int aks;
    private int number;

    public PdfPartBase(RenderContext context)
    {
        OutputLog = new TextBuilder();
        context.Objects.Add(this);
        number = context.Objects.Count;
    }

    /// <summary>
    /// The object's header, for example "3 0 obj\n&lt;&lt;\n".
    /// </summary>
    public string akv()
    {
        return number + " 0 obj\n<<\n";
    }

    /// <summary>
    /// The reference to this object, for example "3 0 R".
    /// </summary>
    public string GetReference()
    {
        return number + " 0 R";
    }

    /// <summary>
    /// The object's full text: header, entries and end.
    /// </summary>
    public virtual TextBuilder __nf701fc219ecde0d3b6c558e5()
    {
        TextBuilder builder = new TextBuilder();
        builder.AppendString(akv());
        builder.AppendBuffer(OutputLog);
        aks += OutputLog.Length;
        builder.AppendString(">>\nendobj\n");
        aks += 10;
        return builder;
    }
}
