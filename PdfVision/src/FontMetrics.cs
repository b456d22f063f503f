using SkiaSharp;

/// <summary>
/// Character widths per 1000 units of font size, measured with SkiaSharp in the installed font of
/// each family. A family that is not installed is measured in the font the platform picks for it.
/// </summary>
internal sealed class FontMetrics
{
    public int ArialWidth(char c)
    {
        return Measure("Arial", c);
    }

    public int HelveticaWidth(char c)
    {
        return Measure("Helvetica", c);
    }

    public int TimesNewRomanWidth(char c)
    {
        return Measure("Times New Roman", c);
    }

    public int CourierNewWidth(char c)
    {
        return Measure("Courier New", c);
    }

    public int OpenSansWidth(char c)
    {
        return Measure("Open Sans", c);
    }

    public int LuxiSansWidth(char c)
    {
        return Measure("Luxi Sans", c);
    }

    public int FreeSansWidth(char c)
    {
        return Measure("FreeSans", c);
    }

    public int DejaVuSansWidth(char c)
    {
        return Measure("DejaVu Sans", c);
    }

    public int SourceSansProWidth(char c)
    {
        return Measure("Source Sans Pro", c);
    }

    public int NotoSerifWidth(char c)
    {
        return Measure("Noto Serif", c);
    }

    public int PtSansWidth(char c)
    {
        return Measure("PT Sans", c);
    }

    public int NotoSansWidth(char c)
    {
        return Measure("Noto Sans", c);
    }

    public int OpenGlyphWidth(char c)
    {
        return Measure("OpenGlyph", c);
    }

    /// <summary>
    /// The platform's default font.
    /// </summary>
    public int DefaultWidth(char c)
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
