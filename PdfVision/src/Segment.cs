/// <summary>
/// Plain holder that LayoutState copies for its strokes, labels and patches; no validation.
/// </summary>
internal sealed class Segment
{
    public int bse;

    public int bsf;

    public int bsg;

    public int bsh;

    public int bsi;

    public int bsj;

    public int bsk;

    public Segment(int bse, int bsk, int bsf, int bsg, int bsh, int bsi, int bsj)
    {
        this.bse = bse;
        this.bsk = bsk;
        this.bsf = bsf;
        this.bsg = bsg;
        this.bsh = bsh;
        this.bsi = bsi;
        this.bsj = bsj;
    }
}
