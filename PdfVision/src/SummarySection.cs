internal sealed class SummarySection : PdfPartBase
{
    public TextBuilder Detail;

    public SummarySection(RenderContext context)
        : base(context)
    {
        State = RunState.Summary;
    }

    public void AppendTotals()
    {
        OutputLog.AppendString(StringTable.GetString(-485966462));
        OutputLog.AppendString(Detail.Length.ToString());
        OutputLog.AppendString(StringTable.GetString(-485966875));
    }

    public override TextBuilder __nf701fc219ecde0d3b6c558e5()
    {
        TextBuilder builder = new TextBuilder();
        builder.AppendString(akv());
        builder.AppendBuffer(OutputLog);
        // The header from akv() is written but never added to aks; only the parts after it are
        // counted.
        aks += OutputLog.Length;
        builder.AppendString(StringTable.GetString(-485966494));
        // Each fixed increment must match the byte length of the fragment appended just before it,
        // or the running count drifts.
        aks += 3;
        builder.AppendString(StringTable.GetString(-485966468));
        aks += 7;
        builder.AppendBuffer(Detail);
        aks += Detail.Length;
        builder.AppendString(StringTable.GetString(-485997627));
        aks += 17;
        return builder;
    }
}
