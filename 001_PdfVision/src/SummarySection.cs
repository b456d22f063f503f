internal sealed class SummarySection : PdfPartBase
{
    public TextBuilder Detail;

    public SummarySection(RenderContext context)
        : base(context)
    {
        akr = RunState.Summary;
    }

    public void AppendTotals()
    {
        akt.byq(StringTable.cgp(-485966462));
        akt.byq(Detail.byo.ToString());
        akt.byq(StringTable.cgp(-485966875));
    }

    public override TextBuilder __nf701fc219ecde0d3b6c558e5()
    {
        TextBuilder builder = new TextBuilder();
        builder.byq(akv());
        builder.byq(akt);
        // The header from akv() is written but never added to aks; only the parts after it are
        // counted.
        aks += akt.byo;
        builder.byq(StringTable.cgp(-485966494));
        // Each fixed increment must match the byte length of the fragment appended just before it,
        // or the running count drifts.
        aks += 3;
        builder.byq(StringTable.cgp(-485966468));
        aks += 7;
        builder.byq(Detail);
        aks += Detail.byo;
        builder.byq(StringTable.cgp(-485997627));
        aks += 17;
        return builder;
    }
}
