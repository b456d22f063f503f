/// <summary>
/// Holds a double scale and integer width and height, all zero when built without arguments.
/// </summary>
internal sealed class Measure
{
    public double Scale;

    public int Width;

    public int Height;

    public Measure()
    {
        Scale = 0.0;
        Width = 0;
        Height = 0;
    }

    public Measure(double scale, int width, int height)
    {
        Scale = scale;
        Width = width;
        Height = height;
    }
}
