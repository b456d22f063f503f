/// <summary>
/// Builds a summary section: GetFullText joins the header, OutputLog, table strings and Detail into
/// a new builder.
/// </summary>
internal sealed class SummarySection : PdfPartBase
{
    public TextBuilder Detail;

    public SummarySection(RenderContext context)
        : base(context)
    {
        State = RunState.Summary;
    }

    /// <summary>
    /// Writes Detail's length into OutputLog, framed by table strings. Detail must be assigned
    /// first. Call this before GetFullText, or the totals are left out of its output.
    /// </summary>
    public void AppendTotals()
    {
        OutputLog.AppendString(StringTable.GetString(-485966462));
        OutputLog.AppendString(Detail.Length.ToString());
        OutputLog.AppendString(StringTable.GetString(-485966875));
    }

    public override TextBuilder GetFullText()
    {
        TextBuilder builder = new TextBuilder();
        builder.AppendString(GetHeader());
        builder.AppendBuffer(OutputLog);
        // The header from GetHeader() is written but never added to BodyLength; only the parts after it are
        // counted.
        BodyLength += OutputLog.Length;
        builder.AppendString(StringTable.GetString(-485966494));
        // Each table string adds a fixed count rather than its measured length. BodyLength is
        // never reset here, so every call adds again.
        BodyLength += 3;
        builder.AppendString(StringTable.GetString(-485966468));
        BodyLength += 7;
        builder.AppendBuffer(Detail);
        BodyLength += Detail.Length;
        builder.AppendString(StringTable.GetString(-485997627));
        BodyLength += 17;
        return builder;
    }
}
