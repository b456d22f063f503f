using SkiaSharp;

/// <summary>
/// Character widths per 1000 units of font size, measured with SkiaSharp in the installed font of
/// each family. A family that is not installed is measured in the font the platform picks for it.
/// </summary>
internal sealed class FontMetrics
{
    public int yh(char c)
    {
        return Measure("Arial", c);
    }

    public int yi(char c)
    {
        return Measure("Helvetica", c);
    }

    public int yj(char c)
    {
        return Measure("Times New Roman", c);
    }

    public int yk(char c)
    {
        return Measure("Courier New", c);
    }

    public int yl(char c)
    {
        return Measure("Open Sans", c);
    }

    public int ym(char c)
    {
        return Measure("Luxi Sans", c);
    }

    public int yn(char c)
    {
        return Measure("FreeSans", c);
    }

    public int yo(char c)
    {
        return Measure("DejaVu Sans", c);
    }

    public int yp(char c)
    {
        return Measure("Source Sans Pro", c);
    }

    public int yq(char c)
    {
        return Measure("Noto Serif", c);
    }

    public int yr(char c)
    {
        return Measure("PT Sans", c);
    }

    public int ys(char c)
    {
        return Measure("Noto Sans", c);
    }

    public int yt(char c)
    {
        return Measure("OpenGlyph", c);
    }

    /// <summary>
    /// The platform's default font.
    /// </summary>
    public int yu(char c)
    {
        return Measure(null, c);
    }

    private static int Measure(string family, char c)
    {
        using (SKFont font = new SKFont(family == null ? SKTypeface.Default : SKTypeface.FromFamilyName(family), 1000f))
        {
            return (int)System.Math.Round(font.MeasureText(c.ToString()));
        }
    }
}
