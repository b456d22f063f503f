/// <summary>
/// Constructs the trailer of the PDF-Document file.
/// </summary>
internal sealed class ContentWriter
{
    /// <summary>
    /// Holds the trailer entries; Render wraps them, so every Write call must come before Render.
    /// </summary>
    protected TextBuilder output;
    protected Scratch scratch;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="context">Holds the objects declared in the pdf-document.</param>
    public ContentWriter(RenderContext context)
    {
        // The context is not kept; each Write method takes its own.
        scratch = new Scratch();
        output = new TextBuilder();
    }

    /// <summary>
    /// Construct the root object.
    /// </summary>
    /// <param name="context"></param>
    public void WriteFirstItem(RenderContext context)
    {
        output.AppendString(StringTable.GetString(-485997741));
        // Needs an object already registered under RunState.Catalog.
        output.AppendString(context.FindObject(RunState.Catalog).GetReference());
        output.AppendString(StringTable.GetString(-485966875));
    }

    /// <summary>
    /// Constructs the total number of objects;
    /// </summary>
    /// <param name="context"></param>
    public void WriteItemCount(RenderContext context)
    {
        output.AppendString(StringTable.GetString(-485994932));
        // The trailer Size counts object number 0 as well, so it is one more than the declared
        // objects; for example, 7 objects give 8.
        int obj = context.Objects.Count;
        obj += 1;
        output.AppendString(obj.ToString());
        output.AppendString(StringTable.GetString(-485966875));
    }

    /// <summary>
    /// Constructs the info object.
    /// </summary>
    /// <param name="context"></param>
    public void WriteSecondItem(RenderContext context)
    {
        output.AppendString(StringTable.GetString(-485997728));
        // Needs an object already registered under RunState.Info.
        output.AppendString(context.FindObject(RunState.Info).GetReference());
        output.AppendString(StringTable.GetString(-485966875));
    }

    /// <summary>
    /// Constructs the trailer.
    /// </summary>
    /// <returns>PDF trailer content</returns>
    public TextBuilder Render()
    {
        // Builds a new buffer each call, so output itself is left unchanged.
        TextBuilder temp = new TextBuilder();
        temp.AppendString(StringTable.GetString(-485997699));
        temp.AppendBuffer(output);
        temp.AppendString(StringTable.GetString(-485966494));
        return temp;
    }
}
