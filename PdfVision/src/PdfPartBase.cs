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
    public int BodyLength;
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
    public string GetHeader()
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
    public virtual TextBuilder GetFullText()
    {
        TextBuilder builder = new TextBuilder();
        builder.AppendString(GetHeader());
        builder.AppendBuffer(OutputLog);
        BodyLength += OutputLog.Length;
        builder.AppendString(">>\nendobj\n");
        BodyLength += 10;
        return builder;
    }
}
