/// <summary>
/// Plain holder that LayoutState copies for its spans; no validation.
/// </summary>
internal sealed class SpanInfo
{
    public int nk;

    public int nl;

    public int nm;

    public int nn;

    public int no;

    public int np;

    public int nq;

    public int nr;

    public int ns;

    public SpanInfo(int nk, int nl, int nm, int nn, int no, int np, int nq, int nr, int ns)
    {
        this.nk = nk;
        this.nl = nl;
        this.nm = nm;
        this.nn = nn;
        this.no = no;
        this.np = np;
        this.nq = nq;
        this.nr = nr;
        this.ns = ns;
    }
}
