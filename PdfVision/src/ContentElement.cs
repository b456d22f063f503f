using System.IO;
using System.IO.Compression;
using SautinSoft.PdfVision;
using SkiaSharp;

/// <summary>
/// The image object of a page: its RGB samples, compressed as the options ask. Registered marks an
/// element that ElementCollection registered, and Owner is its owner.
/// </summary>
internal sealed class ContentElement : PdfPartBase
{
    public bool Registered;
    public object Owner;
    private int index;
    private byte[] data;

    public ContentElement(RenderContext context, int index)
        : base(context)
    {
        this.index = index;
        data = new byte[0];
    }

    /// <summary>
    /// The name under which the page's content draws the image.
    /// </summary>
    public string GetName()
    {
        return "/Im" + index;
    }

    public void SetImage(SKBitmap bitmap, PdfCompressionType compression)
    {
        int width = bitmap.Width;
        int height = bitmap.Height;
        byte[] samples = new byte[width * height * 3];
        using (SKBitmap opaque = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Premul))
        {
            // PDF image samples have no alpha, so the image is painted over white first, as the
            // JPEG screenshots are.
            using (SKCanvas canvas = new SKCanvas(opaque))
            {
                canvas.Clear(new SKColor(255, 255, 255));
                canvas.DrawBitmap(bitmap, 0, 0);
            }
            byte[] rgba = opaque.Bytes;
            for (int p = 0, s = 0; p < rgba.Length; p += 4, s += 3)
            {
                samples[s] = rgba[p];
                samples[s + 1] = rgba[p + 1];
                samples[s + 2] = rgba[p + 2];
            }
        }

        OutputLog.Clear();
        OutputLog.AppendString("/Type /XObject /Subtype /Image /Width " + width + " /Height " + height + " /ColorSpace /DeviceRGB /BitsPerComponent 8");
        if (compression == PdfCompressionType.None)
        {
            data = samples;
        }
        else
        {
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, compression == PdfCompressionType.Fastest ? CompressionLevel.Fastest : CompressionLevel.Optimal))
            {
                zlib.Write(samples, 0, samples.Length);
            }
            data = compressed.ToArray();
            OutputLog.AppendString(" /Filter /FlateDecode");
        }
        OutputLog.AppendString(" /Length " + data.Length + "\n");
    }

    public override TextBuilder GetFullText()
    {
        TextBuilder builder = new TextBuilder();
        builder.AppendString(GetHeader());
        builder.AppendBuffer(OutputLog);
        builder.AppendString(">>\nstream\n");
        builder.AppendBytes(data);
        builder.AppendString("\nendstream\nendobj\n");
        BodyLength += OutputLog.Length + 10 + data.Length + 18;
        return builder;
    }
}
