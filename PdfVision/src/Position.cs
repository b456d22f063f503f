/// <summary>
/// Holds three integer coordinates, X, Y and Z, which are all zero unless passed in.
/// </summary>
internal sealed class Position
{
    public int X;

    public int Y;

    public int Z;

    public Position()
    {
        X = 0;
        Y = 0;
        Z = 0;
    }

    public Position(int x, int y, int z)
    {
        X = x;
        Y = y;
        Z = z;
    }
}
